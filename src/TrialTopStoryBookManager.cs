/*
 * Fills a 21-row list view with TrialTopStoryBookCell rows and opens the "trial_" synopsis for the
 * value a clicked cell reports, which is its row index times 50. The prologue row reports 0, so
 * clicking it does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class TrialTopStoryBookManager : MonoBehaviour
{
    public CUIListView m_ListView;

    private List<ObscuredInt> m_List = new List<ObscuredInt>();

	// Use this for initialization
	void Start ()
    {
        for(ObscuredInt i = 0; i < 21; i++)
        {
            m_List.Add(i);
        }

        m_ListView.OnUpdateItem += this.OnUpdateItem;
        m_ListView.OnGetItemCount += this.OnGetItemCount;
        m_ListView.Init();
    }

    //获得单元子项
    void OnUpdateItem(int idx, GameObject obj)
    {
        // The cell takes the list view's row index and does its own lock check and labelling.
        TrialTopStoryBookCell cell = obj.GetComponent<TrialTopStoryBookCell>();
        cell.SetData(idx, (ObscuredInt index) => {
            if(index > 0) { IdleGameManager.Instance.OpenStorySynop(CSingleton<StringManager>.Instance.Concat("trial_", index.ToString()), null); }
        });
    }
    //获得子项数量
    int OnGetItemCount()
    {
        return m_List.Count;
    }
}
