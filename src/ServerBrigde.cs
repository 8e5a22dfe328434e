/*
 * Applies daily login bookkeeping, monthly-pass rewards and limited-time offer timers after the
 * server time is read. Start caches the server DateTime, then, inside the completion callback of
 * mission 13 "D", runs RewardMethod and restores any pending offer timers or countdown labels.
 * RewardMethod compares today with the "month,day,accrue" string in PlayerData.SavedDate and, on a
 * new day, chains mission updates, GetTodayReward and the daily resets. MonthPack1/MonthPack2
 * grant pass rewards or open the repurchase offer, whose start stamp feeds
 * Rebuy1Check/Rebuy2Check. TimeRemain[0] is shared by the GetStage60/ReBuy2 offer and
 * TimeRemain[1] by the GetStage200/ReBuy1 offer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class ServerBrigde : MonoBehaviour         // 여기서 챙겨줄 것들을 전부 처리 해주는 중요한 역할 어드민이 내려주는 값들의 최종 적용
{
    #region // 서버값을 받아와 서버->클라 너무 길어서 중간에 잘라줌
    /// <summary>
    /// Set in Awake with no duplicate check, so Instance is null until this component has awoken
    /// and points to whichever copy awoke last.
    /// </summary>
    private static ServerBrigde instance = null;
    public static ServerBrigde Instance
    {
        get
        {
            return instance;
        }
    }
    [SerializeField]
    UILabel Label_Month1, Label_Month2;
    [SerializeField]
    public GameObject BtnLock1, BtnLock2;
    /// <summary>
    /// Index 0 shows the GetStage60/ReBuy2 countdown and index 1 the GetStage200/ReBuy1 countdown;
    /// both Over methods and both timers follow this pairing.
    /// </summary>
    [SerializeField]
    private UILabel[] TimeRemain;
    /// <summary>
    /// Rebuy checks show day3 minus the day-of-month of the elapsed time, and drop the offer once
    /// the elapsed seconds exceed day3Toint.
    /// </summary>
    ObscuredInt day3 = (ObscuredInt)3;
    ObscuredInt day3Toint = (ObscuredInt)172800;

    /// <summary>
    /// Filled once in Start and reused by RewardMethod and by SH_GetTime when an offer is stamped,
    /// so later calls see the time from when Start ran.
    /// </summary>
    private DateTime m_DateTime = new DateTime();
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        m_DateTime = ServerSource.Instance.GetDateTime();               // 실제 DateTime값을 가져옴

        // Everything below runs only when this mission update completes its callback, so
        // RewardMethod and the timer restore wait for that data.
        GameDataManager.UpdateMission(13, "D", delegate               // 할당량채우기 일일임무 init(데이터 수신함수 동기화를 위해 함수로 만들어줌)
        {
            RewardMethod();

            if (PlayerData.Instance.GetStage60 != 0)                     // 로그인시
            {
                TimeRemain[0].gameObject.SetActive(true);
                StartCoroutine(C_60Timer());
            }
            if (PlayerData.Instance.GetStage200 != 0)                  // 로그인시  
            {
                TimeRemain[1].gameObject.SetActive(true);
                StartCoroutine(C_200Timer());
            }
            // ReBuy1 shares TimeRemain[1] with the stage 200 offer; Rebuy1Check may end the offer
            // immediately, which hides the label again.
            if (PlayerData.Instance.ReBuy1 != 0)                   // 로그인 할시 확인       월정가_1
            {
                TimeRemain[1].gameObject.SetActive(true);
                Rebuy1Check();
            }
            if (PlayerData.Instance.ReBuy2 != 0)                   // 로그인 할시 확인    월정가_2
            {
                TimeRemain[0].gameObject.SetActive(true);
                Rebuy2Check();
            }
            // A slot is hidden only when neither of its two offers is pending, so a label shown
            // above is not turned off by the other offer's zero value.
            if(PlayerData.Instance.GetStage60 == 0 && PlayerData.Instance.ReBuy2 == 0)
            {
                TimeRemain[0].gameObject.SetActive(false);
            }
            if(PlayerData.Instance.GetStage200 == 0 && PlayerData.Instance.ReBuy1 == 0)
            {
                TimeRemain[1].gameObject.SetActive(false);
            }
        });
    }
    #endregion
    private void RewardMethod()       // 일일임무 강제줌
    {
        // The month and day come from the cached server DateTime, not from the device clock.
        ObscuredInt month = m_DateTime.Month;                         // 어드민에서 체크할 서버시간 데이터를 가져옴 
        ObscuredInt day = m_DateTime.Day;

        DataManager.Instance.m_ThisMonthClient = month;
        DataManager.Instance.m_ThisDayClient = day;

        // An empty save gets "0,0,0", which never matches a real day and month, so the first login
        // counts as a new day.
        if (PlayerData.Instance.SavedDate == (ObscuredString)string.Empty)              // 마지막 정보를 저장하고 있는 데이터를 초기화
        {
            PlayerData.Instance.SavedDate = (ObscuredString)"0,0,0";
        }

        string[] _splitedCheckData = PlayerData.Instance.SavedDate.ToString().Split(',');         // 서버 받아온 마지막 저장 데이터들
        ObscuredInt _savedM = int.Parse(_splitedCheckData[0]);
        ObscuredInt _savedD = int.Parse(_splitedCheckData[1]);                                    // _splitedCheckData[0] 달, 1 날짜 2 누적 값

        // Older two-field saves such as "3,15" have no accrued value, so Saccrue restarts at 0;
        // three-field saves such as "3,15,47" restore 47.
        if (_splitedCheckData.Length == 2)
        {
            PlayerData.Instance.Saccrue = 0;
        }
        else
        {
            PlayerData.Instance.Saccrue = int.Parse(_splitedCheckData[2]);
        }

        // LoginFlag is cleared immediately, so the daily checks below run at most once until
        // something sets the flag again.
        if (PlayerData.Instance.LoginFlag)                                                      // 로그인을 하였을때만 체크
        {
            PlayerData.Instance.LoginFlag = false;                                              // 중복체크를 막기위해 첫 로그인시에만 체크해줌(한번만)

            IdleGameManager.Instance.LoginRewardCheck();

            string _specialData = DataManager.Instance.m_SpecialRewardValue;                    // 어드민 특별보상 (한달 한번만 수령)

            // An empty admin value means no special reward is set, so Get is 1. Otherwise the
            // value is read as "month_day"; Get becomes 0 only when it equals today's month and
            // day.
            if (StringManager.Instance.Compare(_specialData, string.Empty))                    // 특별보상 체크 어드민에서 설정X
            {
                PlayerData.Instance.Get = 1;
            }
            else
            {
                string[] _data = _specialData.Split('_');
                ObscuredInt m = StringManager.Instance.StringToInteger(_data[0]);                                //월
                ObscuredInt d = StringManager.Instance.StringToInteger(_data[1]);                                //일
                if (month == m && day == d)                                                                      //수령 했었는지
                {
                    PlayerData.Instance.Get = 0;
                }
                else
                {
                    PlayerData.Instance.Get = 1;
                }
            }

            ObscuredBool _toDayFlag = false;
            // Day is compared first; the month check catches the same day number in a new month,
            // e.g. saved 3,15 and today 4,15.
            if (day != _savedD)                                      // 다음 에일 체크
            {
                CLogManager.Log("ServerBridge 다음날");

                _toDayFlag = true;
            }
            else if (month != _savedM)                                // 같은 에일인데 다음달 체크
            {
                CLogManager.Log("ServerBridge 같은날인데 다음달");

                _toDayFlag = true;
            }

            if (_toDayFlag)
            {
                // The work is nested so each step starts only after the previous callback: weekly
                // mission 11, then mission 6 "I", then GetTodayReward, then the daily resets.
                GameDataManager.UpdateMission(11, "W", delegate
                {
                    GameDataManager.UpdateMission(6, "I", delegate
                    {
                        // GetTodayReward returns early when SwordCount() is 0 without calling
                        // back, so the daily resets below and the SavedDate update are skipped in
                        // that case.
                        GetTodayReward(month, day, delegate
                        {
                            GameDataManager.CreateMission("D");

                            PlayerData.Instance.JackpotMon = 0;                                  // 잭팟 돌림판도 데일리체크

                            DataManager.Instance.BangchiEnded = 0;
                            PlayerData.Instance.RouletteFree = 0;

                            // The weekly set is recreated only once the current time reaches
                            // WeekMissionTime, not every new day.
                            if (ServerSource.Instance.GetCurrentTime() >= PlayerData.Instance.WeekMissionTime)         // 주간임무 날짜지나면 갱신
                            {
                                GameDataManager.CreateMission("W");
                            }

                            // This tests DataManager.m_ThisDay, not the m_ThisDayClient written
                            // above. On day 1 every flag is zeroed and saved under "package4_1",
                            // "package4_2", … and "package2_1", … respectively.
                            if (DataManager.Instance.m_ThisDay == 1)
                            {
                                for (ObscuredInt i = 0; i < DataManager.Instance.m_OncePackageTournamentFlag.Count; i++)
                                {
                                    DataManager.Instance.m_OncePackageTournamentFlag[i] = 0;
                                    ObscuredString _key = StringManager.Instance.Concat("package4_", (i + 1).ToString());        // 패키지4는 매월 1일 초기화
                                    ObscuredPrefs.SetInt(_key, DataManager.Instance.m_OncePackageTournamentFlag[i]);
                                }

                                for (ObscuredInt i = 0; i < DataManager.Instance.m_OncePackagePurchaseFlag3.Count; i++)
                                {
                                    DataManager.Instance.m_OncePackagePurchaseFlag3[i] = 0;
                                    ObscuredString _key = StringManager.Instance.Concat("package2_", (i + 1).ToString());
                                    ObscuredPrefs.SetInt(_key, DataManager.Instance.m_OncePackagePurchaseFlag3[i]);
                                }
                            }
                            DataManager.Instance.RemainADRebirth = 5;                                                     // 매일 환생 광고보기 5회씩.
                        });
                    });
                });
            }
        }

        // The monster and its health bar stay hidden while the special attendance window is open;
        // the Show callback turns the health bar back on.
        Enemy.Instance.HealthBarOn(false);
        Enemy.Instance.m_MonsterParent.SetActive(false);
        SpecialAttendManager.Instance.Show(delegate
        {
            Enemy.Instance.HealthBarOn(true);
            if (PlayerData.Instance.NewTuto == 0 && PlayerData.Instance.Tuto == 0)                      // 첫등장시 말풍선 도움말 강제  NewTuto 신규 튜토리얼
            {
                StartCoroutine(TipGm.Instance.C_firstAppear());
            }
        });
        // When attendance is past its range or a tournament is running or pending, the window is
        // hidden at once and the health bar restored without waiting for the Show callback.
        if (PlayerData.Instance.AttendValue > 7 || PlayerData.Instance.AcquireValue >= 7
            || DataManager.Instance.m_PlayingTournament || DataManager.Instance.m_RemainTournamentTime > 0)            // 일퀘,토너먼트중시 스페샬어텐드 비활성화
        {
            Enemy.Instance.HealthBarOn(true);
            IdleGameManager.Instance.HideSpecialAttendBtn();                           // 아이콘 비활성화
            SpecialAttendManager.Instance.Hide();
        }
    }

    public ObscuredInt GetCurrentBangchiVar()
    {
        return DataManager.Instance.BangchiEnded;
    }

    /// <summary>
    /// Chooses which attendance window opens, then stores today as the last processed date before
    /// calling back.
    /// </summary>
    private void GetTodayReward(ObscuredInt month, ObscuredInt day, Action callback = null)  // 오늘의 보상출력
    {
        if (TipGm.Instance.SwordCount() == 0)
        {
            return;
        }

        // A zero AttendDate means no attendance has been stored yet, so the gap is forced to 0 and
        // does not trigger the long-absence branch.
        ObscuredInt _days = (ObscuredInt)(ServerSource.Instance.GetDateToInt() - PlayerData.Instance.AttendDate);

        if (PlayerData.Instance.AttendDate == 0)
        {
            _days = 0;
        }

        // Rounding Saccrue down to a multiple of 20 keeps completed blocks and drops the rest,
        // e.g. 47 becomes 40; BokgiCnt is reset to 0.
        if (_days >= 518400)
        {
            PlayerData.Instance.BokgiCnt = 0;                      // 누적치를 유지하기위해 밑에서 20으로 나눔
            PlayerData.Instance.Saccrue /= 20;
            PlayerData.Instance.Saccrue *= 20;

            IdleGameManager.Instance.OpenReturnAttend();
        }
        else if (PlayerData.Instance.BokgiCnt == -1)
        {
            IdleGameManager.Instance.OpenNormalAttend();
        }
        else
        {
            IdleGameManager.Instance.OpenReturnAttend();
        }

        // Written as "month,day,accrue", the format RewardMethod parses, e.g. "4,15,40".
        PlayerData.Instance.SavedDate = (ObscuredString)(month.ToString() + "," + day.ToString() + "," + PlayerData.Instance.Saccrue.ToString());        // 마지막 저장하였던 날짜와 일 누적 저장
        if (callback != null)
        {
            callback();
        }
    }


    public void Thirtiethday1(ObscuredInt purchased, ObscuredInt remain_day)                // 육성 캐릭터옆에 한달 풀 2번 표시
    {
        // purchased below 1 or remain_day of -1 or less clears the label and hides the lock
        // button; otherwise the localized "days left" text gets remain_day.
        if (purchased < 1 || remain_day <= -1)
        {
            Label_Month1.text = string.Empty;
            BtnLock1.SetActive(false);
            return;
        }

        Label_Month1.text = string.Format(StringManager.Instance.GetString("str_day_left"), remain_day);
        BtnLock1.SetActive(true);
    }

    public void Thirtiethday2(ObscuredInt purchased, ObscuredInt remain_day)                // 환생캐릭터옆에 한달의 풀 3번툴팁표시
    {
        if (purchased < 1 || remain_day <= -1)
        {
            Label_Month2.text = string.Empty;
            BtnLock2.SetActive(false);
            return;
        }

        Label_Month2.text = string.Format(StringManager.Instance.GetString("str_day_left"), remain_day);
        BtnLock2.SetActive(true);
    }

    /// <summary>
    /// Refreshes the label through Thirtiethday1 first. With no purchase the callback runs
    /// immediately; when expired, the offer window opens and the callback is not invoked.
    /// </summary>
    public void MonthPack1(ObscuredInt purchased, ObscuredInt remain_day, Action callback = null)   // 월정가1  만원권
    {
        Thirtiethday1(purchased, remain_day);

        ObscuredInt honor = 120;
        if (purchased < 1)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        if (remain_day < 0)
        {
            Notice2.Instance.Window_2_Open();                 // 오퍼상품  362
            // Stores whole seconds since 1970-01-01 of the cached server time; Rebuy1Check later
            // subtracts this from GetIntTime.
            PlayerData.Instance.ReBuy1 = SH_GetTime(m_DateTime);   // 오퍼상품 3일 기한
        }
        else
        {
            ObscuredString _str = StringManager.Instance.GetString("str_day_left");
            // Newlines are removed from the localized text so it fits the one-line popup subtitle.
            _str = _str.ToString().Replace("\n", " ");

            // With remain_day 29 the honor reward becomes 520 instead of 120.
            if (remain_day == 29)
            {
                honor = 520;
            }

            IdleGameManager.Instance.SendPost_Month_Honor(honor);
            // The callback is handed to the popup instead of being called here.
            Notice.Instance.OpenRewardAcquirePopup(StringManager.Instance.GetString("str_daily_honor"), string.Format(_str, remain_day), "H", honor, callback);
        }
    }

    /// <summary>
    /// Same flow as MonthPack1, granting diamonds, setting ReBuy2 and opening the other offer
    /// window.
    /// </summary>
    public void MonthPack2(ObscuredInt purchased, ObscuredInt remain_day, Action callback = null)   // 월정가2  3,099원
    {
        Thirtiethday2(purchased, remain_day);

        ObscuredInt dia = 600;
        if (purchased < 1)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        if (remain_day < 0)
        {
            Notice2.Instance.Window_1_Open();                 // 오퍼상품   363
            PlayerData.Instance.ReBuy2 = SH_GetTime(m_DateTime);    // 오퍼상품 3일 기한
        }
        else
        {
            ObscuredString _str = StringManager.Instance.GetString("str_day_left");
            _str = _str.ToString().Replace("\n", " ");

            if (remain_day == 29) // 마지막 풀2는 2600 지급하기에 2600 아쉬운대로 처리
            {
                // With remain_day 29 the diamond reward is 2600 instead of 600.
                dia = 2600;
            }

            IdleGameManager.Instance.SendPost_Month_Dia(dia);
            Notice.Instance.OpenRewardAcquirePopup(StringManager.Instance.GetString("str_daily_dia"), string.Format(_str, remain_day), "D", dia, callback);
        }
    }

    public void GetStage60_DailyPack()
    {
        // The deadline is stored as a GetIntTime value 86400 ahead, and C_60Timer counts down to
        // it.
        PlayerData.Instance.GetStage60 = ServerSource.Instance.GetIntTime() + 86400;
        TimeRemain[0].gameObject.SetActive(true);
        StartCoroutine(C_60Timer());
    }

    public void GetStage200_DailyPack()
    {
        PlayerData.Instance.GetStage200 = ServerSource.Instance.GetIntTime() + 86400;
        TimeRemain[1].gameObject.SetActive(true);
        StartCoroutine(C_200Timer());
    }

    /// <summary>
    /// Each second it recomputes deadline minus current time; at zero or below it ends the stage 60
    /// offer through EvnetMonthPack2Over and stops.
    /// </summary>
    IEnumerator C_60Timer()
    {
        ObscuredInt temp = 0;
        ObscuredInt[] value = { 0, 0 };

        while (true)
        {
            temp = PlayerData.Instance.GetStage60 - ServerSource.Instance.GetIntTime();
            if (temp <= 0)
            {
                EvnetMonthPack2Over();
                break;
            }
            value = IdleGameManager.Instance.m_Timer.itemtimer((float)temp);
            // The three itemtimer values are written as two-digit fields inside NGUI colour
            // markup, in the order index 2, 0, 1.
            TimeRemain[0].text = StringManager.Instance.GetString("str_daily_dia_add") + "[FF3200FF](" + value[2].ToString("00") + ":" + value[0].ToString("00") + ":" + value[1].ToString("00") + ")[-]";
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Same loop as C_60Timer for the stage 200 deadline, ending through EvnetMonthPack1Over and
    /// writing TimeRemain[1].
    /// </summary>
    IEnumerator C_200Timer()
    {
        ObscuredInt temp = 0;
        ObscuredInt[] value = { 0, 0 };

        while (true)
        {
            temp = PlayerData.Instance.GetStage200 - ServerSource.Instance.GetIntTime();
            if (temp <= 0)
            {
                EvnetMonthPack1Over();
                break;
            }
            value = IdleGameManager.Instance.m_Timer.itemtimer((float)temp);
            TimeRemain[1].text = StringManager.Instance.GetString("str_daily_honor_add") + "[FF3200FF](" + value[2].ToString("00") + ":" + value[0].ToString("00") + ":" + value[1].ToString("00") + ")[-]";
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Zeroing both values stops restoring on the next Start, because Start only resumes offers
    /// with non-zero values.
    /// </summary>
    public void EvnetMonthPack1Over()                         // 오퍼상품 끝났을시 초기화
    {
        TimeRemain[1].gameObject.SetActive(false);

        PlayerData.Instance.GetStage200 = 0;
        PlayerData.Instance.ReBuy1 = 0;
    }

    public void EvnetMonthPack2Over()                         // 오퍼상품 끝났을시 초기화
    {
        TimeRemain[0].gameObject.SetActive(false);

        PlayerData.Instance.GetStage60 = 0;
        PlayerData.Instance.ReBuy2 = 0;
    }

    /// <summary>
    /// The elapsed seconds since ReBuy1 are added to 1970-01-01 to get a day number, e.g. 90000
    /// seconds gives January 2, so the label shows 3 - 2 = 1 일 남음.
    /// </summary>
    void Rebuy1Check()
    {
        DateTime _dtDateTime = new DateTime(1970, 1, 1);

        ObscuredInt _current = ServerSource.Instance.GetIntTime();
        ObscuredInt _buy1Purchase = PlayerData.Instance.ReBuy1;
        ObscuredInt _diffTime = _current - _buy1Purchase;

        _dtDateTime = _dtDateTime.AddSeconds(_diffTime);   // 총값 172800보다 크다면 상품 사라짐

        // At exactly 172800 the date is January 3, so the label shows 0; any larger gap ends the
        // offer.
        if (_diffTime > day3Toint)
        {
            EvnetMonthPack1Over();
        }
        else
        {
            ObscuredInt _remainDay = day3;
            _remainDay = _remainDay - _dtDateTime.Day;  // 현재 일자계산

            TimeRemain[1].text = _remainDay.ToString() + "일 남음";
        }
    }

    /// <summary>
    /// Same calculation as Rebuy1Check using ReBuy2 and writing TimeRemain[0].
    /// </summary>
    void Rebuy2Check()
    {
        DateTime _dtDateTime = new DateTime(1970, 1, 1);

        ObscuredInt _current = ServerSource.Instance.GetIntTime();
        ObscuredInt _buy2Purchase = PlayerData.Instance.ReBuy2;
        ObscuredInt _diffTime = _current - _buy2Purchase;

        _dtDateTime = _dtDateTime.AddSeconds(_diffTime);   // 총값 172800보다 크다면 상품 사라짐

        if (_diffTime > day3Toint)
        {
            EvnetMonthPack2Over();
        }
        else
        {
            ObscuredInt _remainDay = day3;
            _remainDay = _remainDay - _dtDateTime.Day;  // 현재 일자계산

            TimeRemain[0].text = _remainDay.ToString() + "일 남음";
        }
    }

    /// <summary>
    /// Returns whole seconds from 1970-01-01 to the given DateTime, truncated to int; the result is
    /// the start stamp saved by both pass methods.
    /// </summary>
    public ObscuredInt SH_GetTime(DateTime time)                          // 오퍼상품 시간
    {
        DateTime _dtDateTime = new DateTime(1970, 1, 1);

        return Convert.ToInt32((time - _dtDateTime).TotalMilliseconds / 1000);
    }
}
