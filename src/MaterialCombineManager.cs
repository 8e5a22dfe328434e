/*
 * Applies an alchemy result to the player, then opens a popup whose list view draws each cell from
 * m_Counts and m_Gold.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// The alchemy result popup: grants what the rolls gave and shows it cell by cell (materials, gems x100, honor x10, gold).
public class MaterialCombineManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until the object has first been active.
    /// </summary>
    static MaterialCombineManager m_Instance = null;
    public static MaterialCombineManager Instance { get { return m_Instance; } }

    public CUIListView m_ListView;
    public UILabel m_CntLabel;

    ObscuredInt[] m_Counts = new ObscuredInt[0];
    ObscuredDouble m_Gold;

    void Awake()
    {
        m_Instance = this;
        m_ListView.OnGetItemCount = () => m_Counts.Length;
        m_ListView.OnUpdateItem = (idx, obj) => obj.GetComponent<MaterialCombineCellManager>().SetData(GameDataManager.GetCombineList(), idx, m_Counts[idx], m_Gold);
        gameObject.SetActive(false);
    }

    // result: the count of each cell, "n0,n1,…" (23 the jewel, 24 the trophy, 25 gold).
    public void SetResult(ObscuredInt cnt, ObscuredString result, ObscuredDouble gold, Action callback)
    {
        PlayerData pd = CSingleton<PlayerData>.Instance;
        string[] counts = result.ToString().Split(',');
        m_Counts = new ObscuredInt[counts.Length];
        m_Gold = gold;

        for (int i = 0; i < counts.Length; i++)
        {
            // A piece that is not a number throws, and the cells before it have already been
            // granted.
            ObscuredInt n = int.Parse(counts[i]);
            m_Counts[i] = n;
            // Cells 0..22 are materials. Cell 23 adds 100 gems per unit, so 3 gives 300, and cell
            // 24 adds 10 honor per unit. Cell 25 grants nothing here, because the gold comes from
            // the gold argument.
            if (i < 23)
            {
                // The material slot comes from ExecReturnIdx and is saved at once under the same
                // Ingredient_ key that PlayerData uses.
                int slot = CSingleton<DataManager>.Instance.ExecReturnIdx(i);
                pd.m_Material[slot] += n;
                ObscuredPrefs.SetInt(CSingleton<StringManager>.Instance.Concat("Ingredient_", slot.ToString()), pd.m_Material[slot]);
            }
            else if (i == 23)
                pd.SetDia(n * 100);
            else if (i == 24)
                pd.Honor += n * 10;
        }
        pd.Gold += gold;

        m_CntLabel.text = CSingleton<StringManager>.Instance.AddComma(cnt);
        gameObject.SetActive(true);
        m_ListView.Init();

        // Runs right after the popup opens, not when it closes.
        if (callback != null)
            callback();
    }

    public void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
