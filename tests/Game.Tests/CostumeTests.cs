// Costumes: the armor and weapon costume shops, the preview, the wardrobe, the equipment gallery and the collection book.
using UnityEngine;
using Xunit;

[Collection("Game")]
public class CostumeTests
{
	static T Cell<T>(string shop, int i) where T : Component =>
		GameObject.Find(shop).GetComponentsInChildren<T>()[i];

	static int Mask(bool sword) => sword
		? PlayerData.Instance.CSwordK & PlayerData.Instance.CSwordS & PlayerData.Instance.CSwordA & PlayerData.Instance.CSwordW & PlayerData.Instance.CSwordD
		: PlayerData.Instance.CostumeK & PlayerData.Instance.CostumeS & PlayerData.Instance.CostumeA & PlayerData.Instance.CostumeW & PlayerData.Instance.CostumeD;

	static CharChange Knight => IdleGameManager.Instance.KnightCharChange.GetComponent<CharChange>();

	// Nobody owns costume 1: its full price, a yes/no question, then all five own it and wear it.
	[Fact]
	public void BuyArmorCostumeForAllClasses()
	{
		using (GameFixture.Main())
		{
			Costume c = GameDataManager.GetCostumeArmorListForShop()[0];
			PlayerData.Instance.SetDia(5000 - PlayerData.Instance.Dia);
			Cell<CostumeArmorCellManager>("CostumeArmor", 0).OnClickBuyBtn();
			Assert.Equal(StringManager.Instance.GetString("str_purchase"), CPopup.Instance._msg.text);
			CPopup.Instance.OnClickOkBtn();
			Assert.Equal(4000, (int)PlayerData.Instance.Dia);
			Assert.Equal(c.BIT_NO, Mask(false) & c.BIT_NO);
			Assert.True(PlayerData.Instance.NowArmorFlag[0]);
			Assert.Equal(c.NO - 1, (int)PlayerData.Instance.NowArmorIdx[0]);
			Assert.Equal(c.PATH.Split('/')[0], Knight.m_Character.spriteName);
			Assert.False(Cell<CostumeArmorCellManager>("CostumeArmor", 0).m_BuyBtn.GetComponent<BoxCollider>().enabled);
		}
	}

	// The partial buy: two classes own weapon costume 1, so only the three missing are charged (1000 / 5 * 3).
	[Fact]
	public void BuyWeaponCostumeChargesOnlyMissingClasses()
	{
		using (GameFixture.Main())
		{
			Costume c = GameDataManager.GetCostumeSwordListForShop()[0];
			PlayerData.Instance.CSwordK |= c.BIT_NO;
			PlayerData.Instance.CSwordS |= c.BIT_NO;
			PlayerData.Instance.SetDia(5000 - PlayerData.Instance.Dia);
			var shop = GameObject.Find("CostumeSword").GetComponent<CostumeSwordManager>();
			shop.m_ListView.Refresh();
			var cell = Cell<CostumeSwordCellManager>("CostumeSword", 0);
			Assert.Equal("600", cell.m_PriceLabel.text);
			cell.OnClickBuyBtn();
			Assert.Equal("X 600", shop.m_BuyPriceLabel.text);
			Assert.Null(Program.Click("BuyOkBtn", "OnClick"));
			Assert.Equal(4400, (int)PlayerData.Instance.Dia);
			Assert.Equal(c.BIT_NO, Mask(true) & c.BIT_NO);
			Assert.True(PlayerData.Instance.NowSwordFlag[0]);
			Assert.Equal(c.NO - 1, (int)PlayerData.Instance.NowSwordIdx[0]);
		}
	}

	// Too few gems: the shortage question, nothing charged or owned, and the shop takes a new buy.
	[Fact]
	public void BuyWithTooFewGems()
	{
		using (GameFixture.Main())
		{
			Costume c = GameDataManager.GetCostumeArmorListForShop()[0];
			PlayerData.Instance.SetDia(100 - PlayerData.Instance.Dia);
			Cell<CostumeArmorCellManager>("CostumeArmor", 0).OnClickBuyBtn();
			CPopup.Instance.OnClickOkBtn();
			Assert.Equal(StringManager.Instance.GetString("str_dia_shortage"), CPopup.Instance._msg.text);
			Assert.Equal(100, (int)PlayerData.Instance.Dia);
			Assert.Equal(0, PlayerData.Instance.CostumeK & c.BIT_NO);
			Assert.False(DataManager.Instance.m_CostumeBuyFlag);
		}
	}

	// The preview shows the costume's name and one sprite per class.
	[Fact]
	public void PreviewCostume()
	{
		using (GameFixture.Main())
		{
			Costume c = GameDataManager.GetCostumeSwordListForShop()[2];
			Cell<CostumeSwordCellManager>("CostumeSword", 2).OnClickDetailBtn();
			Assert.True(CostumeDetailManager.Instance.gameObject.activeSelf);
			Assert.Equal(c.NAME, CostumeDetailManager.Instance.m_TitleLabe.text);
			Assert.Equal(c.PATH.Split('/')[4], CostumeDetailManager.Instance.m_Sprites[4].spriteName);
		}
	}

	// The knight owns armor costume 2: unlocked in the wardrobe, picked and equipped; costume 3 stays locked.
	[Fact]
	public void WardrobeEquipsOwnedCostume()
	{
		using (GameFixture.Main())
		{
			Costume c = GameDataManager.GetCostumeArmorListForCloset()[1];
			PlayerData.Instance.CostumeK |= c.BIT_NO;
			IdleGameManager.Instance.OpenCloset();
			Closet closet = Closet.Instance;
			Assert.Equal(StringManager.Instance.Format(StringManager.Instance.GetString("str_total_armor_have_cnt"), 6), closet.m_TotalArmorCntLabel.text);
			var cells = closet.m_ArmorCostumeGrid[0].GetComponentsInChildren<ClosetArmorCell>();
			Assert.True(cells[2].m_Lock.activeSelf);
			Assert.False(cells[1].m_Lock.activeSelf);
			cells[1].OnClick();
			Assert.Equal(c.NAME, closet.m_ItemName.text);
			Assert.True(closet.m_BtnState[1].activeSelf);
			Assert.Null(Program.Click("ChangeBtn", "OnClick"));
			Assert.Equal(1, (int)PlayerData.Instance.NowArmorIdx[0]);
			Assert.True(PlayerData.Instance.NowArmorFlag[0]);
			Assert.Equal(c.PATH.Split('/')[0], Knight.m_Character.spriteName);
			Assert.Equal(c.PATH.Split('/')[0], closet.m_ArmorList[0].spriteName);
		}
	}

	// In the gallery the knight's first armor and his costume 1 are unlocked; his last armor and costume 2 are locked.
	[Fact]
	public void GalleryLocksWhatIsNotOwned()
	{
		using (GameFixture.Main())
		{
			PlayerData.Instance.CostumeK |= GameDataManager.GetCostumeArmorListForCloset()[0].BIT_NO;
			IdleGameManager.Instance.OpenBook();
			GameFixture.RunUntil(() => false, 2);
			var cells = GameObject.Find("EquipList").GetComponentsInChildren<CharacterEquipCellManager>();
			int n = ArmorDataManager.Instance.GetArmorList().Count * 5;
			Assert.False(cells[0].m_LockObj.activeSelf);
			Assert.True(cells[n - 5].m_LockObj.activeSelf);
			Assert.False(cells[n].m_LockObj.activeSelf);
			Assert.True(cells[n + 5].m_LockObj.activeSelf);
		}
	}

	// The VIP weapon pack, delivered as a credit, unlocks its costume for every class in the wardrobe.
	[Fact]
	public void VipWeaponPackCostumeShowsInWardrobe()
	{
		using (var g = GameFixture.Main())
		{
			g.Credit("new_dia_weapon");
			InAppPurchaser.Instance.ReceiveCredit();
			Assert.True(GameFixture.RunUntil(() => CPopup.Instance.gameObject.activeSelf && CPopup.Instance._msg.text == StringManager.Instance.GetString("str_shop_msg_buy_complete"), 150));
			Assert.Null(Program.Click("ConfirmBtn", "OnClick"));
			IdleGameManager.Instance.OpenCloset();
			Closet.Instance.Tab_Weapon();
			foreach (GameObject grid in Closet.Instance.m_SwordCostumeGrid)
			{
				ClosetSwordCell[] owned = System.Array.FindAll(grid.GetComponentsInChildren<ClosetSwordCell>(), x => !x.m_Lock.activeSelf);
				Assert.Single(owned);
				owned[0].OnClick();
				Assert.Equal("VIP Weapon Costume", Closet.Instance.m_ItemName.text);
			}
		}
	}

	// The book shows a relic locked until it has a level, then its level.
	[Fact]
	public void BookShowsOwnedRelics()
	{
		using (GameFixture.Main())
		{
			PlayerData.Instance.Relic4 = 3;
			IdleGameManager.Instance.OpenBook();
			GameFixture.RunUntil(() => false, 2);
			var cells = GameObject.Find("CollectList").GetComponentsInChildren<CharacterCollectCellManager>();
			var fairy = System.Array.Find(cells, x => x.m_ItemObj.spriteName == "boxfairy");
			var explorer = System.Array.Find(cells, x => x.m_ItemObj.spriteName == "explorer");
			Assert.False(fairy.m_LockObj.activeSelf);
			Assert.Equal("LV.3", fairy.m_LabelObj.text);
			Assert.True(explorer.m_LockObj.activeSelf);
		}
	}
}
