// Missions and attendance: the mission screen and its claims; the daily, returning-player, list and special attendance boards.
using UnityEngine;
using Xunit;

[Collection("Game")]
public class MissionTests
{
	// The main screen, the login popup (special attendance) closed; a first weapon opens attendance.
	static GameFixture Main()
	{
		var g = new GameFixture();
		Start(g);
		PlayerData.Instance.KSwordLV = 1;
		return g;
	}

	static void Start(GameFixture g)
	{
		PlayerPrefs.Save();
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => IdleGameManager.Instance != null && IdleGameManager.Instance.cpopup != null && SpecialAttendManager.Instance != null));
		GameFixture.RunUntil(() => false, 3);
		SpecialAttendManager.Instance.Hide();
	}

	static int Dia => PlayerData.Instance.Dia;
	static MissionManager Missions => Object.FindObjectOfType<MissionManager>();

	// Rows follow the player's missions of the type.
	static MissionItem Row(string list, string type, int no) =>
		Engine.Find(list).GetComponentsInChildren<MissionItem>()[GameDataManager.GetUserQuestByType(type).FindIndex(q => q.NO == no)];

	static int Secs(string s)
	{
		string[] t = s.Substring(s.LastIndexOf(' ') + 1).Split(':');
		return int.Parse(t[0]) * 3600 + int.Parse(t[1]) * 60 + int.Parse(t[2]);
	}

	// The daily list with the countdown to the daily reset; the weekly tab counts down to Monday, the infinite tab has none.
	[Fact]
	public void MissionsOpenWithResetCountdowns()
	{
		using (Main())
		{
			IdleGameManager.Instance.OpenMission();
			Assert.Equal(5, Engine.Find("DailyList").GetComponentsInChildren<MissionItem>().Length);
			UILabel timer = Missions.m_RemainQuestTimeLabel;
			Assert.StartsWith("Daily reset in", timer.text);
			Assert.InRange(DataManager.Instance.m_TournamentOpenTime - ServerSource.Instance.GetCurrentTime() - Secs(timer.text), 0, 2);
			Assert.Null(Program.Click("2", "OnClick"));
			Assert.InRange(DataManager.Instance.m_NextMondayTime - ServerSource.Instance.GetCurrentTime() - Secs(timer.text), 0, 2);
			Assert.Null(Program.Click("3", "OnClick"));
			Assert.Equal("", timer.text);
		}
	}

	// Counted by play: buying a relic fills special mission 9; its row offers the claim, which pays 50 keys and 100 mileage once.
	[Fact]
	public void RelicMissionIsClaimedOnce()
	{
		using (Main())
		{
			PlayerData.Instance.Key = 100;
			Assert.Null(Program.Click("Relic", "OpenPurchaseRelic"));
			Assert.Null(Program.Click("Relic", "CallPurchaseRelic"));
			IdleGameManager.Instance.OpenMission();
			Assert.Null(Program.Click("4", "OnClick"));
			MissionItem row = Row("SpecialList", "S", 9);
			int mileage = DataManager.Instance.Mileage;
			Assert.True(row.m_GetBtn.enabled);
			row.m_GetBtn.OnClick();
			row.m_GetBtn.OnClick();
			Assert.Equal(100, (double)PlayerData.Instance.Key);
			Assert.Equal(mileage + 100, (int)DataManager.Instance.Mileage);
			Assert.True(row.m_DoneObj.activeSelf);
		}
	}

	// Mileage: box 4 costs 500 and holds 200 gems, 30 honor and 1000 powder (doubled in a mileage event); what is left can't buy it again.
	[Fact]
	public void MileageBuysABox()
	{
		using (Main())
		{
			DataManager.Instance.CompleteSpecialMission = 1;
			DataManager.Instance.Mileage = 600;
			IdleGameManager.Instance.OpenMission();
			Assert.Null(Program.Click("4", "OnClick"));
			MissionItem box = Row("MileageList", "M", 4);
			int k = DataManager.Instance.GetCurrentEvent(2) ? 2 : 1;
			box.OnClickDetailBtn();
			Assert.Equal((200 * k).ToString(), Missions.m_DiaCntLabel.text);
			int dia = Dia, honor = PlayerData.Instance.Honor, powder = PlayerData.Instance.MagicPowder;
			box.m_GetBtn.OnClick();
			box.m_GetBtn.OnClick();
			Assert.Equal(100, (int)DataManager.Instance.Mileage);
			Assert.Equal(dia + 200 * k, Dia);
			Assert.Equal(honor + 30 * k, (int)PlayerData.Instance.Honor);
			Assert.Equal(powder + 1000 * k, (int)PlayerData.Instance.MagicPowder);
		}
	}

	// An unfinished mission (daily 12: 1 of 100) can't be claimed: nothing is paid and it stays open.
	[Fact]
	public void UnfinishedMissionCannotBeClaimed()
	{
		using (Main())
		{
			GameDataManager.UpdateMission(12, "D", null);
			IdleGameManager.Instance.OpenMission();
			MissionItem row = Row("DailyList", "D", 12);
			int powder = PlayerData.Instance.MagicPowder;
			Assert.Equal("1/100", row.m_CountLabel.text);
			row.m_GetBtn.OnClick();
			Assert.Equal(powder, (int)PlayerData.Instance.MagicPowder);
			Assert.Equal(0, GameDataManager.GetUserQuestByType("D").Find(q => q.NO == 12).OPEN);
		}
	}

	// The weekly reset: the first login of a new day after the weekly stamp starts the weekly missions over until next Monday.
	[Fact]
	public void WeeklyMissionsResetAfterTheirWeek()
	{
		using (var g = Main())
		{
			GameDataManager.UpdateMission(1, "W", null);
			PlayerData.Instance.WeekMissionTime = ServerSource.Instance.GetCurrentTime() - 1;
			Start(g);
			// The counted ad mission is back at 0 (kill missions may already count the restart's own fight).
			Assert.Equal(0, (int)GameDataManager.GetUserQuestByType("W").Find(q => q.NO == 1).CNT);
			Assert.Equal((int)DataManager.Instance.m_NextMondayTime, (int)PlayerData.Instance.WeekMissionTime);
		}
	}

	// The 20-day board: today's claim (day 1) pays 30 gems, shows the result and locks the board.
	[Fact]
	public void DailyAttendancePaysTodaysReward()
	{
		using (Main())
		{
			int dia = Dia;
			Assert.Null(Program.Click("AttendIconBtn", "OnClick"));
			Assert.Null(Program.Click("AttendGetBtn", "OnClick"));
			Assert.Equal(dia + 30, Dia);
			Assert.Equal("1 day", Engine.Find("Label_day").GetComponent<UILabel>().text);
			Assert.True(Engine.Find("Btn_Lock").activeSelf);
		}
	}

	// Attendance twice in a day: the second claim is refused, also after a restart the same day.
	[Fact]
	public void AttendanceTwiceInADayIsRefused()
	{
		using (var g = Main())
		{
			IdleGameManager.Instance.OpenNormalAttend();
			Program.Click("AttendGetBtn", "OnClick");
			int dia = Dia;
			Program.Click("AttendGetBtn", "OnClick");
			Assert.Equal(dia, Dia);
			Start(g);
			dia = Dia;
			Program.Click("AttendIconBtn", "OnClick");
			Program.Click("AttendGetBtn", "OnClick");
			Assert.Equal(dia, Dia);
			Assert.Equal(1, (int)PlayerData.Instance.AttendLV);
		}
	}

	// The returning-player board: day 1 pays 1000 gems and stays marked when reopened; day 5 gives the 3-hour buff and goes back to the 20-day cycle.
	[Fact]
	public void ReturningPlayerBoard()
	{
		using (Main())
		{
			PlayerData.Instance.BokgiCnt = 0;
			int dia = Dia;
			IdleGameManager.Instance.OpenReturnAttend();
			Assert.Null(Program.Click("BokgiGetBtn", "OnClick"));
			Assert.Equal(dia + 1000, Dia);
			IdleGameManager.Instance.OpenReturnAttend();
			Assert.NotNull(Engine.Find("BokgiRedV0"));
			PlayerData.Instance.BokgiCnt = 4;
			PlayerData.Instance.AttendDate = 0;
			IdleGameManager.Instance.OpenReturnAttend();
			Assert.Null(Program.Click("BokgiGetBtn", "OnClick"));
			Assert.Equal(10800f, Item.Instance.m_Time[6]);
			Assert.Equal(-1, (int)PlayerData.Instance.BokgiCnt);
		}
	}

	// The list board inside the 20-day board: 20 days, the claimed ones checked, today focused; its claim counts the day, no reward.
	[Fact]
	public void ListBoardCountsTheDay()
	{
		using (Main())
		{
			PlayerData.Instance.AttendLV = 2;
			IdleGameManager.Instance.OpenNormalAttend();
			Transform[] cells = System.Array.ConvertAll(Engine.Find("AttendList").GetComponentsInChildren<AttendCellManager>(), c => c.transform);
			Assert.Equal(20, cells.Length);
			Assert.True(cells[1].Find("Check").gameObject.activeSelf);
			Assert.False(cells[2].Find("Check").gameObject.activeSelf);
			Assert.True(cells[2].Find("Focus").gameObject.activeSelf);
			int dia = Dia;
			Assert.Null(Program.Click("AttendBoard", "OnClickGetBtn"));
			Assert.Equal(3, (int)PlayerData.Instance.AttendLV);
			Assert.Equal(dia, Dia);
		}
	}

	// The special board pauses the game; day 1 pays 300 gems, then the lock takes a second touch; closing resumes the game; with all seven taken it no longer opens.
	[Fact]
	public void SpecialAttendancePausesAndPaysOnce()
	{
		using (Main())
		{
			int dia = Dia;
			IdleGameManager.Instance.OpenSpecialAttend();
			Assert.Equal(0f, Time.timeScale);
			Assert.Null(Program.Click("SpecialGetBtn", "OnClick"));
			IdleGameManager.Instance.cpopup.OnClickConfirmBtn();
			Assert.Null(Program.Click("SpecialGetBtn", "OnClick"));
			Assert.Equal(dia + 300, Dia);
			Assert.Equal(1, (int)PlayerData.Instance.AcquireValue);
			Assert.Null(Program.Click("SpecialCloseBtn", "OnClick"));
			Assert.True(Time.timeScale >= 1);
			PlayerData.Instance.AcquireValue = 7;
			IdleGameManager.Instance.OpenSpecialAttend();
			Assert.Null(Engine.Find("SpecialAttendance"));
			Assert.True(Time.timeScale >= 1);
		}
	}
}
