/*
 * Drives one row of a three-row dungeon list. SetData stores the row index and a detail callback,
 * then Init sets the row's icon, title, status text and whether its door button can be clicked.
 * Init decides these from the index and from the day-of-week and tournament flags on the
 * DataManager and TimeManager singletons. Timer rewrites a countdown label every frame. Index 0 is
 * the solo dungeon, 1 the personal tournament and any higher value the team tournament, and Init,
 * Timer and OnClickEnterButton all split on these values. Clicking the door either asks to leave a
 * running tournament, or enters: a local save for index 0, or a join request posted to a server
 * for the tournaments.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// dungeon cell manager.
/// </summary>
public class DungeonCellManager : MonoBehaviour 
{
    [SerializeField] private UISprite m_DungeonIcon;
    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_CommentLabel;
    [SerializeField] private UILabel m_TimeLabel;
    [SerializeField] private UISprite m_DoorIcon;
    [SerializeField] private UIButton m_DoorButton;

    private BoxCollider m_BoxCollider;
    private Coroutine m_Timer;

    /// <summary>
    /// Starts at -1, so the click handlers see -1 until SetData receives a non-negative index; a
    /// later negative index does not overwrite an earlier stored one.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_Index = -1;

    /// <summary>
    /// Replaced only when SetData gets a non-null callback, so a later SetData call without one
    /// keeps the earlier callback.
    /// </summary>
    private System.Action<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> m_DetailCallback; 

    /// <summary>
    /// The optional callback defaults to null, which leaves any previously stored callback in
    /// place.
    /// </summary>
    public void SetData(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt idx, System.Action<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> detail_callback = null)
    {
        if (detail_callback != null)
        {
            m_DetailCallback = detail_callback;
        }

        if (idx > -1)
        {
            m_Index = idx;
        }

        // The door button's BoxCollider is looked up once and cached, so Init can enable or
        // disable it together with the button.
        if (m_BoxCollider == null)
        {
            m_BoxCollider = m_DoorButton.GetComponent<BoxCollider>();
        }

        // Init always receives the idx argument as given, even when it was not stored in m_Index.
        Init(idx);

        // Timer
        if (gameObject.activeInHierarchy)
        {
            // Any earlier countdown is stopped before a new one starts, so repeated SetData calls
            // never leave two timers writing to the same label; the whole step is skipped while
            // the object is inactive in the hierarchy, where Unity cannot start coroutines.
            if (m_Timer != null) StopCoroutine(m_Timer);
            m_Timer = StartCoroutine(Timer(idx));
        }
    }

    private void Init(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt idx)
    {
        // Nested thresholds pick the row's icon and title: idx below 1 gives the first choice,
        // exactly 1 the second, and 2 or more the third.
        m_DungeonIcon.spriteName = (idx < 1) ? "dungeon_M copy" : ((idx < 2) ? "single_tournament_icon" : "continent_tournament_icon");
        var title = (idx < 1) ? "str_dungeon_bangchiking" : ((idx < 2) ? "str_dungeon_t_normal" : "str_dungeon_t_team");
        m_TitleLabel.text = CSingleton<StringManager>.Instance.GetString(title);

        CodeStage.AntiCheat.ObscuredTypes.ObscuredString key = string.Empty;
        if (idx > 0)
        {
            if (idx == 1)
            { // personal tournament
                // For the personal tournament, a day-of-week value of 5 always gives the generic
                // time text. Otherwise the text follows TimeManager: the last-room flag, then an
                // inning above 0, then the no-inning case.
                if (CSingleton<DataManager>.Instance.m_DayOfWeek == 5)
                {
                    key = CSingleton<StringManager>.Instance.GetString("str_dungeon_t_time");
                }
                else
                {
                    if (CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentLastRoom)
                    {
                        key = CSingleton<StringManager>.Instance.GetString("str_dungeon_t_time");
                    }
                    else if (CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentInning > 0)
                    {
                        if (CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentReady)
                        {
                            // With an inning above 0, the inning number is formatted into
                            // str_tournament_inning and joined by a space to str_dungeon_time_2
                            // when the ready flag is set, or to str_dungeon_time_1 when it is not.
                            key = CSingleton<StringManager>.Instance.Concat(new string[]{string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_inning"), CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentInning), " ", CSingleton<StringManager>.Instance.GetString("str_dungeon_time_2")});
                        }
                        else
                        {
                            key = CSingleton<StringManager>.Instance.Concat(new string[]{string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_inning"), CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentInning), " ", CSingleton<StringManager>.Instance.GetString("str_dungeon_time_1")});
                        }
                    }
                    else
                    {
                        key = CSingleton<StringManager>.Instance.GetString("str_dungeon_t_time");
                    }

                    // Runs after the inning branches, so an exit, play or reward flag always
                    // replaces any inning text with the generic time text.
                    if (CSingleton<DataManager>.Instance.m_ExitTournament || CSingleton<DataManager>.Instance.m_PlayingTournament || CSingleton<DataManager>.Instance.m_GetTournamentReward)
                    {
                        key = CSingleton<StringManager>.Instance.GetString("str_dungeon_t_time");
                    }
                }
            }
            else
            { // team tournament
                // Mirrors the personal branch, except that day-of-week values 1 and 3 force the
                // generic text and the last-room, inning and ready values come from the team
                // fields.
                if (CSingleton<DataManager>.Instance.m_DayOfWeek == 1 || CSingleton<DataManager>.Instance.m_DayOfWeek == 3)
                {
                    key = CSingleton<StringManager>.Instance.GetString("str_dungeon_t_time");
                }
                else
                {
                    if (CSingleton<TimeManager>.Instance.m_DungeonTeamTournamentLastRoom)
                    {
                        key = CSingleton<StringManager>.Instance.GetString("str_dungeon_t_time");
                    }
                    else if(CSingleton<TimeManager>.Instance.m_DungeonTeamTournamentInning > 0)
                    {
                        if(CSingleton<TimeManager>.Instance.m_DungeonTeamTournamentReady)
                        {  
                            key = CSingleton<StringManager>.Instance.Concat(new string[]{string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_inning"), CSingleton<TimeManager>.Instance.m_DungeonTeamTournamentInning), " ", CSingleton<StringManager>.Instance.GetString("str_dungeon_time_2")});
                        }
                        else
                        {
                            key = CSingleton<StringManager>.Instance.Concat(new string[]{string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_inning"), CSingleton<TimeManager>.Instance.m_DungeonTeamTournamentInning), " ", CSingleton<StringManager>.Instance.GetString("str_dungeon_time_1")});
                        }
                    }
                    else
                    {
                        key = CSingleton<StringManager>.Instance.GetString("str_dungeon_t_time");
                    }

                    if (CSingleton<DataManager>.Instance.m_ExitTournament || CSingleton<DataManager>.Instance.m_PlayingTournament || CSingleton<DataManager>.Instance.m_GetTournamentReward)
                    {
                        key = CSingleton<StringManager>.Instance.GetString("str_dungeon_t_time");
                    }
                }
            }
        }
        else
        {
            // For the solo row, key holds a string id chosen only by whether GetCurrentBangchiVar
            // is below 1. The same test opens this row's door below.
            key = (ServerBrigde.Instance.GetCurrentBangchiVar() < 1) ? "str_dungeon_time_1" : "str_dungeon_time_2";
        }
        m_CommentLabel.text = CSingleton<StringManager>.Instance.GetString(key);
            
        // The door starts closed, with the off sprite and doorOpen false. The solo row opens when
        // GetCurrentBangchiVar is below 1. A tournament row opens only on an allowed day, with
        // none of the play, exit or reward flags set, an inning above 0 and its ready flag false.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredBool doorOpen = false;
        m_DoorIcon.spriteName = "bottom_5_off";
        if (idx == 0)
        {
            if (ServerBrigde.Instance.GetCurrentBangchiVar() < 1)
            {
                m_DoorIcon.spriteName = "bottom_5_open";
                doorOpen = true;
            }
        }
        else if (idx == 1)
        {
            if (CSingleton<DataManager>.Instance.m_DayOfWeek == 5 || CSingleton<DataManager>.Instance.m_PlayingTournament || 
                CSingleton<DataManager>.Instance.m_ExitTournament || CSingleton<DataManager>.Instance.m_GetTournamentReward)
            {
                m_DoorIcon.spriteName = "bottom_5_off";
            }
            else
            {
                if (CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentInning > 0 && !CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentReady)
                {
                    m_DoorIcon.spriteName = "bottom_5_open";
                    doorOpen = true;
                }
            }
        }
        else
        {
            if (CSingleton<DataManager>.Instance.m_DayOfWeek == 1 || CSingleton<DataManager>.Instance.m_DayOfWeek == 3 || 
                CSingleton<DataManager>.Instance.m_PlayingTournament || CSingleton<DataManager>.Instance.m_ExitTournament || CSingleton<DataManager>.Instance.m_GetTournamentReward)
            {
                m_DoorIcon.spriteName = "bottom_5_off";
            }
            else
            {
                if (CSingleton<TimeManager>.Instance.m_DungeonTeamTournamentInning > 0 && !CSingleton<TimeManager>.Instance.m_DungeonTeamTournamentReady)
                {
                    m_DoorIcon.spriteName = "bottom_5_open";
                    doorOpen = true;
                }
            }
        }

        // Resizes the door widget to the chosen sprite's native size, since the open and off
        // sprites are swapped on the same widget.
        m_DoorIcon.MakePixelPerfect();
        // The button component and its collider are both switched by doorOpen, so a closed door
        // neither reacts visually nor receives clicks; the collider step is skipped if none was
        // found on the button.
        m_DoorButton.enabled = doorOpen;
        if (m_BoxCollider != null)
        {
            m_BoxCollider.enabled = doorOpen;
        }
    }

    /// <summary>
    /// Reads the remaining time for this row's index from TimeManager, then loops once per frame
    /// while that time is not negative, rereading it after each yield. If the first value is
    /// already negative, the label is never written; once the time drops below zero, the last
    /// written text stays.
    /// </summary>
    IEnumerator Timer(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt idx)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] timers = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[]{0, 0};
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat time = (idx == 0) ? (CSingleton<TimeManager>.Instance.GetSoloDungeonTime()) : 
                                                                                ((idx == 1) ? (CSingleton<TimeManager>.Instance.GetPersonalTournamentTime()) : 
                                                                                              (CSingleton<TimeManager>.Instance.GetTeamTournamentTime()));
            while (time >= 0)
            {
                // itemtimer turns the time into an int array; elements 2, 0 and 1, each padded to
                // two digits by SetZero, fill the str_dungeon_next_enter format in that order, and
                // the result is wrapped in square brackets.
                timers = IdleGameManager.Instance.m_Timer.itemtimer(time);

                CodeStage.AntiCheat.ObscuredTypes.ObscuredString msg = string.Format(CSingleton<StringManager>.Instance.GetString("str_dungeon_next_enter"), CSingleton<StringManager>.Instance.SetZero(timers[2], 2), CSingleton<StringManager>.Instance.SetZero(timers[0], 2), CSingleton<StringManager>.Instance.SetZero(timers[1], 2));
                m_TimeLabel.text = CSingleton<StringManager>.Instance.Concat(new string[]{"[", msg, "]"});

                yield return null;

                time = (idx == 0) ? (CSingleton<TimeManager>.Instance.GetSoloDungeonTime()) : 
                                    ((idx == 1) ? (CSingleton<TimeManager>.Instance.GetPersonalTournamentTime()) : 
                                                  (CSingleton<TimeManager>.Instance.GetTeamTournamentTime()));
            }
        }
    }

    /// <summary>
    /// Sends the stored m_Index, the last non-negative index given to SetData, not necessarily the
    /// idx last passed to Init; nothing happens when no callback has been stored.
    /// </summary>
    public void OnClickDetailButton()
    {
        if (m_DetailCallback != null)
        {
            m_DetailCallback(m_Index);
        }
    }

    /// <summary>
    /// Hides the shared popup if it is showing before deciding between the exit dialog and entry.
    /// </summary>
    public void OnClickEnterButton()
    {
        if (IdleGameManager.Instance.cpopup._isActive)
            IdleGameManager.Instance.cpopup.Hide();

        if (m_Index == 0)
        {
            if (CSingleton<DataManager>.Instance.m_PlayingTournament)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredString details = CSingleton<StringManager>.Instance.GetString("str_dungeon_bangchi_exit");
                string[] detailLines = details.ToString().Split('\n');

                IdleGameManager.Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"), CSingleton<StringManager>.Instance.GetString("popup_btn_no"), string.Empty);
                IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), detailLines[1], delegate {
                    IdleGameManager.Instance.cpopup.Hide();
                    TournamentManager.Instance.Exeunt();
                    gameObject.SetActive(false);
                }, delegate {
                    IdleGameManager.Instance.cpopup.Hide();
                }, null, delegate {
                    IdleGameManager.Instance.cpopup.Hide();
                });
            }
            else
            {
                // The solo entry count rises before saving. Entry then runs strictly nested: save,
                // then lock all buttons, then the D4 mission update, and only in that callback
                // does BangchiGM switch to state 1.
                CSingleton<PlayerData>.Instance.TotalBangchi++;
                BangchiGM.Instance.Save_data(delegate {
                    IdleGameManager.Instance.AllBtnLock(true);
                    GameDataManager.UpdateMission(MissionDataManager.MissionTarget.D4, "I", delegate {
                        StartCoroutine(BangchiGM.Instance.ChangeState(1));
                    });
                });
            }
        }
        else
        {
            // Tournament entry is wrapped in a delegate so it can run at once, or only after the
            // country picker closes when no country code is set. Its first branch repeats the exit
            // confirmation used for the solo row.
            System.Action enter = delegate {  
                if (CSingleton<DataManager>.Instance.m_PlayingTournament)
                {
                    CodeStage.AntiCheat.ObscuredTypes.ObscuredString details = CSingleton<StringManager>.Instance.GetString("str_dungeon_bangchi_exit");
                    string[] detailLines = details.ToString().Split('\n');
                    
                    IdleGameManager.Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"), CSingleton<StringManager>.Instance.GetString("popup_btn_no"), string.Empty);
                    IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), detailLines[1], delegate {
                            IdleGameManager.Instance.cpopup.Hide();
                            TournamentManager.Instance.Exeunt();
                            gameObject.SetActive(false);
                        }, delegate {
                            IdleGameManager.Instance.cpopup.Hide();
                        }, null, delegate {
                            IdleGameManager.Instance.cpopup.Hide();
                        });
                }
                else
                {
                    // The form holds the user id, the country code and a JSON snapshot of stage,
                    // five power levels and gold. Stage and powers are cast to int and gold to
                    // double before they are added.
                    WWWForm form = new WWWForm();
                    form.AddField("user_id", CSingleton<PlayerData>.Instance.id);
                    form.AddField("nation", CSingleton<DataManager>.Instance.m_CountryCodePath);

                    string data = "{}";
                    SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(data);
                    json.Add("stage", (int)CSingleton<PlayerData>.Instance.Stage);
                    json.Add("klv", (int)CSingleton<PlayerData>.Instance.KPower);
                    json.Add("slv", (int)CSingleton<PlayerData>.Instance.SPower);
                    json.Add("alv", (int)CSingleton<PlayerData>.Instance.APower);
                    json.Add("wlv", (int)CSingleton<PlayerData>.Instance.WPower);
                    json.Add("dlv", (int)CSingleton<PlayerData>.Instance.DPower);
                    json.Add("gold", (double)CSingleton<PlayerData>.Instance.Gold);

                    form.AddField("user_data", json.ToString());

                    CodeStage.AntiCheat.ObscuredTypes.ObscuredString url = "http://game-server.example/dungeon/personal_tournament/join_tournament.php";
                    // Any index above 1 posts to the team endpoint; index 1 keeps the personal
                    // one.
                    if (m_Index > 1) {
                        url = "http://game-server.example/dungeon/team/join_tournament.php";
                    }

                    CSingleton<CNetworkManager>.Instance.POST(url, form, delegate(WWW www) {
                        if(www != null && www.error == null)
                        {
                            SimpleJSON.JSONNode N = SimpleJSON.JSON.Parse(www.text);
                            CodeStage.AntiCheat.ObscuredTypes.ObscuredInt res = N["res"].AsInt;
                            // The res field decides the outcome. Below -1 it only logs, exactly -1
                            // logs and shows the block popup, 0 only logs, and any positive value
                            // enters. A null response or a request error does nothing at all.
                            if (res < 0)
                            {
                                if (res < -1)
                                {
                                    CLogManager.Log (" Prevent dungeon ");
                                }
                                else
                                {
                                    CLogManager.Log (" Bug user ");
                                    IdleGameManager.Instance.ShowBlockPopup();
                                }
                            }
                            else if(res == 0)
                            {
                                CLogManager.Log (" unavailable dungeon ");
                            }
                            else
                            {
                                // On success, buttons are locked and the mission is updated first.
                                // Inside that callback the tournament type (2 for indices above 1,
                                // else 1), the remaining time and the join date from the response
                                // are stored before Entrance is called.
                                IdleGameManager.Instance.AllBtnLock(true);
                                GameDataManager.UpdateMission(MissionDataManager.MissionTarget.D4, "I", delegate {
                                    
                                    if (m_Index > 1) {
                                        CSingleton<DataManager>.Instance.m_TournamentType = 2;
                                    }
                                    else {
                                        CSingleton<DataManager>.Instance.m_TournamentType = 1;
                                    }
                                    
                                    CSingleton<DataManager>.Instance.m_RemainTournamentTime = N["remain_time"].AsInt;
                                    CSingleton<DataManager>.Instance.m_TournamentJoinDate = N["join_date"].Value;
                                    TournamentManager.Instance.Entrance();
                                });

                            }
                        }
                    }, IdleGameManager.Instance.cpopup, false, true);
                }    
            };

            // An empty country code would send an empty nation field, so the country picker is
            // shown first and entry runs from its callback; otherwise entry runs immediately.
            if (CSingleton<StringManager>.Instance.Compare(CSingleton<DataManager>.Instance.m_CountryCodePath, string.Empty))
            {
                CountryManager.Instance.Show(delegate {
                    enter();
                });
            }
            else
            {
                enter();
            }
        }
    }
}
