// Core state: a new player from a server reply, saved and loaded again through DBManager; the cloud save string; the server clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class CoreTests
{
	/// <summary>
	/// The object is left unclosed so each test can append more fields before its own "}". Reply +
	/// "}" alone is the bare reply.
	/// </summary>
	const string Reply = "{\"Gold\":1234.5,\"Dia\":77,\"Key\":9,\"Stage\":12,\"BestStage\":30,\"KPower\":3,\"Honor\":40,\"CSwordA\":6,\"Relic3\":2," +
		"\"RelicArry\":\"3,7\",\"SavedDate\":\"5,6,7\",\"attend_lv\":4,\"Ingredient_2\":4,\"Catalyst_1\":5,\"package2\":[1,0,0],\"prologue\":\"Y\"";

	// A new process: everything in memory is gone, the prefs are read again from the file.
	static void Restart()
	{
		// Save must come first: Reload sets the dirty flag back without writing, so unsaved values
		// would be lost. Reload then makes the next prefs access read the file again.
		PlayerPrefs.Save();
		Engine.Reset();
		PlayerPrefs.Reload();
	}

	static void InsertThenLoad(string reply)
	{
		Engine.Reset();
		GameDataManager.GetData(null);
		// After Restart only what reached the prefs file survives. SYSTEM_FLAG above 0 shows the
		// insert was stored before LoadUserData reads it back.
		DBManager.Instance.InsertUserData(JSON.Parse(reply), null);
		Restart();
		Assert.True(PlayerData.Instance.SYSTEM_FLAG > 0);
		DBManager.Instance.LoadUserData(null);
	}

	static void AssertReplyValues()
	{
		PlayerData pd = PlayerData.Instance;
		Assert.Equal(1234.5, (double)pd.Gold);
		Assert.Equal(77, (int)pd.Dia);
		Assert.Equal(9.0, (double)pd.Key);
		Assert.Equal(12, (int)pd.Stage);
		Assert.Equal(30, (int)pd.BestStage);
		// Rebirth, BokgiCnt and RemainADRebirth are not in the reply, so these are the values a
		// new player starts with.
		Assert.Equal(1, (int)pd.Rebirth);
		Assert.Equal(3, (int)pd.KPower);
		Assert.Equal(40, (int)pd.Honor);
		Assert.Equal(6, (int)pd.CSwordA);
		Assert.Equal(2, (int)pd.Relic3);
		Assert.Equal(new[] { "3", "7" }, pd.LoadRelicArry);
		Assert.Equal("5,6,7", (string)pd.SavedDate);
		Assert.Equal(4, (int)pd.AttendLV);
		// Key suffixes map differently. Ingredient_2 lands at m_Material[2], but Catalyst_1 lands
		// at m_Catal[0]. package2's first 1 lands in m_OncePackagePurchaseFlag3[0].
		Assert.Equal(4, (int)pd.m_Material[2]);
		Assert.Equal(5, (int)pd.m_Catal[0]);
		Assert.True(pd.StoryPrologue);
		Assert.Equal(-1, (int)pd.BokgiCnt);
		Assert.Equal(1, (int)DataManager.Instance.m_OncePackagePurchaseFlag3[0]);
		Assert.Equal(5, (int)DataManager.Instance.RemainADRebirth);
	}

	[Fact]
	public void NewPlayerWithAccessoriesLoadsBack()
	{
		using (new GameFixture(server: false))
		{
			// The outer list index is the part. Index 0 holds set 3 at level 2 and becomes
			// "3_1_2". Index 1 holds set 1 at level 5 and becomes "1_2_5". The shop entry "4-2"
			// with buy 1 becomes set 4 part 2 bought.
			InsertThenLoad(Reply + ",\"accessary_list\":[[{\"no\":3,\"lv\":2}],[{\"no\":1,\"lv\":5}]],\"shop_list\":[{\"acc\":\"4-2\",\"buy\":1}]," +
				"\"slot_cnt_list\":[6,7,6,6,6],\"change_list_flag\":true,\"change_list_timer\":" + (ServerSource.Instance.GetCurrentTime() + 600) + "}");
			AssertReplyValues();
			Assert.Equal("3_1_2,1_2_5", ObscuredPrefs.GetString("AccData"));
			Assert.Equal(2, GameDataManager.GetUserAccessoryData().Count);
			AccessoryShopStruct offer = DataManager.Instance.m_AccessoryShopList.Single();
			Assert.Equal(new[] { 4, 2, 1 }, new[] { (int)offer.SET_NO, (int)offer.ACC_NO, (int)offer.BUY });
			Assert.Equal(7, (int)DataManager.Instance.m_AccessorySlotList[1]);
			Assert.True(DataManager.Instance.AccessoryShopChangeFlag);
			Assert.True(DataManager.Instance.AccessoryShopChangeTimer > 0);
		}
	}

	[Fact]
	public void NewPlayerWithoutAccessoriesLoadsBack()
	{
		using (new GameFixture(server: false))
		{
			InsertThenLoad(Reply + "}");
			AssertReplyValues();
			Assert.Empty(GameDataManager.GetUserAccessoryData());
			// Without shop or slot lists, the load fills five offers and five slot counts of 6,
			// stored as "6_6_6_6_6".
			Assert.Equal(5, DataManager.Instance.m_AccessoryShopList.Count);
			Assert.Equal("6_6_6_6_6", ObscuredPrefs.GetString("AccSlotData"));
			Assert.Equal(5, DataManager.Instance.m_AccessorySlotList.Count);
		}
	}

	[Fact]
	public void CloudStringRestoresIntoClearedStorage()
	{
		using (new GameFixture(server: false))
		{
			InsertThenLoad(Reply + "}");
			PlayerData pd = PlayerData.Instance;
			pd.Gold = 5e15;
			// The reply gave 77 gems, so SetDia(-7) leaves 70, which the restore below must bring
			// back.
			pd.SetDia(-7);
			pd.m_Material[5] = 11;
			pd.Relic26 = 3;
			pd.WeekMissionTime = 1900000000;
			DataManager.Instance.m_PlayTimeHour = 4;
			DataManager.Instance.m_CountryCodePath = "asia_2";
			string cloud = DBManager.Instance.SetCloudString();

			// DeleteAll plus Restart's Save writes an empty store to the file. The reload then
			// starts with SYSTEM_FLAG 0, as if the game were newly installed.
			PlayerPrefs.DeleteAll();
			Restart();
			Assert.Equal(0, (int)PlayerData.Instance.SYSTEM_FLAG);
			DBManager.Instance.GetCloudString(cloud);

			pd = PlayerData.Instance;
			Assert.Equal(5e15, (double)pd.Gold);
			Assert.Equal(70, (int)pd.Dia);
			Assert.Equal(11, (int)pd.m_Material[5]);
			Assert.Equal(3, (int)pd.Relic26);
			Assert.Equal(4, (int)DataManager.Instance.m_PlayTimeHour);
			Assert.Equal("asia_2", (string)DataManager.Instance.m_CountryCodePath);
			Assert.Equal(1, (int)pd.SYSTEM_FLAG);
			// Restoring and then saving to a cloud string again must give the same string.
			Assert.Equal(cloud, (string)DBManager.Instance.SetCloudString());

			Restart();
			// A second restart shows the restore also reached the prefs file, not just memory.
			DBManager.Instance.LoadUserData(null);
			Assert.Equal(5e15, (double)PlayerData.Instance.Gold);
			Assert.Equal(11, (int)PlayerData.Instance.m_Material[5]);
			Assert.Equal(cloud, (string)DBManager.Instance.SetCloudString());
		}
	}

	[Fact]
	public void ClockFollowsServerTime()
	{
		using (var g = new GameFixture())
		{
			Engine.Reset();
			new GameObject("loading_spin").AddComponent<LoadingSpinManager>();   // CNetworkManager hides it on every reply
			using (var http = new HttpClient())
				http.PostAsync(g.Server.Urls.First() + "/admin/clock", new FormUrlEncodedContent(new Dictionary<string, string> { { "add_seconds", "259200" } })).Result.EnsureSuccessStatusCode();
			bool synced = false;
			ServerSource.Instance.GetTime(() => synced = true, null);
			Assert.True(GameFixture.RunUntil(() => synced));

			long expected = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 259200;
			int now = ServerSource.Instance.GetCurrentTime();
			// Five seconds either way allow for the time the request and the steps take.
			Assert.InRange(now, expected - 5, expected + 5);
			// The date value is midnight UTC of the current time. For example, 1,000,000 minus
			// 1,000,000 % 86,400 (49,600) gives 950,400.
			Assert.Equal(now - now % 86400, ServerSource.Instance.GetDateToInt());
			Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(now).UtcDateTime.Date, ServerSource.Instance.GetDateTime().Date);

			Engine.Run(10, false);
			// Running the engine for 10 must move the game clock by about ten seconds, with 9 to
			// 11 accepted.
			Assert.InRange(ServerSource.Instance.GetIntTime() - now, 9, 11);
		}
	}

	[Fact]
	public void WeeklyMissionAboveElevenTakesUnusedNumber()
	{
		using (new GameFixture(server: false))
		{
			Engine.Reset();
			GameDataManager.GetData(null);
			// The weekly numbers sent are 4, 8, 9 and 12.
			DBManager.Instance.InsertUserData(JSON.Parse(Reply + ",\"mission_list\":[[{\"type\":\"D\",\"no\":1}]," +
				"[{\"type\":\"W\",\"no\":4},{\"type\":\"W\",\"no\":8},{\"type\":\"W\",\"no\":9},{\"type\":\"W\",\"no\":12}]]}"), null);
			// MissionData is a comma-separated list. Weekly entries start with "W_", and the
			// number is the second underscore field. Four distinct numbers without 12 mean 12 was
			// swapped for one not already used.
			var nos = ObscuredPrefs.GetString("MissionData").Split(',').Where(m => m.StartsWith("W_")).Select(m => m.Split('_')[1]).ToList();
			Assert.Equal(4, nos.Distinct().Count());
			Assert.DoesNotContain("12", nos);
		}
	}
}
