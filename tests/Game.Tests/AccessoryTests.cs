// Accessories: the screen, enchanting, the shop (rerolls, purchases), the book and the relic detail.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs tests that share a collection one after another, never in parallel. That matters here
/// because every test drives the same static Engine, PlayerData.Instance and prefs.
/// </summary>
[Collection("Game")]
public class AccessoryTests
{
	// MainScene, accessories unlocked (SpecialState bit 16), honor and pieces (set, part, level triples) given, the screen open.
	static AccessoryManager Open(GameFixture g, int honor, params int[] owned)
	{
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene"));
		Engine.Step(Engine.FrameTime); // IdleGameManager.Start makes its popup
		PlayerData.Instance.SpecialState |= 16;
		PlayerData.Instance.Honor = honor;
		// Reads `owned` three numbers at a time, so its length must be a multiple of three or the
		// indexing runs past the end. For example, 1,1,1, 2,1,3 adds set 1 part 1 at level 1 and
		// set 2 part 1 at level 3.
		for (int i = 0; i < owned.Length; i += 3)
			GameDataManager.AddUserAccessory(new Dictionary<string, int> { { "set_no", owned[i] }, { "acc_no", owned[i + 1] }, { "lv", owned[i + 2] } }, true);
		// Returns whatever AccessoryManager exists after the click, so it is null if the screen
		// did not open.
		Click("IdleGameManager", "OpenAccessory");
		return Object.FindObjectOfType<AccessoryManager>();
	}

	/// <summary>
	/// Any non-null return from Program.Click fails the test at the click itself rather than at a
	/// later assertion.
	/// </summary>
	static void Click(string obj, string method, string arg = null) => Assert.Null(Program.Click(obj, method, arg));

	static AccessoryItemManager[] Cells(CUIListView l) => l.m_scItemList.GetComponentsInChildren<AccessoryItemManager>();

	static AccessoryShopManager OpenShop(GameFixture g, params int[] owned)
	{
		// Honor is 0 here; callers that need honor set it after the shop is open.
		Open(g, 0, owned);
		Click("pop_accessory", "OnClickBuyBtn");
		return AccessoryShopManager.Instance;
	}

	[Fact]
	public void ScreenShowsPiecesSetsHonorAndTabs()
	{
		using (var g = new GameFixture())
		{
			// The triples give set 1 parts 1 to 5 at level 1 plus set 2 part 1 at level 3. That is
			// six pieces and one complete set, and 1234 honor is shown as "1,234".
			AccessoryManager m = Open(g, 1234, 1, 1, 1, 1, 2, 1, 1, 3, 1, 1, 4, 1, 1, 5, 1, 2, 1, 3);
			StringManager sm = StringManager.Instance;
			Assert.Equal(string.Format(sm.GetString("str_total_accessory_have_cnt"), 6), m.m_TotalCntLabel.text);
			Assert.Equal(string.Format(sm.GetString("str_total_accessory_set_cnt"), 1), m.m_TotalSetCntLabel.text);
			Assert.Equal("1,234", m.m_HonorCntLabel.text);
			// Only two brooches are owned (part 1 of sets 1 and 2), yet six cells are expected.
			// The rest are empty slots, like the earring cell checked below. Cell 0 shows the set
			// mark and cell 1 the level-3 piece.
			AccessoryItemManager[] brooches = Cells(m.m_BroochListView);
			Assert.Equal(6, brooches.Length);
			Assert.True(brooches[0].m_SetImage.activeSelf);
			Assert.Equal("LV.3", brooches[1].m_LvLabel.text);

			// Tab "2" is the earrings, in the same brooch, earring, necklace, ring, hankie order
			// used when buying below.
			Click("pop_accessory", "OnClickTab", "2");
			Assert.True(m.m_EarringListView.m_scItemList.activeSelf);
			Assert.False(m.m_BroochListView.m_scItemList.activeSelf);
			AccessoryItemManager empty = Cells(m.m_EarringListView)[3];   // past the one earring owned
			Assert.True(empty.m_EmptySlot.activeSelf && !empty.m_HavingSlot.activeSelf);
			empty.OnClickPlusSlotBtn();
			Assert.True(m.m_Popup.activeSelf);
		}
	}

	// Enchants the first brooch (set 1, piece 1) with a catalyst, paid from the materials and gems given here, and waits for level 2.
	static void EnchantFirstBrooch(AccessoryManager m, PlayerData pd)
	{
		// Gives enough gems, ten of material 13 and one catalyst in slot 3. The assertions after
		// the enchant check what is spent from these.
		pd.Dia = 1000; pd.m_Material[13] = 10; pd.m_Catal[3] = 1;
		Cells(m.m_BroochListView)[0].OnClickEnchantBtn();
		Click("pop_accessory_enchant", "OnClickCatalystBtn", "1");
		Click("pop_accessory_enchant", "OnClickEnchantBtn");
		// The confirm popup's OkBtn starts the enchant. The level changes some frames later, so
		// the loop steps until set 1 part 1 reads level 2.
		Click("OkBtn", "OnClick");
		Assert.True(GameFixture.RunUntil(() => GameDataManager.GetUserAccessoryLevel(1, 1) == 2));
	}

	[Fact]
	public void EnchantWithCatalystSpendsCostsAndRaisesLevel()
	{
		using (var g = new GameFixture())
		{
			AccessoryManager m = Open(g, 1000, 1, 1, 1);
			PlayerData pd = PlayerData.Instance;
			EnchantFirstBrooch(m, pd);
			Assert.Equal(980, (int)pd.Honor);   // price 100 x 0.2
			// Besides the honor, the expected spend is 70 gems (1000 to 930), two of material 13
			// (10 to 8) and the single catalyst in slot 3.
			Assert.Equal(930, (int)pd.Dia);
			Assert.Equal(8, (int)pd.m_Material[13]);
			Assert.Equal(0, (int)pd.m_Catal[3]);
			Assert.Equal("LV.2", Cells(m.m_BroochListView)[0].m_LvLabel.text);
		}
	}

	[Fact]
	public void EnchantAtTopLevelCostsNothing()
	{
		using (var g = new GameFixture())
		{
			// Level 5 is the top level. The cell shows "MAX", and its buy button's collider is off
			// so it takes no clicks.
			AccessoryManager m = Open(g, 1000, 1, 1, 5);
			PlayerData pd = PlayerData.Instance;
			pd.Dia = 1000;
			AccessoryItemManager cell = Cells(m.m_BroochListView)[0];
			Assert.Equal("MAX", cell.m_EnchantLabel.text);
			Assert.False(cell.m_BuyBtn.GetComponent<BoxCollider>().enabled);
			cell.OnClickEnchantBtn();
			Assert.True(AccessoryEnchantManager.Instance.m_MaxObj.activeSelf);
			Click("pop_accessory_enchant", "OnClickEnchantBtn");
			Click("OkBtn", "OnClick");
			// The predicate is never true, so the loop runs to its limit of 90 and the result is
			// ignored. Only then are the level and the balances checked as unchanged.
			GameFixture.RunUntil(() => false, 90); // the effect
			Assert.Equal(5, GameDataManager.GetUserAccessoryLevel(1, 1));
			Assert.Equal(1000, (int)pd.Honor);
			Assert.Equal(1000, (int)pd.Dia);
		}
	}

	[Fact]
	public void ShopShowsFiveOffersAndCountdowns()
	{
		using (var g = new GameFixture())
		{
			AccessoryShopManager s = OpenShop(g);
			Assert.Equal(5, DataManager.Instance.m_AccessoryShopList.Count);
			Assert.Equal(5, s.m_ListView.m_scItemList.GetComponentsInChildren<AccessoryShopCellManager>().Length);
			// A fresh shop offers the free reroll, so the free object is shown and the gem one
			// hidden. The first countdown label must not be blank.
			Assert.True(s.m_FreeObj.activeSelf && !s.m_DiaObj.activeSelf);
			Assert.NotEqual("", s.m_Hour1.text);
		}
	}

	// The free reroll, then one within the hour for gems.
	static void Reroll(GameFixture g, int dia)
	{
		AccessoryShopManager s = OpenShop(g);
		PlayerData.Instance.Dia = dia;
		// The first reroll is confirmed with OkBtn and must leave the gems as given. The second
		// reroll within the hour brings up the change popup, whose yes button asks for gems.
		Click("pop_accessory_shop", "OnClickChangeBtn");
		Click("OkBtn", "OnClick");
		Assert.Equal(dia, (int)PlayerData.Instance.Dia);
		Click("pop_accessory_shop", "OnClickChangeBtn");
		Assert.True(s.m_ChangePopup.activeSelf);
		Click("pop_accessory_shop", "OnClickPopupYesBtn");
	}

	[Fact]
	public void RerollWithinTheHourCosts100Gems()
	{
		using (var g = new GameFixture())
		{
			// 150 gems minus 100 for the paid reroll leaves 50, and the shop still holds five
			// offers.
			Reroll(g, 150);
			Assert.Equal(50, (int)PlayerData.Instance.Dia);
			Assert.Equal(5, DataManager.Instance.m_AccessoryShopList.Count);
		}
	}

	[Fact]
	public void RerollWithTooFewGemsIsRefused()
	{
		using (var g = new GameFixture())
		{
			// 99 is one short of the 100-gem price. Gems stay at 99, and the shared popup shows
			// the shortage string.
			Reroll(g, 99);
			Assert.Equal(99, (int)PlayerData.Instance.Dia);
			Assert.Equal(StringManager.Instance.GetString("str_dungeon_trialtop_dia_shortage"), IdleGameManager.Instance.cpopup._msg.text);
		}
	}

	// Sets 5 and 17 owned: every part's price is 3% off (ability 42).
	static readonly int[] Discount = Enumerable.Range(1, 5).SelectMany(p => new[] { 5, p, 1, 17, p, 1 }).ToArray();

	static AccessoryShopCellManager Buy(GameFixture g, int honor)
	{
		AccessoryShopManager s = OpenShop(g, Discount);
		// Honor is set only after the shop is open, since Open sets it to 0. The first cell is
		// bought and confirmed, and the cell is returned so its shown price can be read.
		PlayerData.Instance.Honor = honor;
		AccessoryShopCellManager cell = s.m_ListView.m_scItemList.GetComponentsInChildren<AccessoryShopCellManager>()[0];
		cell.OnClickBuyBtn();
		Click("OkBtn", "OnClick");
		return cell;
	}

	[Fact]
	public void BuyingSpendsDiscountedHonorAndAddsThePiece()
	{
		using (var g = new GameFixture())
		{
			AccessoryShopCellManager cell = Buy(g, 100000);
			AccessoryShopStruct offer = DataManager.Instance.m_AccessoryShopList[0];
			Accessary a = GameDataManager.GetAccessaryByAccNo(offer.SET_NO, offer.ACC_NO);
			// The price label uses thousands separators, so commas are removed before parsing. A
			// shown price below the table's PRICE proves the discount was applied.
			int shown = int.Parse(cell.m_PriceLabel.text.Replace(",", ""));
			Assert.True(shown < a.PRICE);
			// The purchase completes some frames after the confirm. The offer's BUY flag turning 1
			// marks it. Honor must then drop by exactly the shown price, and the piece appear at
			// level 1.
			Assert.True(GameFixture.RunUntil(() => DataManager.Instance.m_AccessoryShopList[0].BUY == 1));
			Assert.Equal(100000 - shown, (int)PlayerData.Instance.Honor);
			Assert.Equal(1, GameDataManager.GetUserAccessoryLevel(offer.SET_NO, offer.ACC_NO));
			AccessoryManager m = Object.FindObjectOfType<AccessoryManager>();
			Click("pop_accessory", "OnClickTab", offer.ACC_NO.ToString());
			// ACC_NO 1 to 5 picks the tab list in the order brooch, earring, necklace, ring,
			// hankie. The piece's cell is named NAME, a space, then PARTS.
			CUIListView tab = new[] { m.m_BroochListView, m.m_EarringListView, m.m_NecklaceListView, m.m_RingListView, m.m_HankieListView }[offer.ACC_NO - 1];
			Assert.Contains(Cells(tab), c => c.m_NameLabel.text == a.NAME + " " + a.PARTS);
		}
	}

	[Fact]
	public void BuyingWithTooLittleHonorIsRefused()
	{
		using (var g = new GameFixture())
		{
			// 10 honor cannot pay for the offer. Honor stays 10, and level 0 shows the piece was
			// not added.
			Buy(g, 10);
			AccessoryShopStruct offer = DataManager.Instance.m_AccessoryShopList[0];
			Assert.Equal(StringManager.Instance.GetString("str_shortage_honor"), IdleGameManager.Instance.cpopup._msg.text);
			Assert.Equal(10, (int)PlayerData.Instance.Honor);
			Assert.Equal(0, GameDataManager.GetUserAccessoryLevel(offer.SET_NO, offer.ACC_NO));
		}
	}

	// A kill once the best stage is 1,000 opens the accessory screen (str_Acc_lock).
	[Fact]
	public void BestStage1000UnlocksTheScreen()
	{
		using (var g = new GameFixture())
		{
			g.StartGame();
			// Waits for the main scene with a live enemy, since a kill is what rechecks the
			// unlock.
			Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene" && Enemy.Instance != null && Enemy.Instance.EnemyLive));
			// The attendance popup may not appear within the limit of 300. The wait's result is
			// ignored, and the popup is hidden only if it exists.
			GameFixture.RunUntil(() => SpecialAttendManager.Instance != null && SpecialAttendManager.Instance.gameObject.activeSelf, 300);
			if (SpecialAttendManager.Instance != null) SpecialAttendManager.Instance.Hide();
			Click("IdleGameManager", "OpenAccessory");
			Assert.Equal(StringManager.Instance.GetString("str_Acc_lock"), IdleGameManager.Instance.cpopup._msg.text);
			PlayerData pd = PlayerData.Instance;
			pd.BestStage = 1000;
			// Bit 16 is the same SpecialState flag that Open sets by hand. Here the game must set
			// it itself once BestStage is 1,000.
			Assert.True(GameFixture.RunUntil(() => (pd.SpecialState & 16) != 0));
			Click("IdleGameManager", "OpenAccessory");
			Assert.NotNull(Object.FindObjectOfType<AccessoryManager>());
		}
	}

	// The total relic rate is the sum of the rates the pieces show, also after an enchant; the relic screen and the AC detail show it.
	[Fact]
	public void TotalRelicRateIsTheSumOfThePiecesRates()
	{
		using (var g = new GameFixture())
		{
			AccessoryManager m = Open(g, 1000, 1, 1, 1, 4, 1, 1);
			PlayerData pd = PlayerData.Instance;
			EnchantFirstBrooch(m, pd);
			// A label such as "... +5%" splits at '+' into "5%", and trimming '%' leaves 5. Only
			// labels that are shown count toward the sum.
			int sum = Cells(m.m_BroochListView).Where(c => c.m_AddedRateLabel.gameObject.activeSelf).Sum(c => int.Parse(c.m_AddedRateLabel.text.Split('+')[1].TrimEnd('%')));
			Assert.True(sum >= 5 + 2);
			Assert.Equal(string.Format(StringManager.Instance.GetString("str_total_relic_rate_increase"), sum) + "%", m.m_TotalRelicRateLabel.text);
			Relic.Instance.gameObject.SetActive(false);   // the relic tab opened again
			Relic.Instance.gameObject.SetActive(true);
			Click("IdleGameManager", "OnClickAccDetail");
			string power = StringManager.Instance.GetString("str_side_power") + sum + "%";
			Assert.Equal(power, RelicDetailManager.Instance.m_Label.text);
			// The side label named AccBoogafuntion must show the same text as the relic detail.
			Assert.Equal(power, Engine.Find("AccBoogafuntion").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void BookAndRelicDetailOpen()
	{
		using (var g = new GameFixture())
		{
			Open(g, 0, 1, 1, 1);
			Click("pop_accessory", "OnClickBookBtn");
			AccessoryBookManager b = AccessoryBookManager.Instance;
			Assert.True(b.gameObject.activeSelf);
			UILabel[] rows = b.m_ListView.m_scItemList.GetComponentsInChildren<UILabel>();
			// The book lists 50 labelled rows even though only set 1 part 1 is owned. In the first
			// row, the first icon is expected white and the second black.
			Assert.Equal(50, rows.Length);
			UISprite[] icons = rows[0].transform.parent.GetComponentsInChildren<UISprite>();
			Assert.Equal(Color.white, icons[0].color);
			Assert.Equal(Color.black, icons[1].color);

			Click("IdleGameManager", "OnClickAccDetail");
			Assert.True(RelicDetailManager.Instance.gameObject.activeSelf);
			// The accessory detail button opens the shared relic detail with its kind set to "AC".
			Assert.Equal("AC", RelicDetailManager.Instance.m_Kind);
		}
	}
}
