// Roulette and rewarded ads: spins won at the slot the wheel stops on, the ads panel and HUD button, the ad service, Tapjoy.
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class RouletteTests
{
	// Sprite of a prize -> Item.m_Time index of its buff (the misses give none).
	static readonly string[] Buffs = { "roulette_1", "roulette_2", "roulette_5", "roulette_6", "roulette_7", "roulette_18" };

	static GameFixture Main()
	{
		var g = new GameFixture();
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => IdleGameManager.Instance != null && IdleGameManager.Instance.cpopup != null && SpecialAttendManager.Instance != null));
		GameFixture.RunUntil(() => false, 3);
		SpecialAttendManager.Instance.Hide();
		return g;
	}

	static int Dia => PlayerData.Instance.Dia;
	static RouletteManager Roulette()
	{
		PlayerData.Instance.BestStage = 40;
		IdleGameManager.Instance.OpenRoulette();
		GameFixture.RunUntil(() => false, 2);
		return UnityEngine.Object.FindObjectOfType<RouletteManager>();
	}

	// One spin to its end; the slot is the one the pointer faces after the wheel's turn (slot n + 1 sits n * 45° from the top).
	static void Spin(RouletteManager rm)
	{
		float[] before = (float[])Item.Instance.m_Time.Clone();
		Assert.Null(Program.Click("RouletteStartBtn", "OnClick"));
		Assert.Equal("roullette_face2", rm.m_CharacterSprite.spriteName);
		// Frames of 1/40 s: at 1/30 s the wheel's turn would end right between two slots.
		for (int i = 0; i < 400 && rm.m_CharacterSprite.spriteName != "roullette_face1"; i++) Engine.Step(0.025f);
		float z = rm.m_RotatePanel.transform.localEulerAngles.z;
		int slot = ((int)Math.Round(-z / 45) % 8 + 8) % 8 + 1;
		Assert.Equal(slot, (int)DataManager.Instance.m_RouletteIdx);
		int buff = Array.IndexOf(Buffs, rm.m_RewardPath[slot - 1].spriteName);
		for (int i = 0; i < Buffs.Length; i++) Assert.Equal(i == buff, Item.Instance.m_Time[i] > before[i]);
	}

	// The first spin is free; the next follows an ad and starts the 30-minute wait.
	[Fact]
	public void SpinsGrantTheSlotsBuffThenWait()
	{
		using (Main())
		{
			RouletteManager rm = Roulette();
			Spin(rm);
			Assert.Equal(0, (int)DataManager.Instance.m_RouletteTimer);
			Assert.True(rm.transform.Find("RouletteStartBtn/Ad").gameObject.activeSelf);
			Spin(rm);
			Assert.Equal(2, (int)PlayerData.Instance.RouletteFree);
			Assert.InRange((int)DataManager.Instance.m_RouletteTimer, 1790, 1800);
		}
	}

	// A spin asked for during the wait: nothing turns, nothing is counted.
	[Fact]
	public void SpinDuringCooldownIsRefused()
	{
		using (Main())
		{
			PlayerData.Instance.RouletteFree = 2;
			DataManager.Instance.m_RouletteTimer = 1800;
			RouletteManager rm = Roulette();
			Assert.Null(Program.Click("RouletteStartBtn", "OnClick"));
			GameFixture.RunUntil(() => false, 30);
			Assert.Equal(2, (int)PlayerData.Instance.RouletteFree);
			Assert.Equal(0f, rm.m_RotatePanel.transform.localEulerAngles.z);
			Assert.Equal("roullette_face1", rm.m_CharacterSprite.spriteName);
		}
	}

	// The panel's gem row: after the version check the ad plays, the notice pays, its close starts the 10-minute wait the row shows.
	[Fact]
	public void PanelAdPaysGemsAndStartsCooldown()
	{
		using (Main())
		{
			int dia = Dia;
			Assert.Null(Program.Click("AdsPanelBtn", "OnClick"));
			Assert.Null(Program.Click("PlayBtn", "OnClick"));
			Assert.True(GameFixture.RunUntil(() => Notice.Instance.m_Window.activeSelf));
			Assert.True(Dia > dia);
			Assert.Equal("+" + (Dia - dia), Notice.Instance.m_Msg.text);
			Notice.Instance.Btn_Close();
			Assert.Equal(600, (int)PlayerData.Instance.ShopRaward);
			Assert.Equal("10:00", Engine.Find("PlayBtn").GetComponentInChildren<UILabel>().text);
		}
	}

	// An ad asked for during its wait: the row refuses; the HUD's TV button passes on to the honor ad.
	[Fact]
	public void AdDuringCooldownIsRefused()
	{
		using (Main())
		{
			PlayerData.Instance.ShopRaward = 600;
			int dia = Dia, honor = PlayerData.Instance.Honor;
			Assert.Null(Program.Click("AdsPanelBtn", "OnClick"));
			Assert.Null(Program.Click("PlayBtn", "OnClick"));
			Assert.False(GameFixture.RunUntil(() => Notice.Instance.m_Window.activeSelf, 100));
			Assert.Equal(dia, Dia);
			Assert.Null(Program.Click("IdleGameManager", "OpenAds"));
			Notice.Instance.Btn_Close();
			Assert.True(PlayerData.Instance.Honor > honor);
			Assert.Equal(1200, (int)PlayerData.Instance.ShopRaward2);
		}
	}

	// The panel's three rows and the roulette's ad spin tapped while no ad can play: no gems, honor, boost, cooldown or spin.
	[Fact]
	public void NoAdReadyGrantsNothing()
	{
		using (Main())
		{
			Together.TGSDK.Ready = false;
			try
			{
				int dia = Dia, honor = PlayerData.Instance.Honor;
				Assert.Null(Program.Click("AdsPanelBtn", "OnClick"));
				foreach (string b in new[] { "PlayBtn#1", "PlayBtn#2", "PlayBtn#3" }) Assert.Null(Program.Click(b, "OnClick"));
				GameFixture.RunUntil(() => false, 100);
				Assert.Equal(new[] { dia, honor }, new[] { Dia, (int)PlayerData.Instance.Honor });
				Assert.Equal(0f, Item.Instance.m_Time[5]);
				Assert.Equal(0, PlayerData.Instance.ShopRaward + PlayerData.Instance.ShopRaward2 + PlayerData.Instance.ShopReward3);
				PlayerData.Instance.RouletteFree = 1;
				RouletteManager rm = Roulette();
				Assert.Null(Program.Click("RouletteStartBtn", "OnClick"));
				Assert.Equal(1, (int)PlayerData.Instance.RouletteFree);
				Assert.Equal("roullette_face1", rm.m_CharacterSprite.spriteName);
			}
			finally { Together.TGSDK.Ready = true; }
		}
	}

	// The service other screens call: the ad plays through RewardADS, counts the daily ad mission, and the caller hears true.
	[Fact]
	public void RewardedVideoCallsBackAfterClose()
	{
		using (Main())
		{
			var got = new List<bool>();
			Func<int> cnt = () => GameDataManager.GetUserQuestByType("D").Find(q => q.NO == (int)MISSIONTYPE.AD).CNT;
			int before = cnt();
			CSingleton<AdvertisementManager>.Instance.ExecuteAdvertisement(b => got.Add(b));
			Assert.Equal(new[] { true }, got);
			Assert.Equal(before + 1, cnt());
		}
	}

	// The Tapjoy balance is kept, then paid out as gems when spent.
	[Fact]
	public void TapjoyPointsTurnIntoGems()
	{
		using (Main())
		{
			TapjoyGM t = UnityEngine.Object.FindObjectOfType<TapjoyGM>();
			int dia = Dia;
			t.HandleGetCurrencyBalanceResponse("points", 30);
			t.HandleSpendCurrencyResponse("points", 0);
			Assert.Equal(dia + 30, Dia);
			Assert.Equal(0, (int)ObscuredPrefs.GetInt("TapjoyPointStore"));
		}
	}
}
