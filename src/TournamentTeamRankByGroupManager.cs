/*
 * Shows the ranking inside the player's team-tournament group. On each enable it hides the main
 * panel and posts the player id, join date and selected team index to the group rank endpoint,
 * adding the stage while a tournament is being played. Reply rows go into m_RankList, and each
 * row's rank is its position plus one, so the server's row order decides the ranking. The
 * SetNetwork callback then builds the group heading from the first row, restarts the countdown and
 * wires the list view to m_RankList; OnDisable clears those handlers. This countdown ends at zero
 * without triggering anything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TournamentTeamRankByGroupManager : MonoBehaviour {
    //Widget
    [SerializeField]
    private UILabel m_GroupLabel;
    [SerializeField]
    private UILabel m_TimerLabel;
    [SerializeField]
    private CUIListView m_ListView;
    [SerializeField]
    private GameObject m_MainObj;
    [SerializeField]
    private UILabel m_TitleLabel;

    //Member Variable
    private Coroutine m_StartGameTimeCoroutine = null;
    /// <summary>
    /// Parsed rows with keys mine, team_continent, team_name, name_idx, user_id, nation, stage and
    /// rank, read by TournamentTeamRankByGroupCellManager.
    /// </summary>
    private List<Dictionary<string, string>> m_RankList = new List<Dictionary<string, string>>();

    #region LifeCycle
    private void Awake()
    {
        m_StartGameTimeCoroutine = StartCoroutine(GameTimer());
    }

    private void OnEnable()
    {
        m_TitleLabel.text = Regex.Replace(("" + CSingleton<StringManager>.Instance.GetString("str_option_rank")), " ", string.Empty);
        m_MainObj.SetActive(false);
        SetNetwork();
    }

    private void SetNetwork()
    {
        GetRankData(() => {
            m_MainObj.SetActive(true);
            // The heading reads row 0, so the reply must hold at least one row. Continent "x",
            // team_name "asia" and name_idx "2" give "[x <group word>] <asia name> <team template
            // with 2>".
            ObscuredString continent = m_RankList[0]["team_continent"];
            continent = "[" + continent + " " + CSingleton<StringManager>.Instance.GetString("str_tournament_group")+ "]";
            ObscuredString team = string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_team"), CSingleton<StringManager>.Instance.StringToInteger(m_RankList[0]["name_idx"]));
            m_GroupLabel.text = continent + " " + CSingleton<StringManager>.Instance.GetString(GetContinentName(("" + m_RankList[0]["team_name"]).ToString())) + " " + team;
            // Stopping the old countdown before starting a new one keeps a single GameTimer
            // reading the fresh remaining time.
            if (null != m_StartGameTimeCoroutine)
            {
                StopCoroutine(m_StartGameTimeCoroutine);
                m_StartGameTimeCoroutine = StartCoroutine(GameTimer());
            }
            else
            {
                m_StartGameTimeCoroutine = StartCoroutine(GameTimer());
            }           

            // Added on each load and nulled in OnDisable, so each enable cycle starts without
            // earlier handlers.
            m_ListView.OnUpdateItem += (int idx, GameObject obj) => {
                TournamentTeamRankByGroupCellManager cell = obj.GetComponent<TournamentTeamRankByGroupCellManager>();
                cell.SetData(m_RankList[idx]);
            };
            m_ListView.OnGetItemCount += () => {
                return m_RankList.Count;
            };
            m_ListView.Init();
        });
    }

    /// <summary>
    /// Maps the five lowercase continent values to localized string keys. Any other value,
    /// including different casing, leaves the key empty.
    /// </summary>
    private ObscuredString GetContinentName(ObscuredString continent)
    {
        ObscuredString key = string.Empty;
        switch (continent)
        {
            case "asia":
                key = "str_option_language_asia";
                break;
            case "america":
                key = "str_option_language_america";
                break;
            case "africa":
                key = "str_option_language_africa";
                break;
            case "oceania":
                key = "str_option_language_oceania";
                break;
            case "europe":
                key = "str_option_language_europe";
                break;
        }
        return key;
    }

    private void GetRankData(System.Action callback = null)
    {
        // Emptying the list first leaves it empty while waiting and after a failed request.
        if (m_RankList.Count > 0)
        {
            m_RankList.Clear();
        }

        WWWForm form = new WWWForm();
        form.AddField("user_id", "" + CSingleton<PlayerData>.Instance.id);
        if (CSingleton<DataManager>.Instance.m_PlayingTournament)
        {
            form.AddField("stage", "" + CSingleton<PlayerData>.Instance.Stage);
        }
        form.AddField("join_date", "" + CSingleton<DataManager>.Instance.m_TournamentJoinDate);
        // Selected_team is the one field this request adds over the personal rank request.
        form.AddField("selected_team", ""+CSingleton<DataManager>.Instance.m_TeamTournamentTeamIdx);
        CSingleton<CNetworkManager>.Instance.POST("http://game-server.example/dungeon/team/rank/rank_tournament_group.php", form, www =>
        {
            // A null or failed reply does nothing, so the callback never runs and the main panel
            // stays hidden.
            if (null != www && www.error == null)
            {
                JSONNode root = JSON.Parse(www.text);
                ObscuredInt res = root["res"].AsInt;
                // A positive res fills the list. Otherwise the screen logs and shows the block
                // popup without calling the callback.
                if (0 < res)
                {
                    for (ObscuredInt i = 0; i < root["rank_list"].Count; ++i)
                    {
                        JSONNode row = root["rank_list"][i];
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict["mine"] = row["mine"].Value;
                        dict["team_continent"] = row["team_continent"].Value;
                        dict["team_name"] = row["team_name"].Value;
                        dict["name_idx"] = row["name_idx"].Value;
                        dict["user_id"] = row["user_id"].Value;
                        dict["nation"] = row["nation"].Value;
                        dict["stage"] = row["stage"].Value;
                        // The rank comes from the row position, not from the reply: the first row
                        // gets "1" and the fifth gets "5".
                        dict["rank"] = (i + 1).ToString();
                        m_RankList.Add(dict);
                    }
                    // The callback runs only after every row has been added.
                    if (null != callback)
                    {
                        callback();
                    }                    
                }
                else
                {
                    CLogManager.Log(" Bug user ");
                    IdleGameManager.Instance.ShowBlockPopup();
                }
            }            
        }, IdleGameManager.Instance.cpopup, true, true);
    }

    private void OnDisable()
    {
        m_ListView.OnUpdateItem = null;
        m_ListView.OnGetItemCount = null;
    }
    #endregion

    #region Timer
    /// <summary>
    /// Refreshes the timer label each frame from m_RemainTournamentTime minus the server time,
    /// ordering itemtimer's fields 2, 0, 1. Once the difference turns negative the coroutine just
    /// ends and calls nothing.
    /// </summary>
    private IEnumerator GameTimer()
    {       
        ObscuredFloat dist = CSingleton<DataManager>.Instance.m_RemainTournamentTime - CSingleton<ServerSource>.Instance.GetCurrentTime();
        while (0 <= dist)
        {
            ObscuredInt[] split = IdleGameManager.Instance.m_Timer.itemtimer(dist);
            ObscuredString text = CSingleton<StringManager>.Instance.SetZero(split[2], 2) + ":" + CSingleton<StringManager>.Instance.SetZero(split[0], 2) + ":" + CSingleton<StringManager>.Instance.SetZero(split[1], 2);
            m_TimerLabel.text = text;
            yield return null;
            dist = CSingleton<DataManager>.Instance.m_RemainTournamentTime - CSingleton<ServerSource>.Instance.GetCurrentTime();
        }
        dist = 0;
    }
    #endregion

    #region OnClick Event
    /// <summary>
    /// Reloads the rows and resets the list view, relying on the handlers SetNetwork added during
    /// this enable cycle. The group heading is not rebuilt.
    /// </summary>
    public void OnClickRefreshBtn()
    {
        GetRankData(() => {
            if (null != m_ListView)
            {
                m_ListView.Reset();
            }
        });
    }
    #endregion
}
