using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using static Saved;

/// <summary>
/// Game-wide state beside PlayerData: which screen is open, tournament and package state, lists
/// the tables fill, and the server day's dates. Saved values are properties over ObscuredPrefs
/// under the keys DBManager.LoadUserData reads (see Saved); the lists are written by their callers.
/// </summary>
public class DataManager : CSingleton<DataManager>
{
    public bool m_PostActive, m_MissionActive, m_RouletteActive, m_RebirthActive, m_AccessoryActive, m_MaterialActive, m_AncientRelicActive, m_LegendRelicActive, m_LoginManagerActive;
    public bool m_CostumeBuyFlag, m_AccessoryBuyFlag, m_AccResetFlag, m_AfterLoad;
    public ObscuredInt m_TeamTournamentTeamIdx;
    public ObscuredInt m_ThisMonthClient, m_ThisDayClient, m_DiaAdCnt, m_HonorAdCnt, m_RouletteIdx, m_ItemIconClicked;
    public ObscuredInt m_RandomlyMainImageIdx = 1;
    public ObscuredInt m_SwordMaxLv = 49;
    public UIAtlas m_ShopArmorAtlas, m_NormalArmorAtlas, m_ShopSwordAtlas, m_NormalSwordAtlas;

    public List<AccessoryShopStruct> m_AccessoryShopList = new List<AccessoryShopStruct>();
    public List<ObscuredInt> m_AccessorySlotList = new List<ObscuredInt>();
    public List<string> m_HavingAccessoryList = new List<string>();
    public List<Dictionary<string, string>> m_OncePackageDict = new List<Dictionary<string, string>>();
    public List<Dictionary<string, int>> m_OperationEventLists = new List<Dictionary<string, int>>();
    public List<ObscuredInt> m_OncePackagePurchaseFlag = new List<ObscuredInt>(), m_OncePackagePurchaseFlag3 = new List<ObscuredInt>(), m_OncePackageTournamentFlag = new List<ObscuredInt>();
    public List<ObscuredInt> m_RebirthBuy = new List<ObscuredInt>(), m_BuffBuy = new List<ObscuredInt>();
    public List<ObscuredInt> m_PetShopList = new List<ObscuredInt>(), m_AncientLvList = new List<ObscuredInt>(), m_LegendLvList = new List<ObscuredInt>(), m_LegendDiaLvList = new List<ObscuredInt>();

    public ObscuredBool AccessoryShopChangeFlag { get => GB("m_AccessoryShopChangeFlag"); set => SB(value, "m_AccessoryShopChangeFlag"); }
    public ObscuredInt AccessoryShopChangeTimer { get => GI("m_AccessoryShopChangeTimer"); set => SI(value, "m_AccessoryShopChangeTimer"); }
    public ObscuredInt CompleteSpecialMission { get => GI("m_CompleteSpecialMission"); set => SI(value, "m_CompleteSpecialMission"); }
    public ObscuredInt Mileage { get => GI("m_Mileage"); set => SI(value, "m_Mileage"); }
    public ObscuredInt BestStageForMissions { get => GI("m_BestStageForMission"); set => SI(value, "m_BestStageForMission"); }
    public ObscuredInt m_PackageRebirthCtn { get => GI(); set => SI(value); }
    public ObscuredInt m_OncePackagePurchaseFlag2 { get => GI("package1_3"); set => SI(value, "package1_3"); }
    public ObscuredInt RemainADRebirth { get => GI(); set => SI(value); }
    public ObscuredInt m_RouletteTimer { get => GI(); set => SI(value); }
    public ObscuredInt m_LoadTime { get => GI("LoadTime"); set => SI(value, "LoadTime"); }
    public ObscuredInt OffLineTime { get => GI(); set => SI(value); }
    public ObscuredString m_CountryCodePath { get => GS("selected_nation"); set => SS(value, "selected_nation"); }
    public ObscuredString m_SpecialRewardValue { get => GS(); set => SS(value); }
    public ObscuredInt m_PlayTimeDay { get => GI(); set => SI(value); }
    public ObscuredInt m_PlayTimeHour { get => GI(); set => SI(value); }
    public ObscuredInt m_PlayTimeMinute { get => GI(); set => SI(value); }
    public ObscuredInt m_NeglectTimeDay { get => GI(); set => SI(value); }
    public ObscuredInt m_NeglectTimeHour { get => GI(); set => SI(value); }
    public ObscuredInt m_NeglectTimeMinute { get => GI(); set => SI(value); }

    // The tournament joined, kept across a restart: type 1 personal, 2 team; the round's end epoch.
    public bool m_PlayingTournament { get => GB(); set => SB(value); }
    public bool m_ExitTournament { get => GB(); set => SB(value); }
    public bool m_GetTournamentReward { get => GB(); set => SB(value); }
    public ObscuredInt m_TournamentType { get => GI(); set => SI(value); }
    public string m_TournamentJoinDate { get => GS(); set => SS(value); }
    public ObscuredInt m_RemainTournamentTime { get => GI(); set => SI(value); }

    // The idle-king (solo) dungeon.
    public ObscuredInt BangchiEnded { get => GI(); set => SI(value); }
    public ObscuredInt BangchiMaxStage { get => GI(); set => SI(value); }
    public ObscuredInt BangchiStage { get => GI("Local_Stage"); set => SI(value, "Local_Stage"); }
    // The idle-king run is on; kept so that a start after a cut-off run brings the main stage back.
    public bool m_BangchiKingOpen { get => GB(); set => SB(value); }
    public ObscuredInt BKnight { get => GI(); set => SI(value); }
    public ObscuredInt BAssassin { get => GI(); set => SI(value); }
    public ObscuredInt BArcher { get => GI(); set => SI(value); }
    public ObscuredInt BWizard { get => GI(); set => SI(value); }
    public ObscuredInt BDoctor { get => GI(); set => SI(value); }
    public ObscuredInt m_Local_Dia { get => GI(); set => SI(value); }
    public ObscuredInt m_Local_Honor { get => GI(); set => SI(value); }
    public ObscuredDouble m_Local_Key { get => GD(); set => SD(value); }

    // The server day (UTC, ServerSource): daily reset at 00:00, weekly on Monday, packages on the 1st.
    public ObscuredInt m_ThisMonth { get { return ServerSource.Instance.GetDateTime().Month; } }
    public ObscuredInt m_ThisDay { get { return ServerSource.Instance.GetDateTime().Day; } }
    public ObscuredInt m_DayOfWeek { get { return (int)ServerSource.Instance.GetDateTime().DayOfWeek; } }    // 0 Sunday .. 6 Saturday
    public ObscuredInt m_TournamentOpenTime { get { return ServerSource.Instance.GetDateToInt() + 86400; } }
    public ObscuredInt m_NextMondayTime { get { return ServerSource.Instance.GetDateToInt() + (7 - ((int)m_DayOfWeek + 6) % 7) * 86400; } }
    public ObscuredInt m_RemainDayForPackage
    {
        get { DateTime d = ServerSource.Instance.GetDateTime(); return DateTime.DaysInMonth(d.Year, d.Month) - d.Day + 1; }
    }

    /// <summary>Seconds to the next daily reset.</summary>
    public float GetTournamentOpenTime()
    {
        return m_TournamentOpenTime - ServerSource.Instance.GetCurrentTime();
    }

    public IEnumerator WaitForRealSeconds(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end) yield return null;
    }

    /// <summary>A session goes on with the saved tournament state; a round whose reward was taken is over. Then done runs.</summary>
    public void SetTournamentData(Action done)
    {
        if (m_GetTournamentReward) m_PlayingTournament = m_ExitTournament = m_GetTournamentReward = false;
        if (done != null) done();
    }

    /// <summary>True while an operation event (event_idx 2 mileage, 3 tournament, 4 ads) is running.</summary>
    public bool GetCurrentEvent(int eventIdx)
    {
        int now = ServerSource.Instance.GetCurrentTime();
        return m_OperationEventLists.Exists(e => e["event_idx"] == eventIdx && e["start_time"] <= now && now < e["end_time"]);
    }

    /// <summary>True when a finished mission waits to be claimed (the missions' new mark).</summary>
    public bool CheckMissionData()
    {
        return GameDataManager.m_UserQuestList.Exists(q => q.CNT >= q.GOAL && q.OPEN < 1 && q.READY > 0 && !StringManager.Instance.Compare(q.TYPE, "M"));
    }

    /// <summary>The m_Material slot of the material list's entry idx (0-based; the slots start at 1).</summary>
    public int ExecReturnIdx(int idx)
    {
        return idx + 1;
    }

    public ObscuredInt SwordCount(int bitFlag)
    {
        return IdleGameManager.Instance.SwordCount(bitFlag);
    }

    // Store products and their prices in won.
    const string SKU = "cash1:1000,cash2:4900,cash3:9900,cash4:29000,cash5:49000,cash6:99000," +
        "ahonor1:1000,ahonor2:4900,ahonor3:9900,ahonor4:29000,ahonor5:49000,ahonor6:99000," +
        "new_dia_armor:19900,new_dia_weapon:29900,new_honor_armor:4900,new_honor_weapon:6900,month1:11000,month2:33000," +
        "growup:33000,growup2:66000,growup3:99000,growup4:121000," +
        "package_shop_once_dia:1000,package_shop_once_honor:3300,package_shop_once_item:5500," +
        "package_shop_once_package_low:11000,package_shop_once_package_middle:33000,package_shop_once_package_high:49000," +
        "package_shop_once_tournament_low:5500,package_shop_once_tournament_middle:11000,package_shop_once_tournament_high:33000";

    /// <summary>{product id, price}; "0" for an unknown product.</summary>
    public string[] PurchaseSKU(string productId)
    {
        foreach (string sku in SKU.Split(','))
        {
            string[] p = sku.Split(':');
            if (p[0] == productId) return p;
        }
        return new string[] { productId, "0" };
    }
}
