/*
 * Runs the special attendance event panel: a statically reachable instance that pauses the game
 * while shown and lists six reward days through SpcialAttendCellManager cells. It also counts down
 * to the tournament opening and grants the reward for the current AttendValue when the acquire
 * button is pressed. Show sets Time.timeScale to 0 and stores an optional callback; Hide restores
 * the scale and runs that callback once. SetBtnState decides from tournament state and PlayerData
 * whether the event button and panel stay visible, and it runs again after each acquisition.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialAttendManager : MonoBehaviour
{
    public CUIListView m_ListView = null;
    public GameObject m_LockObj = null;
    [SerializeField] private UILabel m_Hour1 = null;
    [SerializeField] private UILabel m_Hour2 = null;
    [SerializeField] private UILabel m_Minute1 = null;
    [SerializeField] private UILabel m_Minute2 = null;
    [SerializeField] private UILabel m_Second1 = null;
    [SerializeField] private UILabel m_Second2 = null;

    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] m_TimeSplit = null;
    private System.Action m_Action = null;
    private Coroutine m_Timer = null;

    private List<int> m_List = new List<int>();

    public static SpecialAttendManager Instance
    {
        get { return instance; }
    }

    private static SpecialAttendManager instance = null;

    private void Awake()
    {
        // Calling Hide right after registering deactivates the panel at start-up and resets
        // Time.timeScale. The object stays reachable through Instance while inactive.
        instance = this;
        Hide();
    }

    private void OnEnable()
    {
        // The list is rebuilt on every enable, and the list view uses only its count of six.
        m_List.Clear();

        for (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt i = 0; i < 6; ++i)
        {
            m_List.Add(i);
        }

        // Handlers are added with += here and cleared by assigning null in OnDisable, so repeated
        // enable and disable cycles do not stack duplicate subscriptions.
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.OnGetItemCount += OnGetItemCount;
        m_ListView.Init();

        m_Timer = StartCoroutine(Timer());
    }

    private void OnDisable()
    {
        m_ListView.OnUpdateItem = null;
        m_ListView.OnGetItemCount = null;

        StopCoroutine(m_Timer);
    }

    private System.Collections.IEnumerator Timer()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat secondsToOpen = CSingleton<DataManager>.Instance.GetTournamentOpenTime();

        // The remaining time is re-read from DataManager after every frame rather than decremented
        // locally. yield return null resumes each frame even at the timeScale of 0 that Show sets.
        // Index 2 of itemtimer's result feeds the hour labels, index 0 the minutes and index 1 the
        // seconds.
        while (secondsToOpen >= 0)
        {
            m_TimeSplit = IdleGameManager.Instance.m_Timer.itemtimer(secondsToOpen);

            m_Hour1.text = (m_TimeSplit[2] / 10).ToString();
            m_Hour2.text = (m_TimeSplit[2] % 10).ToString();
            
            m_Minute1.text = (m_TimeSplit[0] / 10).ToString();
            m_Minute2.text = (m_TimeSplit[0] % 10).ToString();
            
            m_Second1.text = (m_TimeSplit[1] / 10).ToString();
            m_Second2.text = (m_TimeSplit[1] % 10).ToString();

            yield return null;

            secondsToOpen = CSingleton<DataManager>.Instance.GetTournamentOpenTime();
        }

        // Once the open time has passed, the server time is fetched and the callback restarts this
        // coroutine, replacing m_Timer.
        CSingleton<ServerSource>.Instance.GetTime(() =>
        {
            secondsToOpen = CSingleton<DataManager>.Instance.GetTournamentOpenTime();
            StopCoroutine(m_Timer);
            m_Timer = StartCoroutine(Timer());
        }, IdleGameManager.Instance.cpopup);
    }

    /// <summary>
    /// The event is hidden while a tournament is playing or has time remaining, and once
    /// AttendValue passes 7 or AcquireValue reaches 7. Otherwise the event button is shown, and the
    /// lock overlay stays on unless Get &gt; 0. Hide also runs and clears any callback given to
    /// Show.
    /// </summary>
    public void SetBtnState()
    {
        if (CSingleton<DataManager>.Instance.m_PlayingTournament || CSingleton<DataManager>.Instance.m_RemainTournamentTime > 0)
        {
            IdleGameManager.Instance.HideSpecialAttendBtn();
            Hide();
        }
        else if (CSingleton<PlayerData>.Instance.AttendValue > 7 ||
            CSingleton<PlayerData>.Instance.AcquireValue >= 7)
        {
            IdleGameManager.Instance.HideSpecialAttendBtn();
            Hide();
        }
        else
        {
            IdleGameManager.Instance.m_SpecialAttendBtn.SetActive(true);

            if (CSingleton<PlayerData>.Instance.Get > 0)
            {
                m_LockObj.SetActive(false);
            }
            else
            {
                m_LockObj.SetActive(true);
            }
        }
    }

    private void OnUpdateItem(int idx, GameObject obj)
    {
        var cell = obj.GetComponent<SpcialAttendCellManager>();

        // Every cell receives the armor ("A") detail callback, but SpcialAttendCellManager only
        // invokes it from the day-2 cell.
        cell.SetData(idx, () => CallDetailPopup("A"));
    }

    private int OnGetItemCount()
    {
        return m_List.Count;
    }

    public void OnClickAcquireBtn()
    {
        // AttendValue selects the day's reward. Days 2 and 7 set bit 25 (value 33554432) in each
        // of five costume or sword masks. Any other AttendValue grants nothing but still advances
        // the counters below.
        switch (CSingleton<PlayerData>.Instance.AttendValue)
        {
            case 1:
                CSingleton<PlayerData>.Instance.SetDia(300);
                break;
            case 2:
                CSingleton<PlayerData>.Instance.CostumeK |= (1 << 25);
                CSingleton<PlayerData>.Instance.CostumeS |= (1 << 25);
                CSingleton<PlayerData>.Instance.CostumeA |= (1 << 25);
                CSingleton<PlayerData>.Instance.CostumeW |= (1 << 25);
                CSingleton<PlayerData>.Instance.CostumeD |= (1 << 25);
                break;
            case 3:
                CSingleton<PlayerData>.Instance.SetDia(700);
                break;
            case 4:
                CSingleton<PlayerData>.Instance.Honor += 100;
                break;
            case 5:
                CSingleton<PlayerData>.Instance.SetDia(1500);
                break;
            case 6:
                CSingleton<PlayerData>.Instance.Honor += 300;
                break;
            case 7:
                CSingleton<PlayerData>.Instance.CSwordK |= (1 << 25);
                CSingleton<PlayerData>.Instance.CSwordS |= (1 << 25);
                CSingleton<PlayerData>.Instance.CSwordA |= (1 << 25);
                CSingleton<PlayerData>.Instance.CSwordW |= (1 << 25);
                CSingleton<PlayerData>.Instance.CSwordD |= (1 << 25);
                CSingleton<PlayerData>.Instance.SetDia(3000);
                CSingleton<PlayerData>.Instance.Honor += 600;
                break;
        }

		// Both counters advance and Get drops to 0. SetBtnState then relocks the button, and the
		// cells move focus to AttendValue - 1, the day just taken.
		++CSingleton<PlayerData>.Instance.AttendValue;
		++CSingleton<PlayerData>.Instance.AcquireValue;
        CSingleton<PlayerData>.Instance.Get = 0;
        // Stores the client month and day joined by "_".
        CSingleton<DataManager>.Instance.m_SpecialRewardValue = CSingleton<DataManager>.Instance.m_ThisMonthClient + "_" + CSingleton<DataManager>.Instance.m_ThisDayClient;

        // Either popup button runs this: it closes the popup, refreshes the list and re-evaluates
        // visibility. After the day-7 reward, AcquireValue reaches 7 and the panel hides.
        System.Action action = new System.Action(() =>
        {
            IdleGameManager.Instance.cpopup.Hide();
            m_ListView.Reset();
            SetBtnState();
        });

        IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_get_reward"), null, null, () => { action(); }, () => { action(); });
    }

    public void OnClickDetailSword()
    {
        CallDetailPopup("S");
    }

    /// <summary>
    /// Shared by the armor cell callback ("A") and the sword button ("S"), with the same remaining
    /// arguments.
    /// </summary>
    private void CallDetailPopup(CodeStage.AntiCheat.ObscuredTypes.ObscuredString type)
    {
        CostumeDetailManager.Instance.SetCostume(type, 24, false, true);
    }

    public void Show(System.Action action = null)
    {
        // Time is paused before activation, so the timer started in OnEnable begins while the game
        // is already paused.
        Time.timeScale = 0.0f;

        if (action != null)
        {
            m_Action = action;
        }

        gameObject.SetActive(true);
        SetBtnState();
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        if (m_Action != null)
        {
            m_Action();
            m_Action = null;
        }

        // Time.timeScale goes back to 1, unless Enemy has a run-time scale above 1, in which case
        // that faster scale is restored.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat runtimeScale = 1.0f;

        if (Enemy.Instance != null && Enemy.Instance.RunTimeScale > 1)
        {
            runtimeScale = Enemy.Instance.RunTimeScale;
        }

        Time.timeScale = runtimeScale;
    }
}
