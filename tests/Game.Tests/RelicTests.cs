// Materials and relics: selling, alchemy, relic upgrades, purchase, re-select, the ancient/legend screens.
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class RelicTests
{
	static PlayerData Pd => PlayerData.Instance;

	// MainScene (again with g), the special attendance popup (it stops time) closed.
	static GameFixture Enter(GameFixture g = null)
	{
		// Passing the fixture from an earlier call restarts that same game, so a test can check
		// what survives a restart. The order-keeping test does this.
		g = g ?? new GameFixture();
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene" && Relic.Instance != null && IdleGameManager.Instance.cpopup != null));
		GameFixture.RunUntil(() => SpecialAttendManager.Instance != null && SpecialAttendManager.Instance.gameObject.activeSelf, 300);
		if (SpecialAttendManager.Instance != null) SpecialAttendManager.Instance.Hide();
		return g;
	}

	/// <summary>
	/// A negative index opens the material screen and selects no cell.
	/// </summary>
	static MaterialManager Open(int select = -1)   // 38: the first catalyst
	{
		Click("IdleGameManager", "OpenMaterial");
		MaterialManager m = MaterialManager.Instance;
		// Cell indexes follow the list view's children in order, so each index names one fixed
		// slot.
		if (select >= 0) Cells(m)[select].OnClickItem();
		return m;
	}

	static MaterialItemManager[] Cells(MaterialManager m) => m.m_ListView.m_scItemList.GetComponentsInChildren<MaterialItemManager>();
	static string Effect => IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().m_Label.text;
	/// <summary>
	/// The condition never holds, so this just lets 60 steps pass. The result is ignored.
	/// </summary>
	static void Wait() => GameFixture.RunUntil(() => false, 60);
	/// <summary>
	/// Reads a private instance field of the current Relic by reflection. A wrong field name makes
	/// GetField return null, and the test throws.
	/// </summary>
	static T F<T>(string f) => (T)typeof(Relic).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Relic.Instance);
	/// <summary>
	/// Builds the property name from the number, so Lv(3) reads Relic3. The property's value must
	/// be an ObscuredInt for the cast to succeed.
	/// </summary>
	static int Lv(int no) => (ObscuredInt)typeof(PlayerData).GetProperty("Relic" + no).GetValue(Pd);
	/// <summary>
	/// A non-null result from Program.Click fails the test at this call.
	/// </summary>
	static void Click(string o, string m, string a = null) => Assert.Null(Program.Click(o, m, a));
	static string Msg => IdleGameManager.Instance.cpopup._msg.text;
	/// <summary>
	/// Parses the comma-separated RelicArry text into ints. The tests expect these to be the
	/// numbers 0 to 19, each once.
	/// </summary>
	static int[] Order => Pd.RelicArry.ToString().Split(',').Select(int.Parse).ToArray();

	[Fact]
	public void MaterialShowsCountLockAndWhereToGet()
	{
		using GameFixture g = Enter();
		// Cell 0 shows material slot 1. The count is set before Open so the list is built with 5.
		Pd.m_Material[1] = 5;
		MaterialManager m = Open();
		MaterialItemManager c = Cells(m)[0];
		Assert.Equal("5", c.m_CntLabel.text);
		c.OnClickItem();
		Assert.Equal("Stone", m.m_NameLabel.text);
		Assert.False(m.m_LockObj.activeSelf);
		c.OnClickLockBtn();
		Assert.True(m.m_LockObj.activeSelf && c.m_LockObj.activeSelf);
		Click("pop_material", "OnClickInfoBtn");
		MaterialInfoCellManager[] info = m.m_InfoParent.GetComponentsInChildren<MaterialInfoCellManager>();
		// The info list gives the two ways to get a material, read from each cell's sprite name.
		Assert.Equal(new[] { "stage", "combine" }, info.Select(i => i.m_Image.spriteName));
		Click("pop_material", "Tap2");
		Assert.True(Engine.Find("Alchemy").activeSelf);
	}

	[Fact]
	public void SellingAllOfOneAddsTheShownPowder()
	{
		using GameFixture g = Enter();
		MaterialManager m = Open(38);
		// Set after opening, so the sale reads the count at click time rather than when the list
		// was built.
		Pd.m_Catal[0] = 3;
		int powder = Pd.MagicPowder;
		Click("pop_material", "OnClickRegret1000Btn");
		// The sale finishes over later steps, so the test waits for the count to reach 0.
		Assert.True(GameFixture.RunUntil(() => Pd.m_Catal[0] == 0));
		Assert.Equal(powder + 150, (int)Pd.MagicPowder);   // 50 a low catalyst
		Assert.Equal("+150", Effect);
		Assert.Equal(StringManager.Instance.AddComma(powder + 150), m.m_PowderCntLabel.text);
	}

	[Fact]
	public void SellingAllUnlockedKeepsTheLocked()
	{
		using GameFixture g = Enter();
		MaterialManager m = Open();
		Pd.m_Catal[0] = 2; Pd.m_Catal[1] = 1;
		// Cell 39 follows cell 38, the first catalyst, so locking it guards m_Catal[1].
		Cells(m)[39].OnClickLockBtn();
		int powder = Pd.MagicPowder;
		Click("pop_material", "OnClickAllRegretBtn");
		Click("OkBtn", "OnClick");
		Assert.True(GameFixture.RunUntil(() => Pd.m_Catal[0] == 0));
		Wait();
		Assert.Equal(1, (int)Pd.m_Catal[1]);
		// The total gain is read back from the floating label, for example "+1,234" becomes 1234.
		Assert.Equal(powder + int.Parse(Effect.Substring(1).Replace(",", "")), (int)Pd.MagicPowder);
	}

	[Fact]
	public void SellingMoreThanOwnedChangesNothing()
	{
		using GameFixture g = Enter();
		Open(38);
		Pd.m_Catal[0] = 50;
		int powder = Pd.MagicPowder;
		Click("pop_material", "OnClickRegret10Btn");   // sells 100
		Wait();
		// With 50 owned and 100 asked, neither the count nor the powder moves.
		Assert.Equal(50, (int)Pd.m_Catal[0]);
		Assert.Equal(powder, (int)Pd.MagicPowder);
	}

	[Fact]
	public void AlchemySpends20ARollAndAddsTheResultGrid()
	{
		using GameFixture g = Enter();
		Open();
		// 45 powder pays for two rolls of 20 and leaves 5, which is why the count label reads "2".
		Pd.MagicPowder = 45;
		int[] mat = Pd.m_Material.Select(x => (int)x).ToArray();
		int dia = Pd.Dia, honor = Pd.Honor;
		double gold = Pd.Gold;
		Click("pop_material", "OnClickCombineBtn");
		Assert.Equal(5, (int)Pd.MagicPowder);
		MaterialCombineManager r = MaterialCombineManager.Instance;
		Assert.Equal("2", r.m_CntLabel.text);
		MaterialCombineCellManager[] cells = r.m_ListView.m_scItemList.GetComponentsInChildren<MaterialCombineCellManager>();
		// An empty cell label counts as 0.
		int N(int i) => cells[i].m_CntLabel.text == "" ? 0 : int.Parse(cells[i].m_CntLabel.text);
		// Grid cells 0 to 22 match material slots 1 to 23. Cell 23 is gems, 24 is honor, and 25 is
		// gold, compared as formatted text.
		for (int i = 0; i < 23; i++) Assert.Equal(mat[i + 1] + N(i), (int)Pd.m_Material[i + 1]);
		Assert.Equal(dia + N(23), (int)Pd.Dia);
		Assert.Equal(honor + N(24), (int)Pd.Honor);
		Assert.Equal(cells[25].m_CntLabel.text, IdleGameManager.Instance.abcprint.Calcul(Pd.Gold - gold));
	}

	[Fact]
	public void AlchemyUnder20PowderIsRefused()
	{
		using GameFixture g = Enter();
		Open();
		// One short of the 20 a roll costs.
		Pd.MagicPowder = 19;
		Click("pop_material", "OnClickCombineBtn");
		Assert.Equal(19, (int)Pd.MagicPowder);
		Assert.Equal("Not enough magic powder.", Notice.Instance.m_Msg.text);
	}

	[Fact]
	public void RelicScreenShowsLevelsCostsAndKeepsItsOrder()
	{
		using GameFixture g = Enter();
		Assert.Equal("LV.0", F<UILabel[]>("Label_Relic")[0].text);
		Assert.Equal("500", F<UILabel[]>("Label_Cost")[0].text);
		int[] order = Order;
		// Sorting must give exactly 0 to 19. The fixture is then restarted and the order must
		// match.
		Assert.Equal(Enumerable.Range(0, 20), order.OrderBy(x => x));
		Enter(g);
		Assert.Equal(order, Order);
	}

	[Fact]
	public void GemRelicUpgradeSpendsItsCost()
	{
		using GameFixture g = Enter();
		Pd.Dia = 1000;
		Click("Relic", "Relic1");
		// The first gem relic costs 500 at level 0. The label then shows 1,000 for level 1.
		Assert.Equal(500, (int)Pd.Dia);
		Assert.Equal(1, (int)Pd.Relic1);
		Assert.Equal("1,000", F<UILabel[]>("Label_Cost")[0].text);
	}

	[Fact]
	public void GemRelicAtMaxLevelCostsNothing()
	{
		using GameFixture g = Enter();
		// Level 30 is the top level, so the click must spend nothing. Label index 1 belongs to
		// Relic4.
		Pd.Relic4 = 30; Pd.Dia = 20000;
		Click("Relic", "Relic4");
		Assert.Equal(20000, (int)Pd.Dia);
		Assert.Equal(30, (int)Pd.Relic4);
		Assert.Equal("MAX", F<UILabel[]>("Label_Cost")[1].text);
	}

	[Fact]
	public void RandomRelicLevelsWithKeysAndEvolvesWithGems()
	{
		using GameFixture g = Enter();
		Pd.Relic3 = 1; Pd.Key = 100; Pd.Dia = 600;
		int calls = 0;
		Relic.Instance.Relic3(() => calls++);
		Assert.Equal(40, (double)Pd.Key);   // 30 x level 2
		Assert.Equal(2, (int)Pd.Relic3);
		Pd.Relic3 = 10;
		Relic.Instance.Relic3(() => calls++);
		Assert.Equal(100, (int)Pd.Dia);     // evolution at 10: 500 gems
		Assert.Equal(11, (int)Pd.Relic3);
		// The callback runs once for each upgrade that went through.
		Assert.Equal(2, calls);
	}

	[Fact]
	public void RandomRelicAtMaxLevelNeitherCostsNorRises()
	{
		using GameFixture g = Enter();
		// At level 30 the call must change neither the level nor the keys.
		Pd.Relic3 = 30; Pd.Key = 1000;
		Relic.Instance.Relic3(() => { });
		Assert.Equal(30, (int)Pd.Relic3);
		Assert.Equal(1000, (double)Pd.Key);
	}

	[Fact]
	public void BuyingARelicSpendsKeysAndAddsTheNextInOrder()
	{
		using GameFixture g = Enter();
		Pd.Key = 100;
		Click("Relic", "OpenPurchaseRelic");
		Assert.False(F<GameObject>("BtnOKLock").activeSelf);
		Assert.Equal(IdleGameManager.Instance.abcprint.Calcul(50), F<UILabel>("Label_value").text);
		Click("BtnOK", "OnClick");
		Assert.Equal(50, (double)Pd.Key);
		// Maps an order index to a relic number: index 0 is relic 3, index 1 is relic 7, and
		// indexes 2 to 19 are relics 9 to 26.
		int[] no = new[] { 3, 7 }.Concat(Enumerable.Range(9, 18)).ToArray();
		Assert.Equal(1, Lv(no[Order[0]]));
		// The levels over all 20 relics add up to 1, so exactly one relic was bought.
		Assert.Equal(1, no.Sum(Lv));
	}

	// The first bought relic's row shows its level and key cost and upgrades it; too few keys spend nothing; unbought rows stay hidden.
	[Fact]
	public void BoughtRelicsRowUpgradesItWithKeys()
	{
		using GameFixture g = Enter();
		RelicRow row = Engine.Find("RelicRow0").GetComponent<RelicRow>();
		Assert.False(row.m_Body.activeSelf);
		Pd.Key = 50;
		Click("Relic", "OpenPurchaseRelic");
		Click("BtnOK", "OnClick");
		int no = new[] { 3, 7 }.Concat(Enumerable.Range(9, 18)).ToArray()[Order[0]];
		// The row fills in on a later step, so the test waits for its body to show.
		Assert.True(GameFixture.RunUntil(() => row.m_Body.activeSelf));
		// Only one relic is owned, so the second row's button is absent.
		Assert.Null(Engine.Find("Btn_RelicRow1"));
		int cost = (int)RelicAbility.Instance.CostRelic(no);
		Assert.Equal("LV.1", row.m_LvLabel.text);
		Assert.Equal(StringManager.Instance.AddComma(cost), row.m_CostLabel.text);
		// One key short of the cost, so the click must change nothing.
		Pd.Key = cost - 1;
		Click("Btn_RelicRow0", "OnClick");
		Assert.Equal(cost - 1, (double)Pd.Key);
		Assert.Equal(1, Lv(no));
		Pd.Key = cost;
		Click("Btn_RelicRow0", "OnClick");
		Assert.Equal(0, (double)Pd.Key);
		Assert.Equal(2, Lv(no));
		Assert.Equal("LV.2", row.m_LvLabel.text);
	}

	[Fact]
	public void BuyingWithTooFewKeysIsLocked()
	{
		using GameFixture g = Enter();
		// One below the 50-key price, which locks the OK button.
		Pd.Key = 49;
		Click("Relic", "OpenPurchaseRelic");
		Assert.True(F<GameObject>("BtnOKLock").activeSelf);
		Assert.Equal(49, (double)Pd.Key);
	}

	[Fact]
	public void ReselectOpensFromRebirthTwo()
	{
		using GameFixture g = Enter();
		Click("Relic", "OpenReSellRelic");
		Assert.Equal("Relics open after your first rebirth.", Msg);
		Assert.False(Relic.Instance.ReSellRelic.activeSelf);
		Pd.Rebirth = 2;
		Click("Relic", "OpenReSellRelic");
		Assert.True(Relic.Instance.ReSellRelic.activeSelf);
		// The argument is passed as the string "5".
		Click("Relic", "Relic_ReSelect", "5");
		Assert.Equal(Enumerable.Range(0, 20), Order.OrderBy(x => x));
		Click("Relic", "BTn_Notyet");
		Assert.Equal("Coming in the next update.", F<CPopup>("cpopup")._msg.text);
	}

	// A second re-select, after purchases, draws the relics not yet owned, each once.
	[Fact]
	public void ReselectAfterPurchasesKeepsEachRelicOnce()
	{
		using GameFixture g = Enter();
		Pd.Key = 1000;
		// With 1000 keys, the three 50-key purchases that follow all succeed.
		Click("Relic", "Relic_ReSelect", "20");
		for (int i = 0; i < 3; i++) { Click("Relic", "OpenPurchaseRelic"); Click("BtnOK", "OnClick"); }
		// The argument is one more than the last order entry.
		Click("Relic", "Relic_ReSelect", (Order[19] + 1).ToString());
		Assert.Equal(Enumerable.Range(0, 20), Order.OrderBy(x => x));
	}

	[Fact]
	public void AncientAndLegendRelicsOpenFromTheirStages()
	{
		using GameFixture g = Enter();
		// 999 is just under the 1000 threshold named in the message. Setting 2000 then opens both
		// screens.
		Pd.BestStage = 999;
		Click("IdleGameManager", "OnClickAncientRelic");
		Assert.Equal("Opens at stage 1000.", Msg);
		Pd.BestStage = 2000;
		Click("IdleGameManager", "OnClickAncientRelic");
		Click("IdleGameManager", "OnClickLegendRelic");
		Assert.NotNull(Engine.Find("AncientRelic"));
		Assert.NotNull(Engine.Find("LegendRelic"));
		Click("IdleGameManager", "OnClickLegendDetail");
		Assert.Equal("LE", RelicDetailManager.Instance.m_Kind);
	}
}
