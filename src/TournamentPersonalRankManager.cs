/*
 * Shows the personal tournament ranking screen. On each enable it hides the main panel and posts
 * the player id and join date to the rank endpoint, adding the current stage while a tournament is
 * being played. It then fills a scrolling list and three fixed rows from the JSON reply.
 * GetRankData rebuilds m_RankList, and SetMyData fills the fixed rows for the entry before the
 * player, the player's own entry and the entry after it. SetNetwork's callback then shows the
 * panel, restarts the countdown and wires the list view to m_RankList. GameTimer counts down to
 * m_RemainTournamentTime and calls Exeunt once the time is up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TournamentPersonalRankManager : MonoBehaviour {
    //Widget
    [SerializeField]
    private UILabel m_GroupLabel;
    [SerializeField]
    private UILabel m_TimerLabel;
    [SerializeField]
    private CUIListView m_ListView;
    [SerializeField]
    private GameObject[] m_RankLabelObjs;
    [SerializeField]
    private UILabel[] m_RankLabels;
    [SerializeField]
    private GameObject[] m_RankSpriteObj;
    [SerializeField]
    private UISprite[] m_RankSprite;    
    [SerializeField]
    private UISprite[] m_NationSprites;
    [SerializeField]
    private UILabel[] m_UserIdLabels;
    [SerializeField]
    private UILabel[] m_StageLabels;
    [SerializeField]
    private GameObject m_BackDarkObj;
    [SerializeField]
    private GameObject m_MainObj;
    [SerializeField]
    private GameObject m_ExistButton;
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_RewardLabel;
    
    //Member Variable
    private Coroutine m_StartGameTimeCoroutine = null;
    /// <summary>
    /// Rows parsed from the reply's rank_list, one dictionary per row with keys user_id, nation,
    /// rank, stage and alias. The list view reads rows by index and takes its count from this list.
    /// </summary>
    private List<Dictionary<string, string>> m_RankList = new List<Dictionary<string, string>>();

    #region LifeCycle
    private void Awake()
    {
        // Starts the countdown as soon as the object wakes, before any data arrives; SetNetwork
        // replaces this coroutine once the ranking loads.
        m_StartGameTimeCoroutine = StartCoroutine(GameTimer());
    }

    private void OnEnable()
    {
        // Removes every space from the localized title text.
        m_TitleLabel.text = Regex.Replace(("" + CSingleton<StringManager>.Instance.GetString("str_option_rank")), " ", string.Empty);

        ObscuredString str = CSingleton<StringManager>.Instance.GetString("str_growup_reward");
        // Keeps the text after the first ']', so the string needs a ']' for parts[1] to exist. For
        // "[a]b" parts is {"[a", "b"} and the label gets "b".
        string[] parts = ("" + str).Split(']');
        m_RewardLabel.text = parts[1];

        // Both panels stay hidden until a reply arrives. The dark backdrop returns on any reply
        // without an error, but the main panel only returns through the SetNetwork callback.
        m_BackDarkObj.SetActive(false);
        m_MainObj.SetActive(false);
        // The exit button shows only while m_ExitTournament is false.
        m_ExistButton.SetActive(CSingleton<DataManager>.Instance.m_ExitTournament ? false : true);
        SetNetwork();        
    }

    private void SetNetwork()
    {
        GetRankData(() => {
            m_MainObj.SetActive(true);
            // Restarts the countdown after the reply. Stopping the old coroutine first keeps only
            // one GameTimer running.
            if (null != m_StartGameTimeCoroutine)
            {
                StopCoroutine(m_StartGameTimeCoroutine);
                m_StartGameTimeCoroutine = StartCoroutine(GameTimer());
            }
            else
            {
                m_StartGameTimeCoroutine = StartCoroutine(GameTimer());
            }            

            // Handlers are added with += each time data loads. OnDisable sets them to null, so
            // each enable cycle starts without earlier handlers.
            m_ListView.OnUpdateItem += (int idx, GameObject obj) =>{
                TournamentPersonalRankCellManager cell = obj.GetComponent<TournamentPersonalRankCellManager>();
                cell.SetData(m_RankList[idx]);
            };
            m_ListView.OnGetItemCount += ()=>{
                return m_RankList.Count;
            };
            // Init runs only after m_RankList is filled, so the count handler already sees the new
            // rows.
            m_ListView.Init();
        });
    }

    private void GetRankData(Action callback = null)
    {
        // Clearing before the request leaves the list empty while the reply is pending, and it
        // stays empty if the request fails.
        if (m_RankList.Count > 0)
        {
            m_RankList.Clear();
        }

        WWWForm form = new WWWForm();
        form.AddField("user_id", "" + CSingleton<PlayerData>.Instance.id);
        if (CSingleton<DataManager>.Instance.m_PlayingTournament)
        {
            // The stage field is sent only while a tournament is being played.
            form.AddField("stage", "" + CSingleton<PlayerData>.Instance.Stage);
        }        
        form.AddField("join_date", "" + CSingleton<DataManager>.Instance.m_TournamentJoinDate);
        CSingleton<CNetworkManager>.Instance.POST("http://game-server.example/dungeon/personal_tournament/rank_tournament.php", form, www =>
        {
            // A null reply or one with an error does nothing else, and the callback never runs.
            // The main panel then stays hidden and the list stays empty.
            if (null != www && www.error == null)
            {
                m_BackDarkObj.SetActive(true);
                JSONNode root = JSON.Parse(www.text);
                ObscuredInt res = root["res"].AsInt;
                // A positive res means success. Zero or below logs and shows the block popup, and
                // the callback is not called.
                if(0 < res)
                {
                    for (ObscuredInt i = 0; i < root["rank_list"].Count; ++i)
                    {
                        JSONNode row = root["rank_list"][i];                        
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict["user_id"] = row["user_id"].Value;
                        dict["nation"] = row["nation"].Value;
                        // The rank is stored as the reply's text; cells parse it when drawing.
                        dict["rank"] = row["rank"].Value;
                        dict["stage"] = row["stage"].Value;
                        dict["alias"] = row["alias"].Value;
                        m_RankList.Add(dict);
                    }
                    // The callback runs only after SetMyData has filled the three fixed rows and
                    // reported the player's rank.
                    SetMyData(root ,() => {
                        if (null != callback)
                        {
                            callback();
                        }
                    });                    
                }
                else
                {
                    CLogManager.Log(" Bug user ");
                    IdleGameManager.Instance.ShowBlockPopup();
                }
            }            
        },IdleGameManager.Instance.cpopup,true, true);
    }

    private void SetMyData(JSONNode root, Action callback = null)
    {
        // Fixed row widgets 0, 1 and 2 receive rank_before, rank_me and rank_next in that order. A
        // null node shows dashes in its row.
        List<JSONNode> nodes = new List<JSONNode> { root["rank_before"],root["rank_me"],root["rank_next"] };
        for (ObscuredInt i = 0; i < nodes.Count; ++i)
        {
            SetThreeData(nodes[i],i);
        }
        // The group label and the reported rank come only from rank_me. For example, a team value
        // "A" gives "[A <localized group word>]".
        m_GroupLabel.text = "[" + nodes[1]["team"].Value +" "+ CSingleton<StringManager>.Instance.GetString("str_tournament_group")+ "]";
        TournamentManager.Instance.SetTournamentRank(CSingleton<StringManager>.Instance.StringToInteger(nodes[1]["rank"].Value));

        if(callback != null)
        {
            callback();
        }
    }

    private void OnDisable()
    {
        m_ListView.OnUpdateItem = null;
        m_ListView.OnGetItemCount = null;
    }
    #endregion

    #region Custom Function
    /// <summary>
    /// Fills fixed row idx. A rank from 1 to 3 shows the medal sprite from GetMedalPath at 0.8
    /// scale and hides the number. Any other rank shows its number, for example rank 7 shows "7",
    /// and a null node shows "-" in every field.
    /// </summary>
    private void SetThreeData(JSONNode node, ObscuredInt idx)
    {
        if (null != node)
        {
            ObscuredInt rank = CSingleton<StringManager>.Instance.StringToInteger(node["rank"].Value);
            if (0 < rank && rank < 4)
            {
                m_RankSpriteObj[idx].SetActive(true);
                m_RankSprite[idx].spriteName = TournamentManager.Instance.GetMedalPath(rank);
                m_RankSprite[idx].MakePixelPerfect();
                m_RankSprite[idx].transform.localScale = new Vector2(0.8f, 0.8f);
                m_RankLabelObjs[idx].SetActive(false);
            }
            else
            {
                m_RankSpriteObj[idx].SetActive(false);
                m_RankLabelObjs[idx].SetActive(true);
                m_RankLabels[idx].text = null != node ? ("" + rank) : "-";
            }
        }
        else
        {
            m_RankSpriteObj[idx].SetActive(false);
            m_RankLabelObjs[idx].SetActive(true);
            m_RankLabels[idx].text = "-";
        }
        

        // The nation value is used directly as the sprite name, or "-" when the node is null.
        // After MakePixelPerfect the transform scale of 0.45 shrinks the sprite.
        m_NationSprites[idx].spriteName = null != node ? node["nation"].Value : "-";
        m_NationSprites[idx].MakePixelPerfect();
        m_NationSprites[idx].transform.localScale = new Vector2(0.45f, 0.45f);

        if (null != node)
        {
            m_UserIdLabels[idx].text = node["alias"].Value;
        }
        else
        {
            m_UserIdLabels[idx].text = "-";
        }
        // SetLabelForDot receives the label and its current text, which is "-" for a missing
        // entry.
        TournamentManager.Instance.SetLabelForDot(m_UserIdLabels[idx], m_UserIdLabels[idx].text);
        // The stage value is formatted into the localized stage template.
        m_StageLabels[idx].text = null != node ? string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), node["stage"].Value) : "-";
    }
    #endregion

    #region Timer
    /// <summary>
    /// Each frame, recomputes the remaining time as m_RemainTournamentTime minus the server's
    /// current time. It writes three fields from itemtimer to the timer label in element order 2,
    /// 0, 1, each passed through SetZero with 2. The loop continues at 0.4 and stops at -0.01, then
    /// calls Exeunt without any user input.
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
        TournamentManager.Instance.Exeunt();
    }
    #endregion

    #region OnClick Event
    /// <summary>
    /// Uses the second line of the exit string as the popup text, so that string needs a line
    /// break. Yes hides the popup, calls Exeunt and deactivates this screen. No and the last
    /// callback only hide the popup, and the third callback slot gets null.
    /// </summary>
    public void OnClickExitBtn()
    {
        ObscuredString str = CSingleton<StringManager>.Instance.GetString("str_dungeon_bangchi_exit");
        string[] content = ("" + str).Split('\n');
        IdleGameManager.Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"),
                                                    CSingleton<StringManager>.Instance.GetString("popup_btn_no"));
        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT,
                                             CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                                             content[1],
                                             () => {
                                                 IdleGameManager.Instance.cpopup.Hide();
                                                 TournamentManager.Instance.Exeunt();
                                                 gameObject.SetActive(false);                                                                  
                                             },
                                             () => {
                                                 IdleGameManager.Instance.cpopup.Hide();
                                             },
                                             null,
                                             () => {
                                                 IdleGameManager.Instance.cpopup.Hide();
                                             });
    }

    public void OnClickIntroduceBtn()
    {
        DungeonDetailManager.Instance.Init(DungeonDetailManager.DungeonType.TOURNAMENT_N);
    }

    public void OnClickRewardBtn()
    {
        IdleGameManager.Instance.ShowTournamentPersonalRewardList();
    }

    /// <summary>
    /// Reloads the data but adds no handlers, so it relies on those SetNetwork added during this
    /// enable cycle. SetMyData also refreshes the fixed rows and the group label before the list
    /// view is reset.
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
