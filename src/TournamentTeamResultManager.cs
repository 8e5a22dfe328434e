/*
 * Shows the team tournament result screen. Each time it is enabled, it posts the player's id,
 * stage and join date to the result endpoint and turns rank_list into string dictionaries. It then
 * fills the header labels, the reward preview and the list view from the response. Cells built by
 * TournamentTeamResultCellManager call back into GetRankDataByGroup to open the per-group ranking.
 * Two seconds after the list is set up, the game time scale is set to 0. OnClickAcquireBtn claims
 * the reward using the stored rank and restores the time scale when its popup closes. m_MyRank and
 * m_Stage are set only by a successful result response.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;

public class TournamentTeamResultManager : MonoBehaviour
{
    [SerializeField] private UILabel m_GroupLabel;
    [SerializeField] private UILabel m_UserIdLabel;
    [SerializeField] private UILabel m_StageLabel;

    [SerializeField] private UILabel m_RewardDiaCntLabel;
    [SerializeField] private UILabel m_RewardHonorCntLabel;
    [SerializeField] private UILabel m_RewardKeyCntLabel;

    [SerializeField] private CUIListView m_ListView;

    /// <summary>
    /// Row data for the list view, one dictionary per team. GetRank clears it at the start of each
    /// call and refills it in server order.
    /// </summary>
    private List<Dictionary<string, string>> m_RankList = new List<Dictionary<string, string>>();

    /// <summary>
    /// The player's team rank from rank_me. It is sent as the "rank" field when claiming the
    /// reward.
    /// </summary>
    private ObscuredInt m_MyRank = 0;
    /// <summary>
    /// User stage from the result response. It is reused to recompute the key reward when claiming.
    /// </summary>
    private ObscuredInt m_Stage = 0;

    private void OnEnable()
    {
        // Runs on every activation, so reopening the panel requests fresh results.
        SetNetwork();
    }

    private void SetNetwork()
    {
        GetRank((root) =>
        {

            // The header reads "[<continent> <group text>] <continent name> <team text> /
            // Ranking.<rank>", with every part taken from rank_me.
            ObscuredString GroupName = root["rank_me"]["team_continent"].Value;
            GroupName = CSingleton<StringManager>.Instance.Concat("[", GroupName, " ", CSingleton<StringManager>.Instance.GetString("str_tournament_group"), "]");

            ObscuredString teamCountString = string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_team"), CSingleton<StringManager>.Instance.StringToInteger(root["rank_me"]["name_idx"].Value));

            ObscuredString stateString = CSingleton<StringManager>.Instance.Concat((string)GroupName, " ", CSingleton<StringManager>.Instance.GetString((string)GetContinentName(root["rank_me"]["team_name"].Value)), " ", (string)teamCountString);

            m_GroupLabel.text = CSingleton<StringManager>.Instance.Concat((string)stateString, " / Ranking.", root["rank_me"]["rank"].Value);
            m_MyRank = CSingleton<StringManager>.Instance.StringToInteger(root["rank_me"]["rank"].Value);

            m_UserIdLabel.text = CSingleton<StringManager>.Instance.Concat(root["user_idx"].Value, " / Ranking.", root["user_rank"].Value);
            m_StageLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), CSingleton<StringManager>.Instance.StringToInteger(root["user_stage"].Value));

            // The dia and honor preview comes from the local reward table for the team's rank. It
            // is doubled when the server's multiple is above 1 or event 3 is active, so 500 dia
            // with multiple 2 shows 1000, formatted by AddComma.
            Dictionary<string, int> rewardDictByGroup = GameDataManager.GetTournamentTeamRewardByGroup(m_MyRank);
            ObscuredInt multiple = root["multiple"].AsInt;
            ObscuredInt rewardDia = rewardDictByGroup["dia"];
            ObscuredInt rewardHonor = rewardDictByGroup["honor"];

            if (CSingleton<DataManager>.Instance.GetCurrentEvent(3) || multiple > 1)
            {
                rewardDia *= 2;
                rewardHonor *= 2;
            }
            m_RewardDiaCntLabel.text = CSingleton<StringManager>.Instance.AddComma(rewardDia);
            m_RewardHonorCntLabel.text = CSingleton<StringManager>.Instance.AddComma(rewardHonor);

            ObscuredInt stage = CSingleton<StringManager>.Instance.StringToInteger(root["user_stage"].Value);
            m_Stage = stage;
            RelicKeyCalculate rkc = new RelicKeyCalculate();
            ObscuredFloat keyForPlus = CSingleton<CharInfo>.Instance.KeyPlus();
            // The key reward is the relic amount for the stage plus KeyPlus percent of it. With a
            // base of 200 and KeyPlus 10, this is 200 + 200 × 0.1 = 220, which the same condition
            // as dia doubles to 440.
            ObscuredDouble keyBonus = rkc.RelicCaculate(stage) * (keyForPlus / 100f);
            ObscuredDouble rewardKey = rkc.RelicCaculate(stage) + keyBonus;

            if (CSingleton<DataManager>.Instance.GetCurrentEvent(3) || multiple > 1)
            {
                rewardKey *= 2d;
            }
            m_RewardKeyCntLabel.text = IdleGameManager.Instance.abcprint.Calcul(rewardKey);

            // Each cell receives the row at its list position. Tapping a row stores that row's
            // team index and opens the group ranking.
            Action<int, GameObject> cell_set_action = (idx, obj) =>
            {
                TournamentTeamResultCellManager cell = obj.GetComponent<TournamentTeamResultCellManager>();
                cell.SetData(idx, m_RankList[idx], (selected_team) =>
                {
                    GetRankDataByGroup(selected_team);
                });
            };

            m_ListView.OnUpdateItem = cell_set_action;
            // The count delegate reads m_RankList when called, so the list view sees however many
            // rows GetRank added.
            m_ListView.OnGetItemCount = delegate { return m_RankList.Count; };

            m_ListView.Init();

            // The pause timer starts only after the list view has been initialised.
            StartCoroutine(SetTimeScale());
        });
    }

    /// <summary>
    /// Maps a server continent name to its localisation key. Any other value returns an empty
    /// string.
    /// </summary>
    private ObscuredString GetContinentName(ObscuredString continent)
    {
        ObscuredString continentString = string.Empty;
        switch (continent)
        {
            case "asia":
                continentString = "str_option_language_asia";
                break;
            case "america":
                continentString = "str_option_language_america";
                break;
            case "africa":
                continentString = "str_option_language_africa";
                break;
            case "oceania":
                continentString = "str_option_language_oceania";
                break;
            case "europe":
                continentString = "str_option_language_europe";
                break;
        }

        return continentString;
    }

    private void GetRankDataByGroup(ObscuredInt team_idx)
    {
        // Stores the selected team index in DataManager before opening the group ranking screen.
        CSingleton<DataManager>.Instance.m_TeamTournamentTeamIdx = team_idx;
        IdleGameManager.Instance.ShowTournamenetTeamRankByGroup();
    }

    /// <summary>
    /// Waits 2 seconds of scaled game time, then pauses the game by setting timeScale to 0. The
    /// check leaves an already paused game as it is.
    /// </summary>
    private IEnumerator SetTimeScale()
    {
        yield return new WaitForSeconds(2f);
        if (Time.timeScale > 0f)
        {
            Time.timeScale = 0f;
        }
    }

    private void GetRank(Action<JSONNode> callback = null)
    {
        // Clearing first stops rows from an earlier response piling up when the panel is reopened.
        if (m_RankList.Count > 0)
        {
            m_RankList.Clear();
        }

        WWWForm param = new WWWForm();
        param.AddField("user_id", CSingleton<PlayerData>.Instance.id);
        param.AddField("stage", CSingleton<PlayerData>.Instance.Stage);
        param.AddField("join_date", CSingleton<DataManager>.Instance.m_TournamentJoinDate);
        // The callback runs only when the request has no error and res is above 0. Otherwise none
        // of the labels or list set-up in SetNetwork happen.
        CSingleton<CNetworkManager>.Instance.POST("http://game-server.example/dungeon/team/result/result_tournament.php", param, delegate (WWW www)
        {
            if (www != null && www.error == null)
            {
                JSONNode root = JSON.Parse(www.text);

                ObscuredInt success = root["res"].AsInt;

                if (success > 0)
                {
                    for (ObscuredInt i = 0; i < root["rank_list"].Count; i++)
                    {
                        JSONNode node = root["rank_list"][i];

                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict["idx"] = node["idx"].Value;
                        // Rank is the 1-based position in rank_list rather than a server field, so
                        // the server's order defines the ranking. For example, the third entry
                        // gets rank 3.
                        dict["rank"] = (i + 1).ToString();
                        dict["team_name"] = node["team_name"].Value;
                        dict["name_idx"] = node["name_idx"].Value;
                        dict["stage"] = node["stage"].Value;
                        dict["my_team"] = node["my_team"].Value;
                        m_RankList.Add(dict);
                    }
                    if (callback != null)
                    {
                        callback(root);
                    }
                }
                else
                {
                    // A res of 0 or less logs a message and shows the block popup instead of the
                    // results.
                    CLogManager.Log(" Bug user ");
                    IdleGameManager.Instance.ShowBlockPopup();
                }
            }
        }, IdleGameManager.Instance.cpopup, true, true);
    }

    public void OnClickRewardBtn()
    {
        IdleGameManager.Instance.ShowTournamentTeamRewardList();
    }

    public void OnClickAcquireBtn()
    {
        // Sets the time scale back to Enemy's RunTimeScale, or to 1 when that is 0 or less. It
        // then marks the reward as taken, zeroes the remaining tournament time and leaves the
        // tournament.
        Action time_back = () =>
        {
            Time.timeScale = Enemy.Instance.RunTimeScale > 0 ? Enemy.Instance.RunTimeScale : 1;
            CSingleton<DataManager>.Instance.m_GetTournamentReward = true;
            CSingleton<DataManager>.Instance.m_RemainTournamentTime = 0;
            TournamentManager.Instance.Exeunt();
        };

        WWWForm param = new WWWForm();
        param.AddField("user_id", CSingleton<PlayerData>.Instance.id);
        param.AddField("rank", m_MyRank);
        param.AddField("join_date", CSingleton<DataManager>.Instance.m_TournamentJoinDate);
        CSingleton<CNetworkManager>.Instance.POST("http://game-server.example/dungeon/team/result/receive_reward.php", param, delegate (WWW www)
        {
            if (www != null && www.error == null)
            {
                JSONNode root = JSON.Parse(www.text);

                ObscuredInt success = root["res"].AsInt;

                if (success > 0)
                {
                    // Dia and honor come from the server's counts. Here they are doubled only when
                    // multiple is below 2 and event 3 is active, so 300 with multiple 1 during the
                    // event grants 600.
                    ObscuredInt multiple = root["multiple"].AsInt;
                    ObscuredInt cnt_dia = root["cnt_dia"].AsInt;
                    ObscuredInt cnt_honor = root["cnt_honor"].AsInt;

                    if (multiple < 2 && CSingleton<DataManager>.Instance.GetCurrentEvent(3))
                    {
                        cnt_dia *= 2;
                        cnt_honor *= 2;
                    }

                    // Dia goes through SetDia, while honor is added to the current total.
                    CSingleton<PlayerData>.Instance.SetDia(cnt_dia);
                    CSingleton<PlayerData>.Instance.Honor += cnt_honor;

                    RelicKeyCalculate rkc = new RelicKeyCalculate();
                    ObscuredFloat keyForPlus = CSingleton<CharInfo>.Instance.KeyPlus();

                    // The key amount is recomputed here from m_Stage with the same formula as the
                    // preview. It is doubled when event 3 is active or multiple is above 1, then
                    // passed to SetKey.
                    ObscuredDouble keyBonus = rkc.RelicCaculate(m_Stage) * (keyForPlus / 100f);
                    ObscuredDouble cnt_key = rkc.RelicCaculate(m_Stage) + keyBonus;

                    if (CSingleton<DataManager>.Instance.GetCurrentEvent(3) || multiple > 1)
                    {
                        cnt_key *= 2d;
                    }

                    CSingleton<PlayerData>.Instance.SetKey(cnt_key);

                    // Refreshes the on-screen dia, honor and key counters after the balances
                    // change.
                    IdleGameManager.Instance.Label_Dia_Print();
                    IdleGameManager.Instance.Print_Honor();
                    IdleGameManager.Instance.Label_Key_Print();

                    IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
                    // Both popup callbacks hide the popup, deactivate this panel and run
                    // time_back, so the game resumes whichever callback fires.
                    IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_get_reward"),
                        null,
                        null,
                        () =>
                        {
                            IdleGameManager.Instance.cpopup.Hide();
                            gameObject.SetActive(false);
                            time_back();
                        },
                        () =>
                        {
                            IdleGameManager.Instance.cpopup.Hide();
                            gameObject.SetActive(false);
                            time_back();
                        });
                }
                else
                {
                    CLogManager.Log(" Bug user ");
                    IdleGameManager.Instance.ShowBlockPopup();
                }
            }
        }, IdleGameManager.Instance.cpopup, false, true);
    }
}
