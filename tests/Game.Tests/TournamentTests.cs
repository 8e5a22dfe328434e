// Dungeon and tournaments (issue 15): the dungeon menu, the idle-king dungeon, personal and team tournaments against the server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class TournamentTests
{
	// The server clock moved to the next given weekday (both tournaments run on Tuesdays), then the game started up to the main screen.
	static GameFixture Main(DayOfWeek day = DayOfWeek.Tuesday)
	{
		var g = new GameFixture();
		Clock(g, ((int)day - (int)DateTime.UtcNow.DayOfWeek + 7) % 7 * 86400);
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene" && Enemy.Instance != null && Enemy.Instance.EnemyLive));
		GameFixture.RunUntil(() => SpecialAttendManager.Instance != null && SpecialAttendManager.Instance.gameObject.activeSelf, 300);
		SpecialAttendManager.Instance.Hide();
		CPopup p = IdleGameManager.Instance.cpopup;   // the running events' notices, one after another
		while (GameFixture.RunUntil(() => p._isActive && p._title.text == "Event", 100)) Assert.Null(Program.Click("ConfirmBtn", "OnClick"));
		return g;
	}

	static JsonElement Post(GameFixture g, string path, params string[] kv)
	{
		var form = new Dictionary<string, string>();
		for (int i = 0; i < kv.Length; i += 2) form[kv[i]] = kv[i + 1];
		using (var c = new HttpClient())
			return JsonDocument.Parse(c.PostAsync(g.Server.Urls.First() + path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result).RootElement;
	}

	static long Clock(GameFixture g, long seconds) => Post(g, "/admin/clock?add_seconds=" + seconds).GetProperty("time").GetInt64();

	// The tournament time runs out: the server clock goes past the round's end and the game syncs with it.
	static void EndRound(GameFixture g)
	{
		Clock(g, DataManager.Instance.m_RemainTournamentTime - Clock(g, 0) + 5);
		ServerSource.Instance.GetTime(null, IdleGameManager.Instance.cpopup);
	}

	// A second player in the round, at the given stage.
	static void Rival(GameFixture g, string kind, string id, string nation, int stage)
	{
		Post(g, "/idle_data/register_user.php", "user_id", id, "nation", nation);
		string date = Post(g, "/dungeon/" + kind + "/join_tournament.php", "user_id", id, "nation", nation, "user_data", "{\"stage\":9}").GetProperty("join_date").GetString();
		Post(g, kind == "team" ? "/dungeon/team/rank/rank_tournament.php" : "/dungeon/personal_tournament/rank_tournament.php", "user_id", id, "stage", stage.ToString(), "join_date", date);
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

	static void Near(float secs, string hhmmss) => Assert.InRange(TimeSpan.Parse(hhmmss).TotalSeconds, secs - 2, secs + 2);
	static string Text(Component c, string child) => c.transform.Find(child).GetComponent<UILabel>().text;

	// Joins through the row's door with a nation chosen; the run restarts at stage 1, then the field is set up again.
	static void Enter(int row)
	{
		DataManager.Instance.m_CountryCodePath = "asia_3";
		PlayerData.Instance.Stage = 50;
		PlayerData.Instance.Gold = 12345;
		Door(row);
		Assert.True(GameFixture.RunUntil(() => DataManager.Instance.m_TournamentJoinDate != ""));
		Assert.Equal(1, (int)PlayerData.Instance.Stage);
		Assert.Equal(0, (double)PlayerData.Instance.Gold, 0);
		Assert.True(GameFixture.RunUntil(() => Engine.Find("m_TournamentStageBase") != null));
	}

	static bool Rewarded() => IdleGameManager.Instance.cpopup._isActive && IdleGameManager.Instance.cpopup._msg.text == "Reward received!";
	static T Screen<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
	static bool Shown(Component c) => c != null && c.transform.Find("m_MainObj").gameObject.activeSelf;

	// J70: the three rows with their open/closed state and countdown; the info button opens the details.
	[Fact]
	public void DungeonMenuShowsRowsAndDetails()
	{
		using (Main())
		{
			DungeonCellManager[] rows = { Row(0), Row(1), Row(2) };
			Assert.Equal(new[] { "Idle King Dungeon", "Solo Tournament", "Continent Tournament" }, rows.Select(r => Text(r, "m_TitleLabel")));
			Assert.Equal(new[] { "Open", "Round 1 Open", "Round 1 Open" }, rows.Select(r => Text(r, "m_CommentLabel")));
			Assert.All(rows, r => Assert.True(r.GetComponentInChildren<UIButton>().enabled));
			Near(DataManager.Instance.GetTournamentOpenTime(), Text(rows[1], "m_TimeLabel").Substring(15, 8));
			Assert.Null(Program.Click("DetailBtn0", "OnClick"));
			Assert.Equal("Idle King Dungeon", DungeonDetailManager.Instance.m_Title.text);
			Assert.True(DungeonDetailManager.Instance.gameObject.activeSelf);
		}
	}

	// J71: the idle-king dungeon keeps the field's stage and opens.
	[Fact]
	public void IdleKingDungeonEnters()
	{
		using (Main())
		{
			int n = PlayerData.Instance.TotalBangchi, stage = PlayerData.Instance.Stage;
			Door(0);
			Assert.True(GameFixture.RunUntil(() => DataManager.Instance.m_BangchiKingOpen));
			Assert.Equal(n + 1, (int)PlayerData.Instance.TotalBangchi);
			Assert.Equal(stage, (int)DataManager.Instance.BangchiStage);
		}
	}

	// A Friday: the personal round is closed, its door does nothing; the team round is open.
	[Fact]
	public void ClosedDayRefusesEntry()
	{
		using (Main(DayOfWeek.Friday))
		{
			Assert.Equal("Closed now", Text(Row(1), "m_CommentLabel"));
			Assert.Equal("bottom_5_off ", Row(1).transform.Find("m_DoorIcon").GetComponent<UISprite>().spriteName);
			Assert.Equal("Round 1 Open", Text(Row(2), "m_CommentLabel"));
			Door(1);
			GameFixture.RunUntil(() => false, 100);
			Assert.False(DataManager.Instance.m_PlayingTournament);
			Assert.Equal("", DataManager.Instance.m_TournamentJoinDate);
		}
	}

	// No nation yet: the door opens the nation picker first; the pick goes on into the tournament.
	[Fact]
	public void JoiningWithoutNationAsksForOne()
	{
		using (Main())
		{
			DataManager.Instance.m_CountryCodePath = "";
			Door(1);
			GameFixture.RunUntil(() => false, 30);
			Assert.True(CountryManager.Instance.gameObject.activeSelf);
			Assert.Equal("", DataManager.Instance.m_TournamentJoinDate);
			CountryManager.Instance.GetComponentsInChildren<CountryCellManager>()[0].GetComponent<UIButton>().OnClick();
			Assert.Null(Program.Click("OkBtn", "OnClick"));
			Assert.True(GameFixture.RunUntil(() => DataManager.Instance.m_TournamentJoinDate != ""));
			Assert.Equal("asia_1", (string)DataManager.Instance.m_CountryCodePath);
			Assert.False(CountryManager.Instance.gameObject.activeSelf);
		}
	}

	// J72, J73, J75, J74, J77: join at stage 1, time left and rank on the HUD, the rank list with the rival first,
	// leave with stage and gold back, then the result and its reward.
	[Fact]
	public void PersonalTournamentJoinRankLeaveAndReward()
	{
		using (var g = Main())
		{
			Rival(g, "personal_tournament", "rival", "europe_2", 900);
			Enter(1);
			Assert.True(GameFixture.RunUntil(() => Text(TournamentManager.Instance, "m_TournamentRankLabel") == "Ranking.2"));
			Near(DataManager.Instance.m_RemainTournamentTime - ServerSource.Instance.GetCurrentTime(), Text(TournamentManager.Instance, "m_TournamentRemainTime"));

			Assert.Null(Program.Click("TournamentRankBtn", "OnClick"));
			var rank = Screen<TournamentPersonalRankManager>();
			Assert.True(GameFixture.RunUntil(() => Shown(rank)));
			var cells = rank.GetComponentsInChildren<TournamentPersonalRankCellManager>();
			Assert.Equal(2, cells.Length);
			Assert.Equal("rival", Text(cells[0], "m_UserIdLabel"));
			Assert.Equal("Stage 900", Text(cells[0], "m_StageLabel"));
			Assert.StartsWith(Text(cells[1], "m_UserIdLabel").TrimEnd('.'), PlayerData.Instance.id);

			Assert.Null(Program.Click("PRankExitBtn", "OnClick"));
			Assert.Null(Program.Click("OkBtn", "OnClick"));
			Assert.True(GameFixture.RunUntil(() => DataManager.Instance.m_ExitTournament));
			Assert.Equal(50, (int)PlayerData.Instance.Stage);
			Assert.Equal(12345, (double)PlayerData.Instance.Gold, 0);
			Assert.True(GameFixture.RunUntil(() => !DataManager.Instance.m_PlayingTournament));

			EndRound(g);
			Assert.True(GameFixture.RunUntil(() => Screen<TournamentPersonalResultManager>() != null && Text(Screen<TournamentPersonalResultManager>(), "m_RewardDiaCntLabel") != ""));
			var res = Screen<TournamentPersonalResultManager>();
			Assert.EndsWith("Ranking.2", Text(res, "m_GroupLabel"));
			Assert.Equal("1,400", Text(res, "m_RewardDiaCntLabel"));   // 700, doubled: the tournament event runs
			int dia = PlayerData.Instance.Dia;
			Assert.Null(Program.Click("PResultAcquireBtn", "OnClick"));
			Assert.True(GameFixture.RunUntil(Rewarded));
			Assert.Equal(dia + 1400, (int)PlayerData.Instance.Dia);
		}
	}

	// The round ends while still in play: the reward is paid once (a second claim is refused), then the stats saved at join come back.
	[Fact]
	public void RewardIsClaimedOnce()
	{
		using (var g = Main())
		{
			Enter(1);
			EndRound(g);
			Assert.True(GameFixture.RunUntil(() => Engine.Find("PResultAcquireBtn") != null && Text(Screen<TournamentPersonalResultManager>(), "m_RewardDiaCntLabel") != ""));
			var res = Screen<TournamentPersonalResultManager>();
			int dia = PlayerData.Instance.Dia;
			res.OnClickAcquireBtn();
			res.OnClickAcquireBtn();
			Assert.True(GameFixture.RunUntil(Rewarded));
			Assert.Null(Program.Click("ConfirmBtn", "OnClick"));
			Assert.True(GameFixture.RunUntil(() => DataManager.Instance.m_ExitTournament));
			Assert.Equal(dia + 2000, (int)PlayerData.Instance.Dia);
			Assert.Equal(50, (int)PlayerData.Instance.Stage);
		}
	}

	// J76, J78: teams by nation ranked by their stages, one team's members, then the team result and its reward.
	[Fact]
	public void TeamTournamentRanksTeamsAndRewards()
	{
		using (var g = Main())
		{
			Rival(g, "team", "rival", "europe_2", 900);
			Enter(2);
			Assert.Null(Program.Click("TournamentRankBtn", "OnClick"));
			var rank = Screen<TournamentTeamRankManager>();
			Assert.True(GameFixture.RunUntil(() => Shown(rank)));
			Assert.Equal("[1 Group] Asia Team 3", Text(rank, "m_GroupLabel"));
			var cells = rank.GetComponentsInChildren<TournamentTeamRankCellManager>();
			Assert.Equal(new[] { "Europe [8C8C8CFF]Team 2[-]", "Asia [8C8C8CFF]Team 3[-]" }, cells.Select(c => Text(c, "m_TeamIdLabel")));
			cells[1].OnClickFindButton();
			var group = Screen<TournamentTeamRankByGroupManager>();
			Assert.True(GameFixture.RunUntil(() => Shown(group)));
			Assert.Single(group.GetComponentsInChildren<TournamentTeamRankByGroupCellManager>());

			EndRound(g);
			Assert.True(GameFixture.RunUntil(() => Screen<TournamentTeamResultManager>() != null && Text(Screen<TournamentTeamResultManager>(), "m_RewardDiaCntLabel") != ""));
			var res = Screen<TournamentTeamResultManager>();
			Assert.EndsWith("Asia Team 3 / Ranking.2", Text(res, "m_GroupLabel"));
			Assert.Equal("1,000", Text(res, "m_RewardDiaCntLabel"));
			int dia = PlayerData.Instance.Dia;
			Assert.Null(Program.Click("TResultAcquireBtn", "OnClick"));
			Assert.True(GameFixture.RunUntil(Rewarded));
			Assert.Equal(dia + 1000, (int)PlayerData.Instance.Dia);
		}
	}

	// J79: the reward tables by rank, doubled while the tournament event runs.
	[Fact]
	public void RewardTablesByRank()
	{
		using (Main())
		{
			IdleGameManager.Instance.ShowTournamentPersonalRewardList();
			var p = Screen<TournamentPersonalReawrdManager>().GetComponentsInChildren<TournamentPersonalRewardCellManager>();
			Assert.Equal(new[] { "1", "2", "3", "4~10", "11~20" }, p.Take(5).Select(c => Text(c, "m_NoLabel")));
			Assert.Equal(new[] { "2000", "1400", "1000", "600", "200" }, p.Take(5).Select(c => Text(c, "m_DiaCntLabel")));
			IdleGameManager.Instance.ShowTournamentTeamRewardList();
			var t = Screen<TournamentTeamRewardManager>().GetComponentsInChildren<TournamentTeamRewardCellManager>();
			Assert.Equal(new[] { "1600", "1000", "600", "200" }, t.Take(4).Select(c => Text(c, "m_DiaCntLabel")));
			Assert.Equal(10, t.Length);
		}
	}
}
