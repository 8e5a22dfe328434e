/*
 * Drives the daily attendance panel. It shows the attendance level (one level per 20 claims),
 * feeds a 20-cell list of AttendCellManager cells, counts down to the tournament opening while
 * enabled, and records a claim when the get button is pressed. The countdown coroutine starts in
 * OnEnable, stops in OnDisable, and restarts itself through ServerSource once it runs out.
 */
using UnityEngine;

public class AttendManager : MonoBehaviour
{
    [SerializeField] private UILabel m_AttendLvLabel = null;

    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_PerLv = 20;

    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] m_TimeSplit = null;
    [SerializeField] private UILabel[] m_Hours = null;
    [SerializeField] private UILabel[] m_Minutes = null;
    [SerializeField] private UILabel[] m_Seconds = null;

    [SerializeField] private CUIListView m_ListView = null;
    private Coroutine m_Timer = null;

    private void Awake()
    {
        // For example, AttendLV 45 gives 45 / 20 = 2, which is shown as "LV.3".
        var lv = CSingleton<PlayerData>.Instance.AttendLV / m_PerLv;
        lv += 1;

        m_AttendLvLabel.text = CSingleton<StringManager>.Instance.Concat("LV.", lv.ToString());
        // Awake runs once per component, so these handlers are not added again when the panel is
        // re-enabled.
        m_ListView.OnUpdateItem += (int idx, GameObject obj) =>
        {
            var cell = obj.GetComponent<AttendCellManager>();
            cell.SetData(idx, () => {});
        };
        m_ListView.OnGetItemCount += () =>
        {
            return m_PerLv;
        };
        m_ListView.Init();
    }

    private void OnEnable()
    {
        m_Timer = StartCoroutine(Timer());
    }

    private void OnDisable()
    {
        StopCoroutine(m_Timer);
    }

    private System.Collections.IEnumerator Timer()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat dt = CSingleton<DataManager>.Instance.GetTournamentOpenTime();

        // The timer counts down locally with unscaledDeltaTime, so it keeps moving while
        // Time.timeScale is 0. itemtimer's array is read as [minutes, seconds, hours], and each
        // value is split into two digit labels, for example 37 becomes "3" and "7".
        while (dt >= 0)
        {
            m_TimeSplit = IdleGameManager.Instance.m_Timer.itemtimer(dt);

            m_Hours[0].text = (m_TimeSplit[2] / 10).ToString();
            m_Hours[1].text = (m_TimeSplit[2] % 10).ToString();

            m_Minutes[0].text = (m_TimeSplit[0] / 10).ToString();
            m_Minutes[1].text = (m_TimeSplit[0] % 10).ToString();

            m_Seconds[0].text = (m_TimeSplit[1] / 10).ToString();
            m_Seconds[1].text = (m_TimeSplit[1] % 10).ToString();
            
            dt -= Time.unscaledDeltaTime;

            yield return null;
        }

        // Once the time passes zero, the server time is fetched and the callback restarts the
        // coroutine from a freshly read open time.
        CSingleton<ServerSource>.Instance.GetTime(() =>
        {
            dt = CSingleton<DataManager>.Instance.GetTournamentOpenTime();
            StopCoroutine(m_Timer);
            m_Timer = StartCoroutine(Timer());
        }, IdleGameManager.Instance.cpopup);
    }

    public void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }

    public void OnClickGetBtn()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt preIndex = 0;
        
        preIndex = CSingleton<PlayerData>.Instance.AttendLV;

        // AttendCellManager compares this date with today to show the claimed-today state, so it
        // must be written alongside the level increment.
        CSingleton<PlayerData>.Instance.AttendDate = CSingleton<ServerSource>.Instance.GetDateToInt();
        CSingleton<PlayerData>.Instance.AttendLV += 1;
        AttendPlus();

        preIndex %= 20;
    }

    /// <summary>
    /// SavedDate is a comma-separated string whose third field counts claims. For example, "0,0,0"
    /// becomes "0,0,1", and a two-field "5,3" becomes "5,3,1". It needs at least two fields, and a
    /// third field, when present, must parse as an integer.
    /// </summary>
    private void AttendPlus()
    {
        if (CSingleton<PlayerData>.Instance.SavedDate == string.Empty)
            CSingleton<PlayerData>.Instance.SavedDate = "0,0,0";
        string[] saveData = CSingleton<PlayerData>.Instance.SavedDate.ToString().Split(',');
        if (saveData.Length == 2)
            CSingleton<PlayerData>.Instance.Saccrue = 0;
        else
            CSingleton<PlayerData>.Instance.Saccrue = int.Parse(saveData[2]);

        CSingleton<PlayerData>.Instance.Saccrue += 1;
        CSingleton<PlayerData>.Instance.SavedDate = saveData[0] + "," + saveData[1] + "," + CSingleton<PlayerData>.Instance.Saccrue.ToString();
    }
}
