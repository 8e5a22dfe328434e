/*
 * Runs the mission window. When it is enabled with the mission flag set, it builds index lists for
 * the daily, weekly, infinite, special and mileage quests, hooks each list view so it draws
 * MissionItem rows from the current quest data, and opens a tab. Tabs 1 to 4 share the m_ListView,
 * m_Back, m_Icon, m_Scroll and m_NewIcon arrays at index tab minus one. Slot 3 shows the special
 * list until every special quest has READY and OPEN above zero, and shows the mileage list after
 * that. Row clicks come back through Callback, which grants rewards, completes the mission and
 * refreshes its list, and through DetailCallback, which shows the mileage reward popup. OnDisable
 * clears the flag and undoes the hookup so the next enable starts fresh.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class MissionManager : MonoBehaviour
{
    public CUIListView m_MileageListView = null;
    public CUIListView m_SpecialListView = null;
    public CUIListView m_DailyListView = null;
    public CUIListView m_WeeklyListView = null;
    public CUIListView m_InfiniteListView = null;
    /// <summary>
    /// Tab backgrounds, indexed like m_ListView: slot 0 daily, 1 weekly, 2 infinite, 3 special or
    /// mileage.
    /// </summary>
    public GameObject[] m_Back = null;
    /// <summary>
    /// Tab icons, tinted white when their tab is selected and gray otherwise; indexed like m_Back.
    /// </summary>
    public UISprite[] m_Icon = null;
    /// <summary>
    /// Tab scroll sprites, tinted together with m_Icon using the same index.
    /// </summary>
    public UISprite[] m_Scroll = null;
    /// <summary>
    /// New badges per tab. SetNewMark sets slots 1, 2 and 3, and ShowTab hides the badge of the tab
    /// it opens.
    /// </summary>
    public GameObject[] m_NewIcon = null;
    public GameObject m_DetailPopup = null;
    public UILabel m_DiaCntLabel = null;
    public UILabel m_HonorCntLabel = null;
    public UILabel m_PowderCntLabel = null;
    public UILabel m_RemainQuestTimeLabel = null;
    public GameObject m_Window = null;

    /// <summary>
    /// Each index list holds the positions 0 to n-1 of its quest type as they were when the window
    /// opened; only its Count is used, as the item count of the matching list view.
    /// </summary>
    private List<int> m_MileageList = new List<int>();
    private List<int> m_SpecialList = new List<int>();
    private List<int> m_DailyList = new List<int>();
    private List<int> m_WeeklyList = new List<int>();
    private List<int> m_InfiniteList = new List<int>();
    /// <summary>
    /// Root objects of the four tab lists at tab index minus one. Slots 0 to 2 are filled by
    /// SetListView and slot 3 by OnEnable or the special clear popup. ShowTab needs all four slots
    /// filled.
    /// </summary>
    private GameObject[] m_ListView = new GameObject[4];
    /// <summary>
    /// The one running Timer coroutine. It is stopped before a new one starts, so only one
    /// countdown writes to the label.
    /// </summary>
    private Coroutine m_Coroutine = null;
    /// <summary>
    /// Daily and weekly countdown targets, copied on enable from the tournament open time and the
    /// next Monday time.
    /// </summary>
    private ObscuredInt m_ThisDay = 0;
    private ObscuredInt m_ThisWeek = 0;
    /// <summary>
    /// Turns a remaining-seconds value into the parts shown by Timer.
    /// </summary>
    private ItemTimer m_Timer = new ItemTimer();

    /// <summary>
    /// Builds the window only when DataManager.m_MissionActive is set. If not, nothing is wired and
    /// the window stays as it is.
    /// </summary>
    private void OnEnable()
    {
        // Gate for the setup below. It is set directly when the tournament time has not yet come,
        // and otherwise only by the GetTime callback.
        ObscuredBool isOk = false;
        if (CSingleton<DataManager>.Instance.m_MissionActive)
        {
            // Once the current time has reached the stored open time, the server time is fetched
            // first. The setup block reads isOk right after this call returns.
            if (CSingleton<ServerSource>.Instance.GetCurrentTime() >= CSingleton<DataManager>.Instance.m_TournamentOpenTime)
                CSingleton<ServerSource>.Instance.GetTime(() => { isOk = true; }, IdleGameManager.Instance.cpopup);
            else
                isOk = true;

            // The order matters: snapshot best stage, build lists, pick slot 3, then show the
            // window, badges and tab. ShowTab needs every m_ListView slot filled.
            if (isOk)
            {
                CSingleton<DataManager>.Instance.BestStageForMissions = CSingleton<PlayerData>.Instance.BestStage;
                IdleGameManager.Instance.SetMissionNew(false);
                // These become the deadlines Timer counts down to for tabs 1 and 2.
                m_ThisDay = CSingleton<DataManager>.Instance.m_TournamentOpenTime;
                m_ThisWeek = CSingleton<DataManager>.Instance.m_NextMondayTime;
                // Each type goes through SetList, which fills its index list, and then through
                // SetListView, which hooks up its list view.
                ObscuredString[] types = { "D", "W", "I", "S", "M" };

                for (ObscuredInt i = 0; i < types.Length; i++)
                    SetList(types[i], (type) => { SetListView(type); });

                // Counts special quests that have both READY and OPEN above zero. If that equals
                // the total, the special set is marked complete. An empty special list also counts
                // as complete, because 0 equals 0.
                ObscuredInt count = 0;
                List<Quest> specialQuests = GameDataManager.GetUserQuestByType("S");
                for (ObscuredInt i = 0; i < specialQuests.Count; i++)
                {
                    if (specialQuests[i].READY > 0)
                    {
                        if (specialQuests[i].OPEN > 0)
                            count++;
                    }
                }

                if (specialQuests.Count == count)
                    CSingleton<DataManager>.Instance.CompleteSpecialMission = 1;

                // Slot 3 gets the mileage list once the special set is complete, and the special
                // list before that. The list that is not used is hidden, and the used one is
                // reset.
                if (CSingleton<DataManager>.Instance.CompleteSpecialMission == 1)
                {
                    m_ListView[3] = m_MileageListView.m_scItemList;
                    m_SpecialListView.m_scItemList.SetActive(false);
                    m_MileageListView.Reset();
                }
                else
                {
                    m_ListView[3] = m_SpecialListView.m_scItemList;
                    m_MileageListView.m_scItemList.SetActive(false);
                    m_SpecialListView.Reset();
                }

                m_Window.SetActive(true);
                SetNewMark();
                // In tutorial step 7 on stage 11 the window opens on tab 4. Otherwise it opens on
                // the daily tab.
                if(CSingleton<PlayerData>.Instance.NewTuto == 7 && CSingleton<PlayerData>.Instance.Stage == 11)
                    ShowTab(4);
                else
                    ShowTab(1);
            }
        }
    }

    /// <summary>
    /// Clears the mission flag, so a later enable does nothing until the flag is set again. It also
    /// stops the countdown and undoes the list wiring.
    /// </summary>
    private void OnDisable()
    {
        if (CSingleton<DataManager>.Instance.m_MissionActive)
            CSingleton<DataManager>.Instance.m_MissionActive = false;

        if (m_Coroutine != null)
            StopCoroutine(m_Coroutine);

        Initialize();
    }

    /// <summary>
    /// Must run before the next enable. SetListView adds handlers with +=, so if they were not
    /// nulled, a second open would add a second copy of each handler.
    /// </summary>
    private void Initialize()
    {
        if (m_MileageList.Count > 0)
            m_MileageList.Clear();
        if (m_SpecialList.Count > 0)
            m_SpecialList.Clear();
        if (m_DailyList.Count > 0)
            m_DailyList.Clear();
        if (m_WeeklyList.Count > 0)
            m_WeeklyList.Clear();
        if (m_InfiniteList.Count > 0)
            m_InfiniteList.Clear();
        // Emptying the slots makes the null check in Callback's special clear popup skip the slot
        // swap while the window is closed.
        for (ObscuredInt i = 0; i < m_ListView.Length; i++)
            m_ListView[i] = null;

        m_DailyListView.OnUpdateItem = null;
        m_DailyListView.OnGetItemCount = null;
        m_WeeklyListView.OnUpdateItem = null;
        m_WeeklyListView.OnGetItemCount = null;
        m_InfiniteListView.OnUpdateItem = null;
        m_InfiniteListView.OnGetItemCount = null;
        m_SpecialListView.OnUpdateItem = null;
        m_SpecialListView.OnGetItemCount = null;
        m_MileageListView.OnUpdateItem = null;
        m_MileageListView.OnGetItemCount = null;
    }

    /// <summary>
    /// Appends 0 to n-1 to the index list of the given type, where n is that type's current quest
    /// count, then calls action with the type. An unknown type adds nothing, but action still runs.
    /// </summary>
    private void SetList(ObscuredString type, Action<ObscuredString> action)
    {
        List<Quest> list = GameDataManager.GetUserQuestByType(type);
        for (ObscuredInt i = 0; i < list.Count; i++)
        {
            switch (type)
            {
                case "D":
                    m_DailyList.Add(i);
                    break;
                case "W":
                    m_WeeklyList.Add(i);
                    break;
                case "I":
                    m_InfiniteList.Add(i);
                    break;
                case "S":
                    m_SpecialList.Add(i);
                    break;
                case "M":
                    m_MileageList.Add(i);
                    break;
            }
        }
        // action may be null, in which case only the list is filled.
        if (action != null)
            action(type);
    }

    private void SetListView(ObscuredString type)
    {
        // Shared row builder. It fetches the quest list again on every row update, so rows show
        // current progress. The row index is passed to MissionItem together with Callback and
        // DetailCallback.
        Action<int, GameObject> act = (idx, obj) =>
        {
            List<Quest> list = GameDataManager.GetUserQuestByType(type);
            MissionItem mi = obj.GetComponent<MissionItem>();
            mi.SetData(idx, type, list, Callback, DetailCallback);
        };

        switch (type)
        {
            case "D":
                m_DailyListView.OnUpdateItem += act;
                // The count comes from the index list, so it stays at the size captured when the
                // window opened.
                m_DailyListView.OnGetItemCount += () => m_DailyList.Count;
                m_DailyListView.Init();
                m_ListView[0] = m_DailyListView.m_scItemList;
                break;
            case "W":
                m_WeeklyListView.OnUpdateItem += act;
                m_WeeklyListView.OnGetItemCount += () => m_WeeklyList.Count;
                m_WeeklyListView.Init();
                m_ListView[1] = m_WeeklyListView.m_scItemList;
                break;
            case "I":
                m_InfiniteListView.OnUpdateItem += act;
                m_InfiniteListView.OnGetItemCount += () => m_InfiniteList.Count;
                m_InfiniteListView.Init();
                m_ListView[2] = m_InfiniteListView.m_scItemList;
                break;
            case "S":
                m_SpecialListView.OnUpdateItem += act;
                m_SpecialListView.OnGetItemCount += () => m_SpecialList.Count;
                m_SpecialListView.Init();
                break;
            case "M":
                m_MileageListView.OnUpdateItem += act;
                m_MileageListView.OnGetItemCount += () => m_MileageList.Count;
                m_MileageListView.Init();
                break;
        }
    }

    /// <summary>
    /// Refreshes the badges for slot 3 (mileage once the special set is complete, special before
    /// that), slot 1 (weekly) and slot 2 (infinite). The daily badge at slot 0 is not set here.
    /// </summary>
    private void SetNewMark()
    {
        if (CSingleton<DataManager>.Instance.CompleteSpecialMission == 1)
            CheckMissionComplete(GameDataManager.GetUserQuestByType("M"), 3);
        else
            CheckMissionComplete(GameDataManager.GetUserQuestByType("S"), 3);

        CheckMissionComplete(GameDataManager.GetUserQuestByType("W"), 1);
        CheckMissionComplete(GameDataManager.GetUserQuestByType("I"), 2);
    }

    /// <summary>
    /// Turns the badge at idx on if any quest in list qualifies and off otherwise. It stops at the
    /// first quest that qualifies.
    /// </summary>
    private void CheckMissionComplete(List<Quest> list, ObscuredInt idx)
    {
        ObscuredBool isComplete = false;

        for (int i = 0; i < list.Count; i++)
        {
            // First rule: CNT has reached GOAL, the quest TYPE is not "M", OPEN is below 1 and
            // READY is above 0.
            if (list[i].CNT >= list[i].GOAL)
            {
                if (!CSingleton<StringManager>.Instance.Compare(list[i].TYPE, "M"))
                {
                    if (list[i].OPEN < 1)
                    {
                        if (list[i].READY > 0)
                        {
                            isComplete = true;
                            break;
                        }
                    }
                }
            }

            // Second rule, for infinite quests only: quest NO 1 qualifies once the best stage
            // saved on enable reaches its GOAL, whatever its CNT. For example, GOAL 50 with best
            // stage 60 lights the badge.
            if (CSingleton<StringManager>.Instance.Compare(list[i].TYPE, "I"))
            {
                if (list[i].NO == 1)
                {
                    if (CSingleton<DataManager>.Instance.BestStageForMissions >= list[i].GOAL)
                    {
                        isComplete = true;
                        break;
                    }
                }
            }
        }

        if (isComplete)
            m_NewIcon[idx].SetActive(true);
        else
            m_NewIcon[idx].SetActive(false);
    }

    /// <summary>
    /// The tab object's name must parse as a tab number, so an object named "2" opens the weekly
    /// tab.
    /// </summary>
    public void OnClickTab(GameObject obj)
    {
        int idx = CSingleton<StringManager>.Instance.StringToInteger(obj.name);
        ShowTab(idx);
    }

    /// <summary>
    /// idx is 1-based, from 1 (daily) to 4 (special or mileage), and m_NewIcon and every m_ListView
    /// slot must exist at idx minus one.
    /// </summary>
    public void ShowTab(ObscuredInt idx)
    {
        SoundGM.Instance.CallSound_1();

        // Shows the chosen slot and hides and grays the other three. Daily and weekly start their
        // countdown. The other tabs clear the label and stop any countdown.
        Action act = () =>
        {
            // Opening a tab clears its own new badge.
            m_NewIcon[idx - 1].SetActive(false);
            for (int i = 0; i < m_ListView.Length; i++)
            {
                if (i == idx - 1)
                {
                    m_ListView[i].SetActive(true);
                    m_Back[i].SetActive(true);
                    m_Icon[i].color = Color.white;

                    m_Scroll[i].color = Color.white;
                    if (idx == 1)
                    {
                        m_DailyListView.Reset();
                        // Any running countdown is stopped first, so switching from weekly to
                        // daily replaces the timer instead of leaving two timers writing to the
                        // label.
                        if (m_Coroutine != null)
                        {
                            StopCoroutine(m_Coroutine);
                            m_Coroutine = StartCoroutine(Timer(1));
                        }
                        else
                            m_Coroutine = StartCoroutine(Timer(1));
                    }
                    else if (idx == 2)
                    {
                        m_WeeklyListView.Reset();
                        if (m_Coroutine != null)
                        {
                            StopCoroutine(m_Coroutine);
                            m_Coroutine = StartCoroutine(Timer(2));
                        }
                        else
                            m_Coroutine = StartCoroutine(Timer(2));
                    }
                    else if (idx == 3)
                    {
                        // The infinite tab has no reset countdown, so the label is blanked.
                        m_InfiniteListView.Reset();
                        m_RemainQuestTimeLabel.text = string.Empty;
                        if (m_Coroutine != null)
                        {
                            StopCoroutine(m_Coroutine);
                            m_Coroutine = null;
                        }
                    }
                    else if (idx == 4 && CSingleton<DataManager>.Instance.CompleteSpecialMission == 0)
                    {
                        // The special list is reset only while the special set is incomplete. When
                        // it is complete, slot 3 holds the mileage list and is not reset here.
                        m_SpecialListView.Reset();
                        m_RemainQuestTimeLabel.text = string.Empty;
                        if (m_Coroutine != null)
                        {
                            StopCoroutine(m_Coroutine);
                            m_Coroutine = null;
                        }
                    }
                    else if (idx == 4 && CSingleton<DataManager>.Instance.CompleteSpecialMission == 1)
                    {
                        m_RemainQuestTimeLabel.text = string.Empty;
                        if (m_Coroutine != null)
                        {
                            StopCoroutine(m_Coroutine);
                            m_Coroutine = null;
                        }
                    }
                }
                else
                {
                    m_ListView[i].SetActive(false);
                    m_Back[i].SetActive(false);
                    m_Icon[i].color = Color.gray;

                    m_Scroll[i].color = Color.gray;
                }
            }
        };
        // After the tab is drawn, completed daily and weekly quests are fetched, and both lists
        // are reset whichever tab was chosen.
        act();

        GameDataManager.GetCompletedQuest("D");
        GameDataManager.GetCompletedQuest("W");

        m_DailyListView.Reset();
        m_WeeklyListView.Reset();
    }

    /// <summary>
    /// Counts down to the daily deadline for type 1 and to the weekly deadline for any higher type.
    /// It rewrites the label once a second until the remaining time is negative.
    /// </summary>
    private IEnumerator Timer(ObscuredInt type)
    {
        // Current time is subtracted from the deadline. For example, a deadline 3600 ahead gives
        // diff 3600, and the loop runs until diff drops below zero.
        ObscuredFloat diff = m_ThisDay - CSingleton<ServerSource>.Instance.GetCurrentTime();

        if (type > 1)
            diff = m_ThisWeek - CSingleton<ServerSource>.Instance.GetCurrentTime();

        ObscuredString text = string.Empty;

        while (diff >= 0)
        {
            // Parts 2, 0 and 1 of the split time are passed as format arguments 0, 1 and 2, each
            // padded to two digits.
            var time_buff = m_Timer.itemtimer(diff);
            if (type == 1)
                text = "str_mission_daily_timer";
            else
                text = "str_mission_weekly_timer";

            m_RemainQuestTimeLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString(text),
                CSingleton<StringManager>.Instance.SetZero(time_buff[2], 2),
                CSingleton<StringManager>.Instance.SetZero(time_buff[0], 2),
                CSingleton<StringManager>.Instance.SetZero(time_buff[1], 2));

            // The time is read again after each one-second wait, not decremented, so the countdown
            // follows the server clock.
            yield return new WaitForSeconds(1f);
            diff = m_ThisDay - CSingleton<ServerSource>.Instance.GetCurrentTime();

            if (type > 1)
                diff = m_ThisWeek - CSingleton<ServerSource>.Instance.GetCurrentTime();
        }

        // After the deadline, the server time is fetched again if the open time has passed. The
        // label keeps its last text.
        if (CSingleton<ServerSource>.Instance.GetCurrentTime() >= CSingleton<DataManager>.Instance.m_TournamentOpenTime)
            CSingleton<ServerSource>.Instance.GetTime(null, IdleGameManager.Instance.cpopup);
    }

    /// <summary>
    /// Handles a claim from a row. Mileage rows pay fixed rewards and spend mileage. All other
    /// types pay the reward in the matching quest's R_TYPE and R_CNT, save the catalysts, complete
    /// the mission and refresh the list.
    /// </summary>
    private void Callback(ObscuredInt no, ObscuredString type)
    {
        if (CSingleton<StringManager>.Instance.Compare(type, "M"))
        {
            // Mileage row 1 closes the window and goes to the shop.
            if (no == 1)
            {
                gameObject.SetActive(false);
                Menu.Instance.Btn_Nodia_GoShop();
            }
            else
            {
                ObscuredInt dia = 0;
                ObscuredInt honor = 0;
                ObscuredInt powder = 0;

                // Reward table by row: 2 gives 1500/250/3000, 3 gives 700/100/2000, and any other
                // row gives 200/30/1000 (dia/honor/powder). Event 2 doubles them, so row 3 during
                // the event gives 1400/200/4000.
                if (no == 2)
                {
                    dia = 1500;
                    honor = 250;
                    powder = 3000;
                }
                else if (no == 3)
                {
                    dia = 700;
                    honor = 100;
                    powder = 2000;
                }
                else
                {
                    dia = 200;
                    honor = 30;
                    powder = 1000;
                }

                if (CSingleton<DataManager>.Instance.GetCurrentEvent(2))
                {
                    dia = dia * 2;
                    honor = honor * 2;
                    powder = powder * 2;
                }

                // Mileage cost by row: 2 costs 3000, 3 costs 1500, 4 costs 500, and any other row
                // costs 0.
                ObscuredInt mile = 0;

                if (no == 2)
                    mile = 3000;
                else if (no == 3)
                    mile = 1500;
                else if (no == 4)
                    mile = 500;

                // Mileage is taken and the list redrawn before the rewards are added.
                CSingleton<DataManager>.Instance.Mileage -= mile;
                m_MileageListView.Reset();

                CSingleton<PlayerData>.Instance.SetDia(dia);
                CSingleton<PlayerData>.Instance.Honor += honor;
                CSingleton<PlayerData>.Instance.MagicPowder += powder;
            }
        }
        else
        {
            // Every quest with matching NO pays out, because the loop does not stop at the first
            // match. An unknown R_TYPE pays nothing, but the mission is still completed below.
            List<Quest> list = GameDataManager.GetUserQuestByType(type);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].NO == no)
                {
                    Quest quest = list[i];

                    switch (quest.R_TYPE)
                    {
                        case "D":
                            CSingleton<PlayerData>.Instance.SetDia(quest.R_CNT);
                            break;
                        case "P":
                            CSingleton<PlayerData>.Instance.MagicPowder += quest.R_CNT;
                            break;
                        case "H":
                            CSingleton<PlayerData>.Instance.Honor += quest.R_CNT;
                            IdleGameManager.Instance.Print_Honor();
                            break;
                        // Catalyst tiers LC, MC and HC go to m_Catal slots 0, 1 and 2.
                        case "LC":
                            CSingleton<PlayerData>.Instance.m_Catal[0] += quest.R_CNT;
                            break;
                        case "MC":
                            CSingleton<PlayerData>.Instance.m_Catal[1] += quest.R_CNT;
                            break;
                        case "HC":
                            CSingleton<PlayerData>.Instance.m_Catal[2] += quest.R_CNT;
                            break;
                        case "X":
                            CSingleton<PlayerData>.Instance.SetKey(quest.R_CNT);
                            break;
                        case "A":
                            IdleGameManager.Instance.OpenNormalAttend();
                            break;
                        // Sets the roulette flag. With more than one free spin used it shows an
                        // unavailable popup. Past stage 40 it opens the roulette, and otherwise it
                        // shows the locked popup.
                        case "R":
                            CSingleton<DataManager>.Instance.m_RouletteActive = true;
                            if (CSingleton<PlayerData>.Instance.RouletteFree > 1)
                            {
                                IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
                                IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM,
                                    CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                                    CSingleton<StringManager>.Instance.GetString("str_today_unavailable"),
                                    null,
                                    null,
                                    () => { IdleGameManager.Instance.cpopup.Hide(); },
                                    () => { IdleGameManager.Instance.cpopup.Hide(); });
                            }
                            else if (CSingleton<PlayerData>.Instance.BestStage > 40)
                                IdleGameManager.Instance.OpenRoulette();
                            else
                            {
                                IdleGameManager.Instance.cpopup.SetWidget(570, 380);
                                IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
                                IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM,
                                    CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                                    CSingleton<StringManager>.Instance.GetString("str_mission_lock"),
                                    null,
                                    null,
                                    () => { IdleGameManager.Instance.cpopup.Hide(); },
                                    () => { IdleGameManager.Instance.cpopup.Hide(); });
                            }
                            break;
                        // R_CNT is multiplied by 60 for the power boost, so R_CNT 5 passes 300.
                        case "I,13":
                            Item.Instance.Itemx2_power(quest.R_CNT * 60);
                            break;
                    }
                }
            }

            // Every catalyst count is written to keys Catalyst_1, Catalyst_2 and so on, whatever
            // reward was paid.
            for (ObscuredInt i = 0; i < CSingleton<PlayerData>.Instance.m_Catal.Length; i++)
            {
                ObscuredString key = CSingleton<StringManager>.Instance.Concat("Catalyst_", (i + 1).ToString());
                ObscuredPrefs.SetInt(key, CSingleton<PlayerData>.Instance.m_Catal[i]);
            }

            Action act = () =>
            {
                // The mission is completed before its list is reset, so the redraw shows the new
                // state.
                GameDataManager.CompleteMission(no, type);
                if (CSingleton<StringManager>.Instance.Compare(type, "D"))
                    m_DailyListView.Reset();
                else if (CSingleton<StringManager>.Instance.Compare(type, "W"))
                    m_WeeklyListView.Reset();
                else if (CSingleton<StringManager>.Instance.Compare(type, "I"))
                    m_InfiniteListView.Reset();
                else if (CSingleton<StringManager>.Instance.Compare(type, "S") && CSingleton<DataManager>.Instance.CompleteSpecialMission == 0)
                {
                    m_SpecialListView.Refresh();

                    // Same all-special-quests check as OnEnable. When it passes, a popup announces
                    // the clear.
                    ObscuredInt count = 0;
                    List<Quest> specialQuests = GameDataManager.GetUserQuestByType("S");
                    for (ObscuredInt i = 0; i < specialQuests.Count; i++)
                    {
                        if (specialQuests[i].READY > 0)
                        {
                            if (specialQuests[i].OPEN > 0)
                                count++;
                        }
                    }

                    if (specialQuests.Count == count)
                    {
                        // Runs on either popup button. It marks the special set complete and,
                        // while the window is set up, swaps slot 3 to the mileage list and shows
                        // it instead of the special list.
                        Action onClearConfirmed = () =>
                        {
                            IdleGameManager.Instance.cpopup.Hide();

                            CSingleton<DataManager>.Instance.CompleteSpecialMission = 1;
                            if (m_ListView[3] != null)
                            {
                                m_ListView[3] = null;
                                m_ListView[3] = m_MileageListView.m_scItemList;
                                m_MileageListView.m_scItemList.SetActive(true);
                                m_SpecialListView.m_scItemList.SetActive(false);
                            }
                        };
                        IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
                        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM,
                            CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                            CSingleton<StringManager>.Instance.GetString("popup_msg_mission_special_clear"),
                            null,
                            null,
                            onClearConfirmed,
                            onClearConfirmed);
                    }
                }
                else if (CSingleton<StringManager>.Instance.Compare(type, "M"))
                    m_MileageListView.Reset();
            };
            act();
        }
    }

    /// <summary>
    /// idx is the 1-based mileage row, so row 1 reads element 0. The HONOR, DIA and POWDER values
    /// are doubled during event 2 and shown with thousands separators.
    /// </summary>
    private void DetailCallback(ObscuredInt idx)
    {
        List<Mileage> list = GameDataManager.GetMileageList();
        ObscuredInt honor = list[idx - 1].HONOR;
        ObscuredInt dia = list[idx - 1].DIA;
        ObscuredInt powder = list[idx - 1].POWDER;

        if (CSingleton<DataManager>.Instance.GetCurrentEvent(2))
        {
            honor = honor * 2;
            dia = dia * 2;
            powder = powder * 2;
        }

        m_DiaCntLabel.text = CSingleton<StringManager>.Instance.AddComma(dia);
        m_HonorCntLabel.text = CSingleton<StringManager>.Instance.AddComma(honor);
        m_PowderCntLabel.text = CSingleton<StringManager>.Instance.AddComma(powder);

        m_DetailPopup.SetActive(true);
    }

    /// <summary>
    /// Closes only the mileage detail popup; the window stays open.
    /// </summary>
    public void OnClickClose()
    {
        SoundGM.Instance.CallSound_1();
        m_DetailPopup.SetActive(false);
    }
}
