// Shop: the web checkout (unpaid), credits delivered by the test alone, the package shop, local prices, monthly packs, the grow-up pack.
using System;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ShopTests
{
	static void Start(GameFixture g)
	{
		PlayerPrefs.Save();
		g.StartGame();
		Assert.True(GameFixture.RunUntil(() => IdleGameManager.Instance != null && IdleGameManager.Instance.cpopup != null && InAppPurchaser.Instance != null));
		GameFixture.RunUntil(() => false, 3);
	}

	static void Click(string obj) => Assert.Null(Program.Click(obj, "OnClick"));

	static bool Bought() => CPopup.Instance.gameObject.activeSelf && CPopup.Instance._msg.text == StringManager.Instance.GetString("str_shop_msg_buy_complete");

	// Buys on the open shop: the checkout opens, its web view collects the credits when done; waits for the "bought" popup (false: none came).
	static bool Checkout(string product)
	{
		Click("Buy_" + product);
		return GameFixture.RunUntil(Bought, 300);
	}

	static PackageCellManager[] Cells() => GameObject.Find("PackageList").GetComponentsInChildren<PackageCellManager>();

	// Buying gems sends the request and opens the checkout page; unpaid (the server has no route that delivers a credit), no credit comes and a forged receipt verifies nothing.
	[Fact]
	public void CheckoutOpensPageAndGrantsNothingUnpaid()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			int dia = PlayerData.Instance.Dia;
			Application.LastOpenedURL = null;
			Assert.False(new HttpClient().PostAsync(g.Server.Urls.First() + "/admin/credit?user=" + Uri.EscapeDataString(PlayerData.Instance.id) + "&product=cash1", null).Result.IsSuccessStatusCode);
			Click("ShopBtn");
			Assert.False(Checkout("cash1"));
			Assert.EndsWith("/checkout?user=" + Uri.EscapeDataString(PlayerData.Instance.id) + "&product=cash1", Application.LastOpenedURL);
			InAppPurchaser.Instance.ProcessPurchase("cash6", "forged");
			Assert.False(GameFixture.RunUntil(Bought, 150));
			Assert.Equal(dia, (int)PlayerData.Instance.Dia);
		}
	}

	// A credit delivered by test code is collected when the checkout is done, verified, and after the cloud save and the "bought" popup its gems arrive, once.
	[Fact]
	public void DeliveredCreditGrantsItsProductOnce()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			int dia = PlayerData.Instance.Dia;
			g.Credit("cash2");
			Click("ShopBtn");
			Assert.True(Checkout("cash2"));
			Assert.Equal(dia, (int)PlayerData.Instance.Dia);
			Click("ConfirmBtn");
			Assert.Equal(dia + 900, (int)PlayerData.Instance.Dia);
			Assert.False(Checkout("cash2"));
			Assert.Equal(dia + 900, (int)PlayerData.Instance.Dia);
		}
	}

	// A paid monthly honor pack pays its first day (29 days left: 520 honor).
	[Fact]
	public void MonthlyPackPaysFirstDay()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			int honor = PlayerData.Instance.Honor;
			g.Credit("month1");
			Click("ShopBtn");
			Assert.True(Checkout("month1"));
			Click("ConfirmBtn");
			Assert.True(GameFixture.RunUntil(() => PlayerData.Instance.Honor > honor, 150));
			Assert.Equal(honor + 520, (int)PlayerData.Instance.Honor);
		}
	}

	// The package list with won and dollar prices; a one-time package bought leaves the list, also after reopening.
	[Fact]
	public void PackageShopPricesAndOneTimePurchase()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			try
			{
				Application.systemLanguage = SystemLanguage.Korean;
				Click("ShopBtn");
				Assert.Equal(9, Cells().Length);
				Assert.Equal("Honor Package", Cells()[1].m_NameLabel.text);
				Assert.Equal("￦3,300", Cells()[1].m_PriceLabel.text);
				Click("ShopCloseBtn");
				Application.systemLanguage = SystemLanguage.English;
				Click("ShopBtn");
				Assert.Equal("$2.99", Cells()[1].m_PriceLabel.text);
				int honor = PlayerData.Instance.Honor;
				Cells()[1].OnClickBuyBtn();
				Click("OkBtn");
				Assert.True(Bought());
				Click("ConfirmBtn");
				Assert.Equal(honor + 400, (int)PlayerData.Instance.Honor);
				Click("ShopCloseBtn");
				Click("ShopBtn");
				Assert.Equal(new[] { "Gem Package", "Happy Buff Package" }, Cells().Take(2).Select(c => c.m_NameLabel.text));
				Assert.Equal(8, Cells().Length);
			}
			finally { Application.systemLanguage = SystemLanguage.English; }
		}
	}

	// A milestone reached by stage is claimed once (then the buy offer), the review prompt opens the store, the tier's table.
	[Fact]
	public void GrowUpMilestoneClaimedOnce()
	{
		using (var g = new GameFixture())
		{
			Start(g);
			PlayerData.Instance.GrowUpPack = 1 | 2044;
			PlayerData.Instance.Stage = 150;
			PlayerData.Instance.NewTuto = 16;
			Start(g);
			int dia = PlayerData.Instance.Dia;
			Click("ShopBtn");
			Click("GrowUpBtn");
			Assert.Equal(dia + 100, (int)PlayerData.Instance.Dia);
			Click("ConfirmBtn");
			Application.LastOpenedURL = null;
			Click("ReviewYesBtn");
			Assert.True(GameFixture.RunUntil(() => Application.LastOpenedURL != null, 300));
			Assert.Contains("/store/", Application.LastOpenedURL);
			Click("GrowUpBtn");
			Assert.True(GameObject.Find("GrowUpBuyPopup") != null);
			Assert.Equal(dia + 100, (int)PlayerData.Instance.Dia);
			Assert.Equal(2044, (int)PlayerData.Instance.GrowUpPack);
			Click("GrowUpBuyPopupDetailBtn");
			GrowupPan[] rows = GameObject.Find("GrowUpWindow").GetComponentsInChildren<GrowupPan>();
			Assert.Equal(10, rows.Length);
			Assert.Equal("80", rows[0].m_Label_honor.text);
		}
	}
}
