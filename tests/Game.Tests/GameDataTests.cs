// Game data: missions and accessories through the game's own loader (DBManager) and the calls its screens make.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class GameDataTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test: the engine is
    /// emptied, the prefs deleted, the tables loaded with GetData(null), the user quest list
    /// cleared and the accessory data set again, so no test sees another's missions or accessories.
    /// </summary>
    public GameDataTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GameDataManager.GetData(null);
        GameDataManager.m_UserQuestList.Clear();
        GameDataManager.SetUserAccessoryData();
    }

    /// <summary>
    /// List.Find gives null when no quest of that type has that NO, so a later member access on the
    /// result fails the test rather than asserting.
    /// </summary>
    static Quest Find(string type, int no)
    {
        return GameDataManager.GetUserQuestByType(type).Find(q => q.NO == no);
    }

    [Fact]
    public void CountedMissionCompletesAndIsClaimed()
    {
        DBManager.Instance.LoadUserData(null);
        Quest ad = Find("D", (int)MISSIONTYPE.AD);
        // GOAL above 1 is what makes the loop meaningful: with GOAL 3 the mission must stay out of
        // the completed list after 0, 1 and 2 updates and appear only after the third.
        Assert.True(ad.GOAL > 1);
        for (int i = 0; i < ad.GOAL; i++)
        {
            Assert.Empty(GameDataManager.GetCompletedQuest("D").FindAll(q => q.NO == ad.NO));
            GameDataManager.UpdateMission((int)MISSIONTYPE.AD, "D", null);
        }
        Assert.Contains(GameDataManager.GetCompletedQuest("D"), q => q.NO == ad.NO);

        int mileage = DataManager.Instance.Mileage;
        // The claim sets OPEN to 1, raises the mileage and takes the mission out of the completed
        // list, as the next three asserts check.
        GameDataManager.CompleteMission(ad.NO, "D");
        Assert.Equal(1, Find("D", ad.NO).OPEN);
        Assert.True(DataManager.Instance.Mileage > mileage);
        Assert.DoesNotContain(GameDataManager.GetCompletedQuest("D"), q => q.NO == ad.NO);

        // A claimed mission counts no further, and the claim is read back from the save.
        GameDataManager.UpdateMission((int)MISSIONTYPE.AD, "D", null);
        DBManager.Instance.LoadUserData(null);
        Assert.Equal(1, Find("D", ad.NO).OPEN);
        // CNT is read back as GOAL, not GOAL + 1, so the update after the claim was not counted.
        Assert.Equal(ad.GOAL, Find("D", ad.NO).CNT);
    }

    [Fact]
    public void InfiniteMissionMovesToItsNextStep()
    {
        DBManager.Instance.LoadUserData(null);
        // The infinite list "I" is searched by the number of MissionTarget.D4, and the same number
        // is looked up again after the claim to reach its next step.
        Quest dungeon = Find("I", (int)MissionDataManager.MissionTarget.D4);
        for (int i = 0; i < dungeon.GOAL; i++)
            GameDataManager.UpdateMission(MissionDataManager.MissionTarget.D4, "I", null);
        GameDataManager.CompleteMission(dungeon.NO, "I");
        Quest next = Find("I", dungeon.NO);
        // After the claim the same quest number holds step 2, with READY back to 0 and a larger
        // goal than step 1.
        Assert.Equal(2, next.STEP);
        Assert.Equal(0, next.READY);
        Assert.True(next.GOAL > dungeon.GOAL);
    }

    [Fact]
    public void BestStageMissionIsReadyOnceTheStageIsReached()
    {
        DBManager.Instance.LoadUserData(null);
        Quest best = Find("I", 1);
        // Only the best-stage value is set, with no UpdateMission call, yet READY reads as 1 when
        // the list is fetched.
        DataManager.Instance.BestStageForMissions = best.GOAL;
        Assert.Equal(1, (int)GameDataManager.GetUserQuestByType("I").Find(q => q.NO == 1).READY);
    }

    [Fact]
    public void EnchantedAccessoryIsReadBackAfterLoad()
    {
        var acc = new Dictionary<string, int> { { "set_no", 3 }, { "acc_no", 2 }, { "lv", 1 } };
        GameDataManager.AddUserAccessory(acc, true);
        // The set 3 earring starts at lv 1, and SetLvUp(3, 2) returns its new level, 2.
        Assert.Equal(2, GameDataManager.SetLvUp(3, 2));

        // This second earring, of set 9, is added with false; after the reload only the set 3 one
        // is read back for type 2.
        GameDataManager.AddUserAccessory(new Dictionary<string, int> { { "set_no", 9 }, { "acc_no", 2 }, { "lv", 1 } }, false);
        DBManager.Instance.LoadUserData(null);

        List<Dictionary<string, int>> earrings = GameDataManager.GetUserAccessoryDataByType(2);
        var one = Assert.Single(earrings);
        Assert.Equal(3, one["set_no"]);
        Assert.Equal(2, one["lv"]);
        Assert.Equal(new List<int> { 2 }, GameDataManager.GetAccessorySet(3));
        Assert.Equal(2, GameDataManager.GetUserAccessoryLevel(3, 2));
    }

    [Fact]
    public void CreateMissionMakesAFreshWeeklySet()
    {
        DBManager.Instance.LoadUserData(null);
        // Quest 1 has CNT 1 before the new set is made, so the asserts below show CreateMission
        // reset it to 0 rather than keep it.
        GameDataManager.UpdateMission(1, "W", null);
        Assert.Equal(1, Find("W", 1).CNT);

        GameDataManager.CreateMission("W");

        List<Quest> week = GameDataManager.GetUserQuestByType("W");
        Assert.Equal(5, week.Count);
        Assert.Equal(5, new HashSet<int>(week.ConvertAll(q => q.NO)).Count);
        Assert.All(week, q => Assert.True(q.CNT == 0 && q.READY == 0 && q.OPEN == 0 && q.STEP == 1));
        Assert.Contains(week, q => q.NO == 1);
        // The weekly reset time is taken from the next-Monday value, while the daily list keeps
        // its five quests.
        Assert.Equal((int)DataManager.Instance.m_NextMondayTime, (int)PlayerData.Instance.WeekMissionTime);
        Assert.Equal(5, GameDataManager.GetUserQuestByType("D").Count);
    }
}
