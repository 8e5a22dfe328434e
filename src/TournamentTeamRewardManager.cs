/*
 * Builds the personal and team tournament reward tables shown in list views. On enable, each
 * manager sets its title and reward labels to the second ']'-separated piece of the localised
 * "str_growup_reward" text. It then loads its reward list from GameDataManager and wires the list
 * view so the matching cell class draws each row. Cells show the dia and honor counts from the
 * row's dictionary, doubled while event 3 is active. Personal rows are labelled by rank band, and
 * team rows by 1-based position.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

#region Personal
public class TournamentPersonalReawrdManager : MonoBehaviour
{
    [SerializeField] private CUIListView m_ListView;
    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_RewardLabel;

    /// <summary>
    /// GetRewardData replaces this list as a whole. Each entry holds "dia" and "honor" counts.
    /// </summary>
    private List<Dictionary<string, int>> m_RewardList = new List<Dictionary<string, int>>();

    private void OnEnable()
    {
        ObscuredString str = CSingleton<StringManager>.Instance.GetString("str_growup_reward");
        // Splitting on ']' and taking index 1 keeps the text between the first and second ']', so
        // "[a]Reward" gives "Reward".
        string[] myStrings = str.ToString().Split(new char[] { ']' });
        m_RewardLabel.text = myStrings[1];
        m_TitleLabel.text = myStrings[1];

        // GetRewardData calls back straight away, so the list view is set up before OnEnable
        // returns.
        GetRewardData(() =>
        {
            Action<int, GameObject> cell_set_action = (idx, obj) =>
            {
                TournamentPersonalRewardCellManager cell = obj.GetComponent<TournamentPersonalRewardCellManager>();
                cell.SetData(m_RewardList[idx], idx);
            };

            m_ListView.OnUpdateItem = cell_set_action;
            m_ListView.OnGetItemCount = delegate { return m_RewardList.Count; };

            m_ListView.Init();
        });
    }

    private void GetRewardData(Action callback = null)
    {
        m_RewardList = GameDataManager.GetTournamentPersonalRewardList();

        if (callback != null)
        {
            callback();
        }
    }
}

public class TournamentPersonalRewardCellManager : MonoBehaviour
{
    [SerializeField] private UILabel m_NoLabel;
    [SerializeField] private UILabel m_DiaCntLabel;
    [SerializeField] private UILabel m_HonorCntLabel;

    public void SetData(Dictionary<string, int> dict, ObscuredInt index)
    {
        ObscuredString ranking = string.Empty;
        // Positions 0 to 12 map to ranks 1, 2 and 3, then to bands of ten from 4~10 up to 91~100.
        // Any later position leaves the label empty.
        switch (index)
        {
            case 0:
                ranking = "1";
                break;
            case 1:
                ranking = "2";
                break;
            case 2:
                ranking = "3";
                break;
            case 3:
                ranking = "4~10";
                break;
            case 4:
                ranking = "11~20";
                break;
            case 5:
                ranking = "21~30";
                break;
            case 6:
                ranking = "31~40";
                break;
            case 7:
                ranking = "41~50";
                break;
            case 8:
                ranking = "51~60";
                break;
            case 9:
                ranking = "61~70";
                break;
            case 10:
                ranking = "71~80";
                break;
            case 11:
                ranking = "81~90";
                break;
            case 12:
                ranking = "91~100";
                break;
        }
        m_NoLabel.text = ranking;

        m_DiaCntLabel.text = CSingleton<StringManager>.Instance.AddComma(dict["dia"]);
        m_HonorCntLabel.text = CSingleton<StringManager>.Instance.AddComma(dict["honor"]);

        // The plain ToString values below overwrite the AddComma text set just above.
        ObscuredInt diaCnt = dict["dia"];
        ObscuredInt honorCnt = dict["honor"];

        m_DiaCntLabel.text = diaCnt.ToString();
        m_HonorCntLabel.text = honorCnt.ToString();

        // During event 3 the shown counts are doubled, so 50 dia displays as 100.
        if (CSingleton<DataManager>.Instance.GetCurrentEvent(3))
        {
            m_DiaCntLabel.text = (diaCnt * 2).ToString();
            m_HonorCntLabel.text = (honorCnt * 2).ToString();
        }
    }
}
#endregion

#region Team
public class TournamentTeamRewardCellManager : MonoBehaviour
{
    [SerializeField] private UILabel m_NoLabel;
    [SerializeField] private UILabel m_DiaCntLabel;
    [SerializeField] private UILabel m_HonorCntLabel;

    public void SetData(Dictionary<string, int> dict, ObscuredInt index)
    {
        // Position 0 shows rank 1.
        m_NoLabel.text = (index + 1).ToString();

        ObscuredInt diaCnt = dict["dia"];
        ObscuredInt honorCnt = dict["honor"];

        m_DiaCntLabel.text = diaCnt.ToString();
        m_HonorCntLabel.text = honorCnt.ToString();

        if (CSingleton<DataManager>.Instance.GetCurrentEvent(3))
        {
            m_DiaCntLabel.text = (diaCnt * 2).ToString();
            m_HonorCntLabel.text = (honorCnt * 2).ToString();
        }
    }
}

public class TournamentTeamRewardManager : MonoBehaviour
{
    [SerializeField] private CUIListView m_ListView;
    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_RewardLabel;

    /// <summary>
    /// GetRewardData replaces this list from the team reward table.
    /// </summary>
    private List<Dictionary<string, int>> m_RewardList = new List<Dictionary<string, int>>();

    private void OnEnable()
    {
        ObscuredString str = CSingleton<StringManager>.Instance.GetString("str_growup_reward");
        string[] myStrings = str.ToString().Split(new char[] { ']' });
        m_RewardLabel.text = myStrings[1];
        m_TitleLabel.text = myStrings[1];

        GetRewardData(() =>
        {
            Action<int, GameObject> cell_set_action = (idx, obj) =>
            {
                TournamentTeamRewardCellManager cell = obj.GetComponent<TournamentTeamRewardCellManager>();
                cell.SetData(m_RewardList[idx], idx);
            };

            m_ListView.OnUpdateItem = cell_set_action;
            m_ListView.OnGetItemCount = delegate { return m_RewardList.Count; };

            m_ListView.Init();
        });
    }

    private void GetRewardData(Action callback = null)
    {
        // Loaded synchronously, so the callback's list view set-up runs straight away.
        m_RewardList = GameDataManager.GetTournamentTeamRewardList();

        if (callback != null)
        {
            callback();
        }
    }
}
#endregion
