// Heroes, armor and weapons: each action through its handler on the MainScene the host's tables build.
using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// One game is started for the whole HeroesTests class (IClassFixture): it waits for MainScene,
/// then five more frames, and is disposed after the last test, so every test shares one PlayerData
/// and sets the values it asserts on itself.
/// </summary>
public sealed class HeroesGame : IDisposable
{
	readonly GameFixture g = new GameFixture();

	public HeroesGame()
	{
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene"));
		GameFixture.RunUntil(() => false, 5);
	}

	public void Dispose() => g.Dispose();
}

[Collection("Game")]
public class HeroesTests : IClassFixture<HeroesGame>
{
	/// <summary>
	/// The parameter is taken only so xUnit creates and disposes the shared game.
	/// </summary>
	public HeroesTests(HeroesGame game) { }

	static PlayerData PD => PlayerData.Instance;
	static string Str(string key) => StringManager.Instance.GetString(key);
	static T Get<T>(string obj) => Engine.Find(obj).GetComponent<T>();
	/// <summary>
	/// Reads a field by name through reflection, public or not; an unknown name makes GetField
	/// return null and the call throw, and T must match the field's type.
	/// </summary>
	static T F<T>(object o, string f) => (T)o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	static void Click(string obj, string method) { string e = Program.Click(obj, method); Assert.True(e == null, e); }
	static string PopupMsg => IdleGameManager.Instance.cpopup._msg.text;
	/// <summary>
	/// The ingredient number for level lv and slot i counts from 1, so 1 is taken off before
	/// ExecReturnIdx turns it into an index of m_Material.
	/// </summary>
	static int Slot(int lv, int i) => DataManager.Instance.ExecReturnIdx(SwordDataManager.Instance.GetIngreNumber(lv, i) - 1);
	static void Mats(int lv, int n) { for (int i = 0; i < 4; i++) PD.m_Material[Slot(lv, i)] = n; }
	static int Left(int lv) => PD.m_Material[Slot(lv, 0)];

	/// <summary>
	/// Sets the class's level property by name, e.g. "K" sets KWeaponLV to the value wrapped in
	/// ObscuredInt, then redraws cell "Cell" + i for that class and level.
	/// </summary>
	static Armoritem Cell(int i, string job, int lv)
	{
		PD.GetType().GetProperty(job + "WeaponLV").SetValue(PD, (ObscuredInt)lv);
		var cell = Get<Armoritem>("Cell" + i);
		cell.SetName(job, lv);
		return cell;
	}

	[Fact]
	public void HeroProfile()
	{
		var d = Get<Detail>("Detail");
		Click("Detail", "Sdetail_3");
		Assert.True(F<GameObject>(d, "Window").activeSelf && F<GameObject[]>(d, "SIMG")[2].activeSelf);
		Click("Detail", "DetailWindowOFF");
		Assert.False(F<GameObject>(d, "Window").activeSelf || F<GameObject[]>(d, "SIMG")[2].activeSelf);
	}

	[Fact]
	public void ClassSkillsAndPassives()
	{
		var du = Get<DetailUpgrade>("DetailUpgrade");
		Click("K", "OnClick");
		Assert.True(F<GameObject>(du, "Window").activeSelf);
		Assert.Equal(Str("str_job_k"), F<UILabel>(du, "Name").text);
		Assert.Equal("LV." + Enemy.Instance.knight.KPassiveLV(0), F<UILabel[]>(du, "Plv")[0].text);
		Assert.True(F<GameObject[]>(du, "Class")[0].activeSelf && !F<GameObject[]>(du, "Class")[1].activeSelf);
		Click("DetailUpgrade", "DetailWindowOFF");
		Assert.False(F<GameObject>(du, "Window").activeSelf);
	}

	[Fact]
	public void WhatEachClassWears()
	{
		PD.NowArmorIdx[2] = 3;
		Click("CharacterInfoBtn", "OnClick");
		var ci = CharacterInfoManager.Instance;
		Assert.Equal(ArmorDataManager.Instance.Get_SpriteName("A", 3), ci.m_ArmorList[2].spriteName);
		Assert.Equal(SwordDataManager.Instance.Get_SpriteName("A", PD.NowSwordIdx[2]), ci.m_SwordList[2].spriteName);
	}

	[Fact]
	public void BuyArmorWithGold()
	{
		PD.Gold = 1e6;
		var cell = Cell(0, "K", 0);
		double price = F<ObscuredDouble>(cell, "m_GoldPrice");
		Assert.Equal("LV.2", cell.m_Lv.text);
		Click("Cell0", "Btn_Click");
		Click("OkBtn", "OnClick");
		Assert.Equal(1, (int)PD.KWeaponLV);
		// Gold is compared to 6 decimal places, since it is a double.
		Assert.Equal(1e6 - price, PD.Gold, 6);
		Assert.Equal(1, (int)PD.NowArmorIdx[0]);
		Assert.Equal(ArmorDataManager.Instance.Get_SpriteName("K", 1), IdleGameManager.Instance.KnightCharChange.GetComponent<CharChange>().m_Character.spriteName);
	}

	[Fact]
	public void TooLittleGoldBuysNothing()
	{
		PD.Gold = 0;
		var cell = Cell(2, "A", 0);
		Assert.True(cell.m_Lock.activeSelf);
		Click("Cell2", "Btn_Click");
		Click("OkBtn", "OnClick");
		Assert.Equal(0, (int)PD.AWeaponLV);
	}

	[Fact]
	public void BuyArmorWithGems()
	{
		PD.Dia = 0;
		var cell = Cell(1, "S", 4);
		Click("Cell1", "Btn_Click");
		Click("OkBtn", "OnClick");
		Assert.Equal(4, (int)PD.SWeaponLV);
		Assert.Equal(Str("str_dia_shortage"), PopupMsg);
		// With the gems set to exactly the cell's m_DiaPrice the second buy goes through and
		// leaves 0.
		PD.Dia = F<ObscuredInt>(cell, "m_DiaPrice");
		Click("Cell1", "Btn_Click");
		Click("OkBtn", "OnClick");
		Assert.Equal(5, (int)PD.SWeaponLV);
		Assert.Equal(0, (int)PD.Dia);
	}

	[Fact]
	public void ArmorDetails()
	{
		PD.KWeaponLV = 5;
		Cell(3, "W", 2);
		Click("Cell3", "Btn_Detail");
		var d = Get<DetailArmor>("DetailArmor");
		Assert.Equal("LV.4", d.m_Lv.text);
		Assert.Equal(StringManager.Instance.AddComma((int)ArmorDataManager.Instance.ArmorIndex(3, "power")) + "%", d.m_NextPower.text);
		Assert.True(d.m_SmallIcons[0].color == Color.white && d.m_SmallIcons[3].color == Color.black);
		Click("Weapon", "OffDetialArmor");
		Assert.False(d.gameObject.activeSelf);
	}

	[Fact]
	public void FreeArmorOnceUnlocked()
	{
		PD.BestStage = 10;
		Cell(0, "K", 2);
		FreeCheck.Instance.FreeKArmor();
		Assert.Equal(0, (int)FreeCheck.Instance.Get_FreeArmor("K", 2));
		// At best stage 10 the free armor is not available and Program.Click returns a non-null
		// message; at 51 the click raises KWeaponLV to 3 without spending gold.
		Assert.NotNull(Program.Click("FreeK", "OnClick"));
		PD.BestStage = 51;
		FreeCheck.Instance.FreeKArmor();
		double gold = PD.Gold;
		Click("FreeK", "OnClick");
		Assert.Equal(3, (int)PD.KWeaponLV);
		Assert.Equal(gold, (double)PD.Gold);
	}

	[Fact]
	public void CraftingWindowAndCatalyst()
	{
		PD.WSwordLV = 20;
		PD.m_Catal[1] = 1;
		Mats(20, 3);
		Click("Sword", "OpenMakeWindowW");
		Assert.Equal("3/" + SwordDataManager.Instance.GetIngreCount("W", 20, 0), Sword.Instance.SwordWindow.GetComponent<SwordWindow>().m_Next.m_IngreCnt[0].text);
		float rate = F<ObscuredFloat>(Sword.Instance, "SuccessRate2");
		Click("Sword", "Catal_Middle");
		// The middle catalyst adds 30 plus the ceiling of the W ability 47 as a percent: an
		// ability of 0.05 gives 5, so the rate rises by 35.
		Assert.Equal(rate + 30 + Mathf.CeilToInt(AccAbility.Instance.Get_Ability("W", 47) * 100f), (float)F<ObscuredFloat>(Sword.Instance, "SuccessRate2"));
		Assert.True(F<GameObject[]>(Sword.Instance, "Ring")[1].activeSelf);
	}

	[Fact]
	public void CraftSucceeds()
	{
		PD.KSwordLV = 0;
		PD.Dia = 1000;
		PD.m_Catal[3] = 1;
		Mats(0, 5);
		Click("Sword", "OpenMakeWindowK");
		Click("Sword", "Catal_Super");
		Click("Sword", "Btn_ASk");
		Click("Sword", "OnClickAdYesBtn");
		Assert.Equal(1, (int)PD.KSwordLV);
		Assert.Equal(1000 - SwordDataManager.Instance.IngredientIndex(0, "dia"), (int)PD.Dia);
		Assert.Equal(5 - SwordDataManager.Instance.GetIngreCount("K", 0, 0), Left(0));
		// The super catalyst is used up by the craft: its count goes from 1 to 0.
		Assert.Equal(0, (int)PD.m_Catal[3]);
		Assert.Equal(1, (int)PD.NowSwordIdx[0]);
	}

	[Fact]
	public void CraftRollFails()
	{
		PD.DSwordLV = 47;
		PD.Dia = 1000;
		Mats(47, 20);
		Click("Sword", "OpenMakeWindowD");
		int seed = 0;
		// Tries seeds 1, 2, 3 and so on until the first Range(0, 100) draw is 99, then seeds again
		// with it so the next draw inside the craft starts from that same state.
		do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(0, 100) < 99);
		UnityEngine.Random.InitState(seed);
		Click("Sword", "OnClickAdYesBtn");
		Assert.Equal(47, (int)PD.DSwordLV);
		// A failed roll still takes the gems and the first material, and the level stays 47.
		Assert.Equal(1000 - SwordDataManager.Instance.IngredientIndex(47, "dia"), (int)PD.Dia);
		Assert.Equal(20 - SwordDataManager.Instance.GetIngreCount("D", 47, 0), Left(47));
		Assert.Equal(Str("str_sword_fail"), IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().m_Label.text);
	}

	[Fact]
	public void TooFewGemsOrMaterials()
	{
		PD.ASwordLV = 3;
		PD.Dia = 0;
		Mats(3, 20);
		Click("Sword", "OpenMakeWindowA");
		Click("Sword", "OnClickAdYesBtn");
		Assert.Equal(Str("str_dia_shortage"), PopupMsg);
		// The gem shortage stops the craft before any material is taken.
		Assert.Equal(20, Left(3));
		PD.Dia = 1000;
		PD.m_Catal[1] = 1;
		Mats(3, 0);
		var label = IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().m_Label;
		label.text = "";
		Click("Sword", "Catal_Middle");
		Click("Sword", "OnClickAdYesBtn");
		Assert.Equal("", label.text);   // no attempt: no failure shown, the catalyst kept
		Assert.Equal(1, (int)PD.m_Catal[1]);
		Assert.Equal(1000, (int)PD.Dia);
		Assert.Equal(3, (int)PD.ASwordLV);
	}

	[Fact]
	public void HitFaceRedFlashGemLock()
	{
		var rig = IdleGameManager.Instance.KnightCharChange.GetComponent<CharChange>();
		var face = rig.transform.Find("_Face").GetComponent<SpriteRenderer>();
		Sprite normal = face.sprite;
		Time.timeScale = 1f; // a popup at start may have paused the game
		rig.P_Hitface(false);
		Assert.True(face.sprite != normal && face.color == new Color(1, 0.45f, 0.45f, 1));
		Assert.True(GameFixture.RunUntil(() => face.sprite == normal && face.color == Color.white, 100));
		rig.LockSkillimg();
		// LockSkillimg shows the gem lock object on the knight's rig.
		Assert.True(rig.m_DiaLock.activeSelf);
	}

	[Fact]
	public void WeaponNameLabel()
	{
		// The label holds the localized name of the W class's level 0 weapon.
		Assert.Equal(Str(SwordDataManager.Instance.GetSwordName("W", 0)), Engine.Find("FactoryItemW").transform.Find("Label_Name").GetComponent<UILabel>().text);
	}
}
