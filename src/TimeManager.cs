using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The running timers, ticking once a real second: the ad cooldowns (PlayerData.ShopRaward,
/// ShopRaward2, ShopReward3 for AdCoolType DIA, HONOR, ITEM) and the roulette wait
/// (DataManager.m_RouletteTimer), in seconds left. The dungeons follow the server day (UTC) as the
/// tournament server does: one round a day, entered once; personal rounds are closed on Fridays,
/// team rounds on Mondays and Wednesdays (DataManager.m_DayOfWeek).
/// </summary>
public class TimeManager : CSingleton<TimeManager>
{
    public ObscuredInt m_DungeonPersonalTournamentInning, m_DungeonTeamTournamentInning;      // today's round, 0 when closed
    public ObscuredBool m_DungeonPersonalTournamentReady, m_DungeonTeamTournamentReady;       // today's round already entered
    public ObscuredBool m_DungeonPersonalTournamentLastRoom, m_DungeonTeamTournamentLastRoom; // no round left today
    private int m_PersonalDay, m_TeamDay;
    private bool m_Running;

    /// <summary>Starts the one-second tick (once).</summary>
    public void ExecuteTimer()
    {
        if (!m_Running) StartCoroutine(Tick());
    }

    /// <summary>Starts the cooldown of an ad kind (AdCoolType) for the seconds given.</summary>
    public void ExecuteAdCoroutine(ObscuredInt adType, ObscuredFloat seconds)
    {
        PlayerData pd = CSingleton<PlayerData>.Instance;
        if (adType == (int)AdCoolType.DIA) pd.ShopRaward = (int)seconds;
        else if (adType == (int)AdCoolType.HONOR) pd.ShopRaward2 = (int)seconds;
        else pd.ShopReward3 = (int)seconds;
        ExecuteTimer();
    }

    /// <summary>Counts down the roulette wait RouletteManager has set.</summary>
    public void StartRouletteTimer()
    {
        ExecuteTimer();
    }

    public void SetPersonalTournamentTime()
    {
        m_PersonalDay = ServerSource.Instance.GetDateToInt();
        UpdateRooms();
    }

    public void SetTeamTournamentTime()
    {
        m_TeamDay = ServerSource.Instance.GetDateToInt();
        UpdateRooms();
    }

    // Each dungeon opens again at the next daily reset.
    public float GetSoloDungeonTime() { return CSingleton<DataManager>.Instance.GetTournamentOpenTime(); }
    public float GetPersonalTournamentTime() { return CSingleton<DataManager>.Instance.GetTournamentOpenTime(); }
    public float GetTeamTournamentTime() { return CSingleton<DataManager>.Instance.GetTournamentOpenTime(); }

    private void UpdateRooms()
    {
        int today = ServerSource.Instance.GetDateToInt();
        int day = CSingleton<DataManager>.Instance.m_DayOfWeek;
        m_DungeonPersonalTournamentLastRoom = day == 5;
        m_DungeonPersonalTournamentInning = day == 5 ? 0 : 1;
        m_DungeonPersonalTournamentReady = m_PersonalDay == today;
        m_DungeonTeamTournamentLastRoom = day == 1 || day == 3;
        m_DungeonTeamTournamentInning = m_DungeonTeamTournamentLastRoom ? 0 : 1;
        m_DungeonTeamTournamentReady = m_TeamDay == today;
    }

    private IEnumerator Tick()
    {
        m_Running = true;
        PlayerData pd = CSingleton<PlayerData>.Instance;
        DataManager dm = CSingleton<DataManager>.Instance;
        while (true)
        {
            UpdateRooms();
            yield return new WaitForSecondsRealtime(1f);

            bool adReady = pd.ShopRaward == 1 || pd.ShopRaward2 == 1 || pd.ShopReward3 == 1;
            if (pd.ShopRaward > 0) pd.ShopRaward -= 1;
            if (pd.ShopRaward2 > 0) pd.ShopRaward2 -= 1;
            if (pd.ShopReward3 > 0) pd.ShopReward3 -= 1;
            if (adReady && IdleGameManager.Instance != null) IdleGameManager.Instance.CheckAdsBtnState();

            if (dm.m_RouletteTimer > 0)
            {
                dm.m_RouletteTimer -= 1;
                if (dm.m_RouletteTimer == 0 && IdleGameManager.Instance != null) IdleGameManager.Instance.SetRouletteNewIcon(true);
            }
        }
    }
}
