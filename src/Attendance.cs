/*
 * Runs a daily attendance screen with two reward tracks: a five-step track counted by
 * PlayerData.BokgiCnt and a repeating 20-day track counted by PlayerData.AttendLV. Both tracks
 * share PlayerData.AttendDate, so one claim per server date is allowed across the two. A claim
 * goes through GetItem or GetBokgiItem, which grant a reward through a Get method; that method
 * calls OpenOK, which shows the reward popup and then calls the matching Open method to redraw the
 * slot markers. Btn_Attend sends the player to the five-step track until BokgiCnt is -1, then to
 * the 20-day track. A coroutine separately counts down to the tournament open time on six digit
 * labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Attendance : MonoBehaviour
{
    /// <summary>
    /// Markers for the five-step track, indexed by BokgiCnt: a yellow entry marks the slot that can
    /// be claimed next and a RedV entry marks a claimed slot.
    /// </summary>
    [SerializeField]
    private GameObject[] BokgiYellow;
    [SerializeField]
    private GameObject[] BokgiRedV;
    [SerializeField]
    private GameObject Bokgi_Lock;
    [SerializeField]
    private UILabel Label_Title;
    [SerializeField]
    private UILabel m_Label_lv;
    /// <summary>
    /// Markers for the 20-day track, indexed by AttendLV % 20, with the same yellow and RedV
    /// meaning.
    /// </summary>
    [SerializeField]
    private GameObject[] Yellow;
    [SerializeField]
    private GameObject[] RedV;
    [SerializeField]
    private UILabel Label_day;
    /// <summary>
    /// Reward icons; OpenOK activates only the entry whose index equals its _img argument (0 dia, 1
    /// honor, 2 powder, 6 catalyst, 7 buff, as passed by the Get methods).
    /// </summary>
    [SerializeField]
    private GameObject[] IMGIndex;
    [SerializeField]
    private UILabel Label_Color;
    [SerializeField]
    private GameObject Btn_Lock;
    [SerializeField]
    private UILabel m_Hour1;
    [SerializeField]
    private UILabel m_Hour2;
    [SerializeField]
    private UILabel m_Minute1;
    [SerializeField]
    private UILabel m_Minute2;
    [SerializeField]
    private UILabel m_Second1;
    [SerializeField]
    private UILabel m_Second2;
    /// <summary>
    /// Four reward tiers filled by SetLabel from Start; GetItem reads them, so a claim made before
    /// Start has run would pay zero.
    /// </summary>
    private ObscuredInt[] m_BasicDia = new ObscuredInt[4];
    private ObscuredInt[] m_BasicHonor = new ObscuredInt[4];
    /// <summary>
    /// Time parts from itemtimer; Timer reads index 2 as hours, 0 as minutes and 1 as seconds.
    /// </summary>
    private ObscuredInt[] m_TimeSplit;
    public UILabel m_TopText;
    public UILabel[] m_DiaValue;
    public UILabel[] m_HonorValue;
    private Color Color_dia = new Color(0.2f, 0.9f, 0.5f);
    private Color Color_Powder = new Color(0.47f, 0.95f, 0.95f);
    private Color Color_honor = new Color(0.95f, 0.86f, 0.27f);
    /// <summary>
    /// Per-cycle bonus added to every tier, computed once in Start from AttendLV.
    /// </summary>
    private ObscuredInt m_PlusDia;
    private ObscuredInt m_PlusHonor;
    private Coroutine m_Timer;
    private void OnEnable()
    {
        // The handle is kept so OnDisable can stop this exact coroutine.
        m_Timer = StartCoroutine(Timer());
    }
    private void OnDisable()
    {
        StopCoroutine(m_Timer);
    }
    IEnumerator Timer()
    {
        // Seconds left until the tournament opens, re-read only when the countdown is restarted.
        ObscuredFloat dt = CSingleton<DataManager>.Instance.GetTournamentOpenTime();
        while (dt >= 0)
        {
            m_TimeSplit = IdleGameManager.Instance.m_Timer.itemtimer(dt);
            // Each part is shown as two digits, tens then ones, e.g. 7 hours shows "0" and "7".
            m_Hour1.text = ((int)m_TimeSplit[2] / 10).ToString();
            m_Hour2.text = ((int)m_TimeSplit[2] % 10).ToString();
            m_Minute1.text = ((int)m_TimeSplit[0] / 10).ToString();
            m_Minute2.text = ((int)m_TimeSplit[0] % 10).ToString();
            m_Second1.text = ((int)m_TimeSplit[1] / 10).ToString();
            m_Second2.text = ((int)m_TimeSplit[1] % 10).ToString();
            // Unscaled time keeps the countdown running at real speed when Time.timeScale is
            // changed.
            dt -= Time.unscaledDeltaTime;
            yield return null;
        }
        // Once dt drops below zero the server time is refreshed, and the callback starts a fresh
        // Timer that reads the new open time.
        CSingleton<ServerSource>.Instance.GetTime(new Action(() =>
        {
            dt = CSingleton<DataManager>.Instance.GetTournamentOpenTime();
            StopCoroutine(m_Timer);
            m_Timer = StartCoroutine(Timer());
        }), IdleGameManager.Instance.cpopup);

    }

    private void Start()
    {
        SetTopText();

        // Integer division counts finished 20-day cycles, e.g. AttendLV 45 gives 2, so dia gets
        // +60, honor +12 and the label reads "LV.3".
        ObscuredInt plus = CSingleton<PlayerData>.Instance.AttendLV / 20;
        m_PlusDia = plus * 30;
        m_PlusHonor = plus * 6;
        plus += 1;

        m_Label_lv.text = "LV." + plus.ToString();
        Label_Title.text = CSingleton<StringManager>.Instance.GetString("str_attendance_name");
        SetLabel();
    }
    private void SetTopText()
    {
        m_TopText.text = CSingleton<StringManager>.Instance.GetString("str_attendance");
    }
    /// <summary>
    /// Each tier covers five days of the 20-day cycle: three dia days and two honor days, so each
    /// dia value fills three labels and each honor value fills two.
    /// </summary>
    private void SetLabel()
    {
        // Base values grow by tier, e.g. with a +60 bonus dia tiers become 90, 120, 160 and 210.
        m_BasicDia[0] = 30 + m_PlusDia;
        m_BasicDia[1] = 60 + m_PlusDia;
        m_BasicDia[2] = 100 + m_PlusDia;
        m_BasicDia[3] = 150 + m_PlusDia;

        m_BasicHonor[0] = 6 + m_PlusHonor;
        m_BasicHonor[1] = 12 + m_PlusHonor;
        m_BasicHonor[2] = 20 + m_PlusHonor;
        m_BasicHonor[3] = 30 + m_PlusHonor;

        m_DiaValue[0].text = m_BasicDia[0].ToString();
        m_DiaValue[1].text = m_BasicDia[0].ToString();
        m_DiaValue[2].text = m_BasicDia[0].ToString();

        m_DiaValue[3].text = m_BasicDia[1].ToString();
        m_DiaValue[4].text = m_BasicDia[1].ToString();
        m_DiaValue[5].text = m_BasicDia[1].ToString();

        m_DiaValue[6].text = m_BasicDia[2].ToString();
        m_DiaValue[7].text = m_BasicDia[2].ToString();
        m_DiaValue[8].text = m_BasicDia[2].ToString();

        m_DiaValue[9].text = m_BasicDia[3].ToString();
        m_DiaValue[10].text = m_BasicDia[3].ToString();
        m_DiaValue[11].text = m_BasicDia[3].ToString();

        m_HonorValue[0].text = m_BasicHonor[0].ToString();
        m_HonorValue[1].text = m_BasicHonor[0].ToString();

        m_HonorValue[2].text = m_BasicHonor[1].ToString();
        m_HonorValue[3].text = m_BasicHonor[1].ToString();

        m_HonorValue[4].text = m_BasicHonor[2].ToString();
        m_HonorValue[5].text = m_BasicHonor[2].ToString();

        m_HonorValue[6].text = m_BasicHonor[3].ToString();
        m_HonorValue[7].text = m_BasicHonor[3].ToString();
    }
    public void OpenBokgi()
    {
        // -1 marks a finished track; it is treated as 0 here and written back.
        ObscuredInt value = CSingleton<PlayerData>.Instance.BokgiCnt;
        if (value == -1)
        {
            CSingleton<PlayerData>.Instance.BokgiCnt = 0;
            value = 0;
        }
        transform.GetChild(2).gameObject.SetActive(true);
        // The date already matches today, so the track is shown locked with the last claimed slot
        // checked.
        if (CSingleton<PlayerData>.Instance.AttendDate == CSingleton<ServerSource>.Instance.GetDateToInt())
        {
            Bokgi_Lock.SetActive(true);
            if (value > 0)
            {
                // BokgiCnt counts claimed slots, so one less is the index of the slot claimed
                // today.
                value--;
                BokgiYellow[value].SetActive(false);
                BokgiRedV[value].SetActive(true);
                // Slots up to and including today's are checked and later ones cleared.
                for (int i = 0; i < BokgiYellow.Length; i++)
                {
                    if (i <= value)
                        BokgiRedV[i].SetActive(true);
                    else
                        BokgiRedV[i].SetActive(false);
                }
            }
        }
        else
        {
            Bokgi_Lock.SetActive(false);

            // Not yet claimed today: earlier slots are checked and slot BokgiCnt is highlighted as
            // claimable.
            for (int i = 0; i < BokgiYellow.Length; i++)
            {
                if (i < value)
                {
                    BokgiRedV[i].SetActive(true);
                }
                else if (i == value)
                {
                    BokgiYellow[i].SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Reads the count before BokgiAttendPlus raises it, so day is the zero-based slot being
    /// claimed.
    /// </summary>
    public void GetBokgiItem()
    {
        ObscuredInt day;
        day = CSingleton<PlayerData>.Instance.BokgiCnt;
        // Writing today's date here also blocks the 20-day track for today, since both compare
        // against AttendDate.
        CSingleton<PlayerData>.Instance.AttendDate = CSingleton<ServerSource>.Instance.GetDateToInt();

        BokgiAttendPlus();

        if (day == 0)
        {
            GetDia(day, 1000, true);
        }
        else if (day == 1)
        {
            GetPowder(day, 5000, true);
        }
        else if (day == 2)
        {
            CatalSuper(day, true);
        }
        else if (day == 3)
        {
            GetHonor(day, 200, true);
        }
        else if (day == 4)
        {
            // Buff calls OpenOK, which redraws through OpenBokgi while BokgiCnt is still 5, so
            // slot 4 is shown claimed before the count is set to -1 and Btn_Attend switches to the
            // 20-day track.
            Buff(day);
            CSingleton<PlayerData>.Instance.BokgiCnt = -1;
        }


        // Checks every slot up to the claimed one and locks the button for the rest of the day.
        for (int i = 0; i < BokgiYellow.Length; i++)
        {
            if (i <= day)
                BokgiRedV[i].SetActive(true);
        }
        Bokgi_Lock.SetActive(true);
    }
    private void BokgiAttendPlus()
    {
        CSingleton<PlayerData>.Instance.BokgiCnt += 1;
    }
    public void Btn_Attend()
    {
        // With no swords the attendance screen stays closed and an alert popup is shown instead.
        if (TipGm.Instance.SwordCount() == 0)
        {
            IdleGameManager.Instance.cpopup.SetBtnLabel(null, null, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
            IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM
                , CSingleton<StringManager>.Instance.GetString("popup_title_alert")
                , CSingleton<StringManager>.Instance.GetString("str_mission_lock")
                , null
                , null
                , () => { IdleGameManager.Instance.cpopup.Hide(); }
                , null);
            return;
        }

        // The five-step track is offered first; only after its last claim sets -1 does the 20-day
        // track open.
        if (CSingleton<PlayerData>.Instance.BokgiCnt == -1)
            OpenAttendance();
        else
            OpenBokgi();
    }
    public void FirstAppear()
    {
        // Opens the 20-day track automatically once, at stage 11, for a player who has never
        // attended.
        if (CSingleton<PlayerData>.Instance.Stage == 11 && CSingleton<PlayerData>.Instance.AttendLV == 0)
            OpenAttendance();
    }
    public void OpenAttendance()
    {
        if (TipGm.Instance.SwordCount() <= 0)
        {
            IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
            IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM
                    , CSingleton<StringManager>.Instance.GetString("popup_title_alert")
                    , CSingleton<StringManager>.Instance.GetString("str_mission_lock")
                    , null
                    , null
                    , () => { IdleGameManager.Instance.cpopup.Hide(); }
                    , () => { IdleGameManager.Instance.cpopup.Hide(); });
            return;
        }


        // AttendLV counts all claims ever made, so % 20 gives the position in the current cycle.
        ObscuredInt day = CSingleton<PlayerData>.Instance.AttendLV;
        transform.GetChild(0).gameObject.SetActive(true);
        if (CSingleton<PlayerData>.Instance.AttendDate == CSingleton<ServerSource>.Instance.GetDateToInt())
        {
            Btn_Lock.SetActive(true);

            // A claim dated today with AttendLV below 1 is inconsistent, so ErrorLogic clears the
            // date and reopens in the unclaimed state.
            if (day < 1)
            {
                ErrorLogic();
                return;
            }
            // Steps back to the slot claimed today, e.g. AttendLV 20 gives slot 19 and AttendLV 21
            // gives slot 0.
            day--;
            day = day % 20;
            Yellow[day].SetActive(false);
            RedV[day].SetActive(true);

            for (int i = 0; i < Yellow.Length; i++)
            {
                if (i < day)
                    RedV[i].SetActive(true);
                Yellow[i].SetActive(false);
            }
        }
        else
        {
            // Not claimed today: the next slot is AttendLV % 20, e.g. 45 highlights slot 5 with
            // slots 0 to 4 checked.
            day = day % 20;
            Btn_Lock.SetActive(false);

            for (int i = 0; i < Yellow.Length; i++)
            {
                if (i < day)
                {
                    RedV[i].SetActive(true);
                }
                else if (i == day)
                {
                    Yellow[i].SetActive(true);
                }
            }
        }
    }

    public void GetItem()
    {
        ObscuredInt day = 0;
        // Captured before the increment, so day is the zero-based claim number being paid out.
        day = CSingleton<PlayerData>.Instance.AttendLV;
        CSingleton<PlayerData>.Instance.AttendDate = CSingleton<ServerSource>.Instance.GetDateToInt();
        CSingleton<PlayerData>.Instance.AttendLV++;

        AttendPlus();

        // Within a cycle the tier is day / 5, and inside each tier even offsets pay dia and odd
        // offsets pay honor, e.g. day 13 is tier 2, offset 3, so m_BasicHonor[2].
        day = day % 20;

        if (day == 0)
        {
            GetDia(day, m_BasicDia[0]);
        }
        else if (day == 1)
        {
            GetHonor(day, m_BasicHonor[0]);
        }
        else if (day == 2)
        {
            GetDia(day, m_BasicDia[0]);
        }
        else if (day == 3)
        {
            GetHonor(day, m_BasicHonor[0]);
        }
        else if (day == 4)
        {
            GetDia(day, m_BasicDia[0]);
        }
        else if (day == 5)
        {
            GetDia(day, m_BasicDia[1]);
        }
        else if (day == 6)
        {
            GetHonor(day, m_BasicHonor[1]);
        }
        else if (day == 7)
        {
            GetDia(day, m_BasicDia[1]);
        }
        else if (day == 8)
        {
            GetHonor(day, m_BasicHonor[1]);
        }
        else if (day == 9)
        {
            GetDia(day, m_BasicDia[1]);
        }
        else if (day == 10)
        {
            GetDia(day, m_BasicDia[2]);
        }
        else if (day == 11)
        {
            GetHonor(day, m_BasicHonor[2]);
        }
        else if (day == 12)
        {
            GetDia(day, m_BasicDia[2]);
        }
        else if (day == 13)
        {
            GetHonor(day, m_BasicHonor[2]);
        }
        else if (day == 14)
        {
            GetDia(day, m_BasicDia[2]);
        }
        else if (day == 15)
        {
            GetDia(day, m_BasicDia[3]);
        }
        else if (day == 16)
        {
            GetHonor(day, m_BasicHonor[3]);
        }
        else if (day == 17)
        {
            GetDia(day, m_BasicDia[3]);
        }
        else if (day == 18)
        {
            GetHonor(day, m_BasicHonor[3]);
        }
        else if (day == 19)
        {
            GetDia(day, m_BasicDia[3]);
        }

    }

    /// <summary>
    /// Keeps a running claim count in the third comma-separated field of SavedDate, copying the
    /// first two fields unchanged.
    /// </summary>
    private void AttendPlus()
    {
        // An empty value starts as three zero fields so the split below has a count field.
        if (CSingleton<PlayerData>.Instance.SavedDate == string.Empty)
        {
            CSingleton<PlayerData>.Instance.SavedDate = "0,0,0";
        }

        string[] saveData = CSingleton<PlayerData>.Instance.SavedDate.ToString().Split(',');
        // With only two fields the count restarts from 0, e.g. "3,7" becomes "3,7,1" while "3,7,4"
        // becomes "3,7,5".
        if (saveData.Length == 2)   // no counting
            CSingleton<PlayerData>.Instance.Saccrue = 0;
        else
            CSingleton<PlayerData>.Instance.Saccrue = int.Parse(saveData[2]);
        CSingleton<PlayerData>.Instance.Saccrue += 1;
        CSingleton<PlayerData>.Instance.SavedDate = saveData[0] + "," + saveData[1] + "," + CSingleton<PlayerData>.Instance.Saccrue;
    }

    private void ErrorLogic()
    {
        // Clearing the date makes OpenAttendance take its unclaimed branch, so this does not loop.
        CSingleton<PlayerData>.Instance.AttendDate = 0;
        OpenAttendance();
    }

    private void OpenOK(ObscuredInt _day, ObscuredInt _img, ObscuredInt _cnt, Color _color, ObscuredBool _bokgi)
    {
        transform.GetChild(1).gameObject.SetActive(true);
        // Converts the zero-based day to a one-based label, e.g. day 13 shows "14".
        _day = _day % 20;
        _day += 1;
        Label_day.text = _day.ToString() + CSingleton<StringManager>.Instance.GetString("str_attendance_day");
        Label_Color.text = _cnt.ToString();
        Label_Color.color = _color;

        for (int i = 0; i < IMGIndex.Length; i++)
        {
            if (i == _img)
            {
                IMGIndex[i].SetActive(true);
            }
            else
            {
                IMGIndex[i].SetActive(false);
            }
        }
        // Redraws whichever track paid this reward, so its markers show today's claim.
        if (_bokgi == false)
        {
            OpenAttendance();
        }
        else
        {
            OpenBokgi();
        }
    }
    private void GetDia(ObscuredInt _day, ObscuredInt value, ObscuredBool bokgi = default)
    {
        // The popup shows value as the amount, so the label matches what was passed to SetDia.
        CSingleton<PlayerData>.Instance.SetDia(value);
        OpenOK(_day, 0, value, Color_dia, bokgi);
    }
    private void GetPowder(ObscuredInt _day, ObscuredInt value, ObscuredBool bokgi = default)
    {
        CSingleton<PlayerData>.Instance.MagicPowder += value;
        OpenOK(_day, 2, value, Color_Powder, bokgi);
    }
    private void GetHonor(ObscuredInt _day, ObscuredInt value, ObscuredBool bokgi = default)
    {
        CSingleton<PlayerData>.Instance.Honor += value;
        OpenOK(_day, 1, value, Color_honor, bokgi);
    }
    private void CatalSuper(ObscuredInt _day, ObscuredBool bokgi = default)
    {
        // The fourth catalyst count is raised and then stored under "Catalyst_4" so the new total
        // is kept in ObscuredPrefs.
        CSingleton<PlayerData>.Instance.m_Catal[3] += 1;
        ObscuredString catalystKey = "Catalyst_4";
        ObscuredPrefs.SetInt(catalystKey, CSingleton<PlayerData>.Instance.m_Catal[3]);
        OpenOK(_day, 6, 1, Color.white, bokgi);
    }
    private void Buff(ObscuredInt _day)
    {
        Item.Instance.Pack2(10800f);
        // Always redraws the five-step track, since only GetBokgiItem calls Buff.
        OpenOK(_day, 7, 3, Color.white, true);
    }

    public void Btn_X()
    {
        // Hides only the 20-day panel; the reward popup and five-step panel are separate children.
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
