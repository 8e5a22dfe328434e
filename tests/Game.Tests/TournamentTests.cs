// Dungeon and tournaments: the dungeon menu, the idle-king dungeon, personal and team tournaments against the server stand-in.
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class TournamentTests
{
	// The server clock on the next given weekday (both rounds run on Tuesdays); the game started, its notices closed.
	static GameFixture Main(DayOfWeek day = DayOfWeek.Tuesday)
	{
		var g = new GameFixture();
		Clock(g, ((int)day - (int)DateTime.UtcNow.DayOfWeek + 7) % 7 * 86400);
		g.StartGame();
		Until(() => Engine.ActiveSceneName == "MainScene" && Enemy.Instance != null && Enemy.Instance.EnemyLive);
		GameFixture.RunUntil(() => SpecialAttendManager.Instance != null && SpecialAttendManager.Instance.gameObject.activeSelf, 300);
		SpecialAttendManager.Instance.Hide();
		CPopup p = IdleGameManager.Instance.cpopup;
		while (GameFixture.RunUntil(() => p._isActive && p._title.text == "Event", 100)) Assert.Null(Program.Click("ConfirmBtn", "OnClick"));
		return g;
	}

	static JsonElement Post(GameFixture g, string path, params string[] kv)
	{
		var form = new FormUrlEncodedContent(Enumerable.Range(0, kv.Length / 2).ToDictionary(i => kv[2 * i], i => kv[2 * i + 1]));
		using (var c = new HttpClient())
			return JsonDocument.Parse(c.PostAsync(g.Server.Urls.First() + path, form).Result.Content.ReadAsStringAsync().Result).RootElement;
	}

	static long Clock(GameFixture g, long seconds) => Post(g, "/admin/clock?add_seconds=" + seconds).GetProperty("time").GetInt64();

	// The round's time runs out: the server clock goes past its end, the game syncs with it.
	static void EndRound(GameFixture g)
	{
		Clock(g, DataManager.Instance.m_RemainTournamentTime - Clock(g, 0) + 5);
		ServerSource.Instance.GetTime(null, IdleGameManager.Instance.cpopup);
	}

	// A second player, registered, in the round at stage 900.
	static void Rival(GameFixture g, string kind)
	{
		Post(g, "/idle_data/register_user.php", "user_id", "rival", "nation", "europe_2");
		string date = Post(g, "/dungeon/" + kind + "/join_tournament.php", "user_id", "rival", "nation", "europe_2").GetProperty("join_date").GetString();
		Post(g, "/dungeon/" + kind + (kind == "team" ? "/rank" : "") + "/rank_tournament.php", "user_id", "rival", "stage", "900", "join_date", date);
	}

	// The game closes (its save written) and starts again.
	static void Restart(GameFixture g)
	{
		PlayerPrefs.Save();
		g.StartGame();
		Until(() => Engine.ActiveSceneName == "MainScene" && Enemy.Instance != null && Enemy.Instance.EnemyLive);
	}

	static DungeonCellManager Row(int i)
	{
		if (!Engine.Find("Dungeon")) Assert.Null(Program.Click("DungeonBtn", "OnClick"));
		return Engine.Find("Dungeon").GetComponentsInChildren<DungeonCellManager>()[i];
	}

	static void Door(int row)
	{
		Row(row);
		Assert.Null(Program.Click("DoorBtn" + row, "OnClick"));
	}

	static void Until(Func<bool> done) => Assert.True(GameFixture.RunUntil(done));
	static void Near(float secs, string hhmmss) => Assert.InRange(TimeSpan.Parse(hhmmss).TotalSeconds, secs - 2, secs + 2);
	static object F(object o, string f) => o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	static string Text(Component c, string child) => c.transform.Find(child).GetComponent<UILabel>().text;

	// Joins through the row's door with a nation chosen: the run restarts at stage 1.
	static void Enter(int row)
	{
		DataManager.Instance.m_CountryCodePath = "asia_3";
		PlayerData.Instance.Stage = 50;
		PlayerData.Instance.Gold = 12345;
		Door(row);
		Until(() => DataManager.Instance.m_TournamentJoinDate != "");
		Assert.Equal(1, (int)PlayerData.Instance.Stage);
		Assert.Equal(0, (double)PlayerData.Instance.Gold, 0);
		Until(() => Engine.Find("m_TournamentStageBase") != null);
	}

	static bool Rewarded() => IdleGameManager.Instance.cpopup._isActive && IdleGameManager.Instance.cpopup._msg.text == "Reward received!";
	static T Screen<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
	static bool Shown(Component c) => c != null && c.transform.Find("m_MainObj").gameObject.activeSelf;
	static T Result<T>() where T : Component
	{
		Until(() => Screen<T>() != null && Text(Screen<T>(), "m_RewardDiaCntLabel") != "");
		return Screen<T>();
	}

	// The three rows, open or closed, with their countdown; the info button opens the details.
	[Fact]
	public void DungeonMenuShowsRowsAndDetails()
	{
		using (Main())
		{
			DungeonCellManager[] rows = { Row(0), Row(1), Row(2) };
			Assert.Equal(new[] { "Idle King Dungeon", "Solo Tournament", "Continent Tournament" }, rows.Select(r => Text(r, "m_TitleLabel")));
			Assert.Equal(new[] { "Open", "Round 1 Open", "Round 1 Open" }, rows.Select(r => Text(r, "m_CommentLabel")));
			Near(DataManager.Instance.GetTournamentOpenTime(), Text(rows[1], "m_TimeLabel").Substring(15, 8));
			Assert.Null(Program.Click("DetailBtn0", "OnClick"));
			Assert.Equal("Idle King Dungeon", DungeonDetailManager.Instance.m_Title.text);
			Assert.True(DungeonDetailManager.Instance.gameObject.activeSelf);
		}
	}

	// The menu filled again while open (on opening, on joining a round): one countdown a row.
	[Fact]
	public void DungeonRowRunsOneCountdown()
	{
		using (Main())
		{
			var row = Row(1);
			DungeonManager.Instance.ResetListView();
			var all = ((System.Collections.IList)typeof(Engine).GetField("cos", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Cast<Coroutine>();
			Assert.Single(all.Where(c => F(c, "owner") == row && !(bool)F(c, "done")));
		}
	}

	// The idle-king dungeon switches the field to its own best stage, ends by itself with that best raised,
	// the main stage comes back and the row reads done.
	[Fact]
	public void IdleKingRunEndsByItself()
	{
		using (Main())
		{
			int n = PlayerData.Instance.TotalBangchi, stage = PlayerData.Instance.Stage;
			Door(0);
			Assert.Equal(n + 1, (int)PlayerData.Instance.TotalBangchi);
			Until(() => DataManager.Instance.m_BangchiKingOpen);
			Assert.Equal(1, (int)PlayerData.Instance.Stage);
			Until(() => !DataManager.Instance.m_BangchiKingOpen);
			Assert.Equal(stage, (int)PlayerData.Instance.Stage);
			Assert.True(DataManager.Instance.BangchiMaxStage > 1);
			Assert.Equal(1, (int)DataManager.Instance.BangchiEnded);
			Assert.Equal("Done today", Text(Row(0), "m_CommentLabel"));
		}
	}

	// A restart mid-run comes back on the main stage from before the run; the row reads done during the run and after.
	[Fact]
	public void RestartMidRunKeepsTheMainStage()
	{
		using (var g = Main())
		{
			Until(() => PlayerData.Instance.Stage > 2);
			int stage = PlayerData.Instance.Stage;
			Door(0);
			Until(() => DataManager.Instance.m_BangchiKingOpen);
			Assert.Equal("Done today", Text(Row(0), "m_CommentLabel"));
			Restart(g);
			Assert.Equal(stage, (int)PlayerData.Instance.Stage);
			Assert.Equal("Done today", Text(Row(0), "m_CommentLabel"));
		}
	}

	// Friday: the personal round is closed and its door does nothing; the team round is open.
	[Fact]
	public void ClosedDayRefusesEntry()
	{
		using (Main(DayOfWeek.Friday))
		{
			Assert.Equal("Closed now", Text(Row(1), "m_CommentLabel"));
			Assert.Equal("Round 1 Open", Text(Row(2), "m_CommentLabel"));
			Door(1);
			GameFixture.RunUntil(() => false, 100);
			Assert.Equal("", DataManager.Instance.m_TournamentJoinDate);
		}
	}

	// No nation yet: the nation picker comes first, the pick goes on into the tournament.
	[Fact]
	public void JoiningWithoutNationAsksForOne()
	{
		using (Main())
		{
			DataManager.Instance.m_CountryCodePath = "";
			Door(1);
			GameFixture.RunUntil(() => false, 30);
			Assert.True(CountryManager.Instance.gameObject.activeSelf && DataManager.Instance.m_TournamentJoinDate == "");
			CountryManager.Instance.GetComponentsInChildren<CountryCellManager>()[0].GetComponent<UIButton>().OnClick();
			Assert.Null(Program.Click("OkBtn", "OnClick"));
			Until(() => DataManager.Instance.m_TournamentJoinDate != "");
			Assert.Equal("asia_1", (string)DataManager.Instance.m_CountryCodePath);
		}
	}

	// Join at stage 1; time left and rank on the HUD; the rival first in the list;
	// leaving brings stage and gold back; after the round, the result and its reward.
	[Fact]
	public void PersonalTournamentJoinRankLeaveAndReward()
	{
		using (var g = Main())
		{
			Rival(g, "personal_tournament");
			Enter(1);
			Until(() => Text(TournamentManager.Instance, "m_TournamentRankLabel") == "Ranking.2");
			Near(DataManager.Instance.m_RemainTournamentTime - ServerSource.Instance.GetCurrentTime(), Text(TournamentManager.Instance, "m_TournamentRemainTime"));

			Assert.Null(Program.Click("TournamentRankBtn", "OnClick"));
			var rank = Screen<TournamentPersonalRankManager>();
			Until(() => Shown(rank));
			var cells = rank.GetComponentsInChildren<TournamentPersonalRankCellManager>();
			Assert.Equal(new[] { "rival", "Stage 900" }, new[] { Text(cells[0], "m_UserIdLabel"), Text(cells[0], "m_StageLabel") });
			Assert.StartsWith(Text(cells[1], "m_UserIdLabel").TrimEnd('.'), PlayerData.Instance.id);   // long names end in "..."

			Assert.Null(Program.Click("PRankExitBtn", "OnClick"));
			Assert.Null(Program.Click("OkBtn", "OnClick"));
			Until(() => DataManager.Instance.m_ExitTournament);
			Assert.Equal(50, (int)PlayerData.Instance.Stage);
			Assert.Equal(12345, (double)PlayerData.Instance.Gold, 0);

			EndRound(g);
			var res = Result<TournamentPersonalResultManager>();
			Assert.EndsWith("Ranking.2", Text(res, "m_GroupLabel"));
			Assert.Equal("1,400", Text(res, "m_RewardDiaCntLabel"));   // 700, doubled: the tournament event runs
			Assert.Null(Program.Click("PResultRewardBtn", "OnClick"));   // the table by rank
			var p = Screen<TournamentPersonalReawrdManager>().GetComponentsInChildren<TournamentPersonalRewardCellManager>();
			Assert.Equal(new[] { "1", "2", "3", "4~10", "11~20" }, p.Take(5).Select(c => Text(c, "m_NoLabel")));
			Assert.Equal(new[] { "2000", "1400", "1000", "600", "200" }, p.Take(5).Select(c => Text(c, "m_DiaCntLabel")));
			int dia = PlayerData.Instance.Dia;
			Assert.Null(Program.Click("PResultAcquireBtn", "OnClick"));
			Until(Rewarded);
			Assert.Equal(dia + 1400, (int)PlayerData.Instance.Dia);
		}
	}

	// The game closes mid-round and starts again still in it (timer, stage); the round ends while it is
	// closed again, and the next start leads to the result, whose reward is claimed.
	[Fact]
	public void TournamentLastsAcrossRestarts()
	{
		using (var g = Main())
		{
			PlayerData.Instance.NewTuto = 13;   // past the tutorial: the start reads the tournament state
			Enter(1);
			GameFixture.RunUntil(() => false, 300);
			int stage = PlayerData.Instance.Stage;
			Restart(g);
			Assert.True(DataManager.Instance.m_PlayingTournament);
			Near(DataManager.Instance.m_RemainTournamentTime - ServerSource.Instance.GetCurrentTime(), Text(TournamentManager.Instance, "m_TournamentRemainTime"));
			Assert.Equal(stage, (int)PlayerData.Instance.Stage);

			Clock(g, DataManager.Instance.m_RemainTournamentTime - Clock(g, 0) + 86400);
			Restart(g);
			int dia = PlayerData.Instance.Dia;
			Assert.Equal("2,000", Text(Result<TournamentPersonalResultManager>(), "m_RewardDiaCntLabel"));
			Assert.Null(Program.Click("PResultAcquireBtn", "OnClick"));
			Until(Rewarded);
			Assert.Equal(dia + 2000, (int)PlayerData.Instance.Dia);
		}
	}

	// Two claims of one reward (the round ended while in play, the first rank): paid once.
	[Fact]
	public void RewardIsClaimedOnce()
	{
		using (var g = Main())
		{
			Enter(1);
			EndRound(g);
			var res = Result<TournamentPersonalResultManager>();
			int dia = PlayerData.Instance.Dia;
			res.OnClickAcquireBtn();
			res.OnClickAcquireBtn();
			Until(Rewarded);
			GameFixture.RunUntil(() => false, 30);
			Assert.Equal(dia + 2000, (int)PlayerData.Instance.Dia);
		}
	}

	// Teams (one a nation) ranked by stage, a team's members, the team result and its reward.
	[Fact]
	public void TeamTournamentRanksTeamsAndRewards()
	{
		using (var g = Main())
		{
			Rival(g, "team");
			Enter(2);
			Assert.Null(Program.Click("TournamentRankBtn", "OnClick"));
			var rank = Screen<TournamentTeamRankManager>();
			Until(() => Shown(rank));
			Assert.Equal("[1 Group] Asia Team 3", Text(rank, "m_GroupLabel"));
			var cells = rank.GetComponentsInChildren<TournamentTeamRankCellManager>();
			Assert.Equal(new[] { "Europe [8C8C8CFF]Team 2[-]", "Asia [8C8C8CFF]Team 3[-]" }, cells.Select(c => Text(c, "m_TeamIdLabel")));
			cells[1].OnClickFindButton();
			var group = Screen<TournamentTeamRankByGroupManager>();
			Until(() => Shown(group));
			Assert.Single(group.GetComponentsInChildren<TournamentTeamRankByGroupCellManager>());

			EndRound(g);
			var res = Result<TournamentTeamResultManager>();
			Assert.EndsWith("Asia Team 3 / Ranking.2", Text(res, "m_GroupLabel"));
			Assert.Equal("1,000", Text(res, "m_RewardDiaCntLabel"));
			Assert.Null(Program.Click("TResultRewardBtn", "OnClick"));
			var t = Screen<TournamentTeamRewardManager>().GetComponentsInChildren<TournamentTeamRewardCellManager>();
			Assert.Equal(new[] { "1600", "1000", "600", "200", "200" }, t.Take(5).Select(c => Text(c, "m_DiaCntLabel")));
			int dia = PlayerData.Instance.Dia;
			Assert.Null(Program.Click("TResultAcquireBtn", "OnClick"));
			Until(Rewarded);
			Assert.Equal(dia + 1000, (int)PlayerData.Instance.Dia);
		}
	}
}
