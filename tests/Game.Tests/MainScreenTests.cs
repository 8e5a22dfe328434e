// The main screen: the fight moves the stage and gold on, level-up-all spends the heroes' prices, the start-up server chain.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Routing;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class MainScreenTests
{
	// Started through the host's tables up to the main screen, with the login popup (special attendance, it stops time) closed.
	static void EnterMain(GameFixture g)
	{
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene" && Enemy.Instance != null && Enemy.Instance.EnemyLive));
		GameFixture.RunUntil(() => SpecialAttendManager.Instance != null && SpecialAttendManager.Instance.gameObject.activeSelf, 300);
		if (SpecialAttendManager.Instance != null && SpecialAttendManager.Instance.gameObject.activeSelf) SpecialAttendManager.Instance.Hide();
	}

	static string Label(string name)
	{
		return Engine.Find(name).GetComponent<UILabel>().text;
	}

	[Fact]
	public void FightRaisesStageAndGold()
	{
		using (var g = new GameFixture())
		{
			EnterMain(g);
			int stage = PlayerData.Instance.Stage;
			double gold = PlayerData.Instance.Gold;
			string stageLabel = Label("Label_Stage");
			Assert.True(GameFixture.RunUntil(() => PlayerData.Instance.Stage >= stage + 3));
			Assert.True(PlayerData.Instance.Gold > gold);
			Assert.True(PlayerData.Instance.BestStage >= PlayerData.Instance.Stage);
			Assert.NotEqual(stageLabel, Label("Label_Stage"));
			Assert.Equal(IdleGameManager.Instance.abcprint.Calcul(PlayerData.Instance.Gold), Label("Label_Gold"));
		}
	}

	// A level-1 knight at stage 60 falls to the first blow (its loss floats up in the fallen hero's pool); the team's
	// fall is counted, the stage steps back one below the best, and the team stands again with the next monster.
	[Fact]
	public void TeamFallsStepsBackAndRevives()
	{
		using (var g = new GameFixture())
		{
			EnterMain(g);
			PlayerData pd = PlayerData.Instance;
			pd.Stage = 60;
			pd.BestStage = 60;
			int falls = pd.TotalAllDie;
			Assert.True(GameFixture.RunUntil(() => pd.TotalAllDie == falls + 1));
			int stage = pd.Stage;
			Assert.True(stage >= 59);
			Assert.Equal(stage + 1, (int)pd.BestStage);
			Assert.False(Enemy.Instance.knight.m_Attack);
			Assert.Equal(IdleGameManager.Instance.abcprint.Calcul(Math.Pow(1.15, stage)), Label("H2Font"));
			Assert.True(GameFixture.RunUntil(() => Enemy.Instance.EnemyLive));
			Assert.True(Enemy.Instance.knight.m_Attack);
			Assert.Equal(stage, (int)pd.Stage);
			Assert.Contains(stage.ToString(), Label("Label_Stage"));
		}
	}

	// Gems won (the special attendance's first day) show on the HUD's gem label at once.
	[Fact]
	public void GemLabelFollowsGemsWon()
	{
		using (var g = new GameFixture())
		{
			EnterMain(g);
			int dia = PlayerData.Instance.Dia;
			Assert.Null(Program.Click("IdleGameManager", "OpenSpecialAttend"));
			Assert.Null(Program.Click("SpecialGetBtn", "OnClick"));
			Assert.Equal(dia + 300, (int)PlayerData.Instance.Dia);
			Assert.Equal(PlayerData.Instance.Dia.ToString("###,###"), Label("Label_Dia"));
		}
	}

	[Fact]
	public void LevelUpAllSpendsTheHeroesPrices()
	{
		using (var g = new GameFixture())
		{
			EnterMain(g);
			PlayerData pd = PlayerData.Instance;
			pd.KPower = 3; pd.SPower = 2; pd.APower = 1; pd.WPower = 1; pd.DPower = 1;
			pd.Gold = 1e6;
			Hero[] team = Enemy.Instance.Team;
			foreach (Hero h in team) h.DataSetting();
			double price = team.Sum(h => h.GoldCost());
			int[] levels = team.Select(h => h.Lv).ToArray();

			Assert.Null(Program.Click("HomeTeam", "Btn_AllLvUp"));
			Assert.Equal(1e6 - price, (double)pd.Gold, 6);
			for (int i = 0; i < 5; i++) Assert.Equal(levels[i] + 1, team[i].Lv);
			Assert.Equal("LV.4", team[0].m_LvLabel.text);

			pd.Gold = 1;
			Assert.Null(Program.Click("HomeTeam", "Btn_AllLvUp"));
			Assert.Equal(1, (double)pd.Gold);
			Assert.Equal(levels[0] + 1, team[0].Lv);
		}
	}

	// Pet shop (all pets owned), revival (stage 101), options and post open their prefabs.
	[Fact]
	public void PopupsOpen()
	{
		using (var g = new GameFixture())
		{
			EnterMain(g);
			PlayerData pd = PlayerData.Instance;
			pd.KPet = 1; pd.SPet = 1; pd.APet = 1; pd.WPet = 1; pd.DPet = 1;
			pd.Stage = 101;
			foreach (string open in new[] { "OpenPetShop", "OpenRebirth", "OpenOption", "OpenPost" }) Assert.Null(Program.Click("IdleGameManager", open));
			foreach (string screen in new[] { "PetShop", "Revival", "Option", "Post" }) Assert.NotNull(Engine.Find(screen));
			Assert.True(DataManager.Instance.m_RebirthActive && DataManager.Instance.m_PostActive);
		}
	}

	[Fact]
	public void ServerChainRegistersAndUploadsStats()
	{
		using (var g = new GameFixture())
		{
			EnterMain(g);
			Assert.True(GameFixture.RunUntil(() => PlayerData.Instance.BestStage >= 3));
			int best = PlayerData.Instance.BestStage;
			g.StartGame();
			Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene"));
			string id = PlayerData.Instance.id;
			User u = null;
			Assert.True(GameFixture.RunUntil(() => (u = ServerUser(g, id)) != null && u.Stage >= best));
			Assert.Equal((string)PlayerData.Instance.m_GameVersion, u.Version);
			Assert.Equal(Application.systemLanguage.ToString(), u.Nation);
			Assert.True(u.Stage <= PlayerData.Instance.BestStage);
			Assert.Equal((int)PlayerData.Instance.Dia, u.Dia);
			Assert.Equal((int)PlayerData.Instance.Rebirth, u.Rebirth);
			Assert.Matches(@"^\d+\.\d+\.\d+$", u.PlayTime);
		}
	}

	// The server keeps its state inside its route handlers' closures: found there by reflection.
	static User ServerUser(GameFixture g, string id)
	{
		foreach (EndpointDataSource ds in ((IEndpointRouteBuilder)g.Server).DataSources)
		{
			FieldInfo f = ds.GetType().GetField("_routeEntries", BindingFlags.Instance | BindingFlags.NonPublic);
			if (f == null) continue;
			foreach (object entry in (IEnumerable)f.GetValue(ds))
			{
				Delegate handler = (Delegate)entry.GetType().GetProperty("RouteHandler").GetValue(entry);
				State st = Find(handler.Target, 0);
				if (st != null) lock (st) return st.Users.ContainsKey(id) ? st.Users[id] : null;
			}
		}
		return null;
	}

	static State Find(object o, int depth)
	{
		if (o == null || depth > 3) return null;
		if (o is State s) return s;
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			if (!f.FieldType.IsValueType && f.FieldType != typeof(string))
			{
				State r = Find(f.GetValue(o), depth + 1);
				if (r != null) return r;
			}
		return null;
	}
}
