// Daily login: the day's resets, the "while you were away" reward, the idle overlay and the block popup.
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DailyTests
{
	static void Start(GameFixture g)
	{
		PlayerPrefs.Save();
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => IdleGameManager.Instance != null && IdleGameManager.Instance.cpopup != null && SpecialAttendManager.Instance != null));
		GameFixture.RunUntil(() => false, 3);
	}

	// A call to the server stand-in (its admin calls); the reply's text.
	static string Post(GameFixture g, string call) =>
		new HttpClient().PostAsync(g.Server.Urls.First() + "/" + call, null).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;

	// A first session below its best stage (what the time away replays), left once the game has noted the time; then seconds pass on the server.
	static void Away(GameFixture g, int seconds)
	{
		PlayerData.Instance.BestStage = 100;
		Assert.True(GameFixture.RunUntil(() => DataManager.Instance.OffLineTime > 0, 600));
		Post(g, "admin/clock?add_seconds=" + seconds);
		Start(g);
	}

	static string Text(string label) => Engine.Find(label).GetComponent<UILabel>().text;

	// The next day's start resets the daily missions and the free spin and shows the offline reward; claiming adds the shown amounts.
	[Fact]
	public void NextDayResetsDailiesAndPaysOfflineReward()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			PlayerData.Instance.KSwordLV = 1;
			Start(g);
			GameDataManager.UpdateMission(GameDataManager.GetUserQuestByType("D")[0].NO, "D", null);
			PlayerData.Instance.RouletteFree = 1;
			Start(g);
			Assert.Equal(1, (int)PlayerData.Instance.RouletteFree);
			Away(g, 86400);
			Assert.Equal(0, (int)PlayerData.Instance.RouletteFree);
			Assert.All(GameDataManager.GetUserQuestByType("D"), q => Assert.Equal(0, q.CNT));
			Assert.NotNull(Object.FindObjectOfType<LoginManager>());
			string dia = Text("m_DiaLabel"), key = Text("m_KeyLabel"), gold = Text("m_GoldLabel");
			var pd = PlayerData.Instance;
			int d0 = pd.Dia; double k0 = pd.Key, g0 = pd.Gold;
			Assert.Null(Program.Click("LoginOkBtn", "OnClick"));
			Assert.Null(Program.Click("ConfirmBtn", "OnClick"));
			Assert.Equal(dia, StringManager.Instance.AddComma(pd.Dia - d0));
			Assert.Equal(key, IdleGameManager.Instance.abcprint.Calcul(pd.Key - k0));
			Assert.Equal(gold, IdleGameManager.Instance.abcprint.Calcul(pd.Gold - g0));
			Assert.True(pd.Gold > g0);
			Assert.Null(Object.FindObjectOfType<LoginManager>());
		}
	}

	// The monthly pack's daily half: the day after it is bought (a credit only a test delivers), the login pays its 120 honor and shows the days left.
	[Fact]
	public void MonthPackPaysDailyHonor()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			string id = PlayerData.Instance.id;
			string r = g.Credit("month1");
			Post(g, "receipt_cloud_new.php?item=month1&id=" + id + "&transactionID=" + r);
			Post(g, "admin/clock?add_seconds=86400");
			int honor = PlayerData.Instance.Honor;
			Start(g);
			Assert.True(GameFixture.RunUntil(() => PlayerData.Instance.Honor == honor + 120, 600));
			Assert.Equal(string.Format(StringManager.Instance.GetString("str_day_left"), 28), Text("Label_Month1"));
		}
	}

	// The ad button: the claim adds twice the shown amounts, once (a later popup's close button doesn't pay it again); the auto-advance toggle switches.
	[Fact]
	public void AdDoublesOfflineRewardOnce()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			Away(g, 3600);
			string dia = Text("m_DiaLabel"), key = Text("m_KeyLabel"), gold = Text("m_GoldLabel");
			Assert.Null(Program.Click("LoginAutoBtn", "OnClick"));
			Assert.False(PlayerData.Instance.LoginAutoActive);
			Assert.True(Engine.Find("AutoOff") != null && Engine.Find("AutoOn") == null);
			var pd = PlayerData.Instance;
			int d0 = pd.Dia; double k0 = pd.Key, g0 = pd.Gold;
			Assert.Null(Program.Click("LoginAdBtn", "OnClick"));
			Assert.Null(Program.Click("ConfirmBtn", "OnClick"));
			Assert.Equal(int.Parse(dia) * 2, pd.Dia - d0);
			Assert.Equal(key, IdleGameManager.Instance.abcprint.Calcul((pd.Key - k0) / 2));
			Assert.Equal(gold, IdleGameManager.Instance.abcprint.Calcul((pd.Gold - g0) / 2));
			Assert.True(pd.Gold > g0);
			int d1 = pd.Dia; double g1 = pd.Gold;
			Assert.Null(Program.Click("AttendIconBtn", "OnClick"));
			Assert.Null(Program.Click("XBtn", "OnClick"));
			Assert.Equal(d1, (int)pd.Dia);
			Assert.Equal(g1, (double)pd.Gold);
		}
	}

	// After five idle minutes the overlay counts kills and gold; closing it clears its counters and keeps the gold.
	[Fact]
	public void IdleOverlayCountsAndCloses()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			SpecialAttendManager.Instance.Hide();
			PlayerData.Instance.BangChiTime = 299.9f;
			Assert.True(GameFixture.RunUntil(() => PlayerData.Instance.BangChiKillCnt >= 2));
			Assert.Equal(string.Format(StringManager.Instance.GetString("str_bangchi_monster"), PlayerData.Instance.BangChiKillCnt.ToString()), Text("Label_KillCnt"));
			Assert.Equal(IdleGameManager.Instance.abcprint.Calcul(PlayerData.Instance.BangChiGold), Text("Label_GetGold"));
			double gold = PlayerData.Instance.Gold;
			Assert.Null(Program.Click("NoBangChiBtn", "OnClick"));
			Assert.Null(Engine.Find("BangChi"));
			Assert.Equal(0, (int)PlayerData.Instance.BangChiKillCnt);
			Assert.Equal(gold, (double)PlayerData.Instance.Gold);
		}
	}

	// A user the server lists as blocked gets the block popup (the game stops); its center button writes to support.
	[Fact]
	public void BlockedUserGetsBlockPopup()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			Assert.Null(Engine.Find("BlockPopup"));
			Post(g, "admin/block?user=" + (string)PlayerData.Instance.id);
			Start(g);
			Assert.True(GameFixture.RunUntil(() => Engine.Find("BlockPopup") != null, 600));
			Assert.Equal(0f, Time.timeScale);
			Assert.Null(Program.Click("CenterBtn", "OnClick"));
			Assert.StartsWith("mailto:support@studio.example?subject=", Application.LastOpenedURL);
		}
	}
}
