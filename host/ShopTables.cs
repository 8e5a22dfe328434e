// The shop (MainScene): the purchaser, the shop screen (Menu.m_Shop) with the web-checkout buttons and the package shop,
// the grow-up banner with its price popups, reward table and review prompt; the package cell and grow-up row prefabs.
using System;
using UnityEngine;
using static Tables;

public static class ShopTables
{
	// Products sold on the web checkout; the last four are the costume packs Shop hides or locks once bought.
	static readonly string[] Products = { "cash1", "cash2", "cash3", "cash4", "cash5", "cash6", "ahonor1", "ahonor2", "ahonor3", "ahonor4",
		"ahonor5", "ahonor6", "month1", "month2", "new_dia_armor", "new_dia_weapon", "new_honor_armor", "new_honor_weapon" };
	static readonly string[] ShopBtns = { "m_Vip3Btn", "m_Vip4Btn", "m_HonorArmorBtn", "m_HonorWeaponBtn" };

	public static void Register()
	{
		Action main = Engine.Scenes["MainScene"];
		Engine.Scenes["MainScene"] = () => { main(); Scene(); };
		Engine.Prefabs["Prefab/Shop/PackageCell"] = go =>
		{
			PackageCellManager c = go.AddComponent<PackageCellManager>();
			GameObject buy = Tables.Button(go, "BuyBtn", c.OnClickBuyBtn, out c.m_PriceLabel);
			buy.AddComponent<BoxCollider>();
			c.m_BuyBtn = buy.GetComponent<UIButton>();
			UILabel l;
			c.m_DetailBtn = Tables.Button(go, "DetailBtn", c.OnClickDetailBtn, out l);
		};
		Engine.Prefabs["Prefab/GrowUp/growuppan"] = go => go.AddComponent<GrowupPan>();
	}

	static void Scene()
	{
		IdleGameManager igm = UnityEngine.Object.FindObjectOfType<IdleGameManager>();
		GameObject ui = igm.uiroot.gameObject;
		InAppPurchaser iap = Tables.Kid<InAppPurchaser>(ui, "InAppPurchaser");
		UILabel l;

		// The shop screen, made before the menu that hides it, so that its panels wake (and set their Instance) at the start.
		GameObject shop = igm.menu != null && igm.menu.m_Shop != null ? igm.menu.m_Shop : Obj(ui, "ShopWindow");
		Tables.Button(shop, "ShopCloseBtn", () => shop.SetActive(false), out l);
		Shop s = UnityEngine.Object.FindObjectOfType<Shop>();
		for (int i = 0; i < Products.Length; i++)
		{
			string id = Products[i];
			GameObject b = Tables.Button(shop, "Buy_" + id, () => iap.BuyProductID(id), out l);
			if (i >= Products.Length - 4) Tables.Set(s, ShopBtns[i - Products.Length + 4], b.GetComponent<UIButton>());
		}
		PackageManager pm = Tables.Kid<PackageManager>(shop, "PackageShop");
		pm.m_ListView = Tables.Kid<CUIListView>(pm.gameObject, "PackageList");
		pm.m_ListView.m_ItemPrefab = Resources.Load("Prefab/Shop/PackageCell") as GameObject;
		PackageDetailManager detail = Tables.Kid<PackageDetailManager>(shop, "PackageDetail");
		Tables.Button(detail.gameObject, "PackageDetailCloseBtn", detail.Hide, out l);

		// The grow-up banner heads the package list; its manager stays awake on the main screen.
		GrowUpPack gp = Tables.Kid<GrowUpPack>(ui, "GrowUpPack");
		GameObject banner = gp.m_GrowUpPack = Obj(pm.gameObject, "GrowUpBanner");
		pm.m_GrowUpPack = new[] { banner, Hidden(pm.gameObject, "GrowUpBanner2") };
		Tables.Set(gp, "m_Label_Grow", Tables.Kid<UILabel>(banner, "m_Label_Grow"));
		gp.m_Label_limite = Tables.Kid<UILabel>(banner, "m_Label_limite");
		gp.m_Label_title = Tables.Kid<UILabel>(banner, "m_Label_title");
		gp.m_Lock = Obj(banner, "m_Lock");
		Tables.Button(banner, "GrowUpBtn", gp.Btn_Click, out l);
		Tables.Button(banner, "GrowUpPreviewBtn", gp.OpenPriview, out l);
		Tables.Button(banner, "GrowUpInfoBtn", gp.Btn_GrowUpWindow, out l);
		gp.m_Priview = Popup(ui, "GrowUpPreview", gp.Btn_BuyOK);
		gp.m_BuyPopup = Popup(ui, "GrowUpBuyPopup", null);

		GrowUpWindow w = Tables.Kid<GrowUpWindow>(ui, "GrowUpWindow");
		w.m_grid = Tables.Kid<UIGrid>(w.gameObject, "m_grid").gameObject;
		w.m_Free = new GameObject[2];
		Tables.Button(w.gameObject, "GrowUpWindowCloseBtn", () => w.gameObject.SetActive(false), out l);
		w.gameObject.SetActive(false);
		gp.GrowUpWindow = w.gameObject;
		Tables.Set(UnityEngine.Object.FindObjectOfType<GrowUpPack23>(), "m_Window", w.gameObject);

		// The review prompt: its labels are those of its two buttons.
		ReviewPlz rv = Tables.Kid<ReviewPlz>(ui, "ReviewPopup");
		Tables.Button(rv.gameObject, "ReviewYesBtn", gp.OnClickReview, out l);
		Tables.Set(rv, "Label1", l);
		Tables.Button(rv.gameObject, "ReviewNoBtn", () => rv.gameObject.SetActive(false), out l);
		Tables.Set(rv, "Label2", l);
		rv.gameObject.SetActive(false);
		gp.m_ReviewPopup = rv.gameObject;

		if (igm.menu == null) igm.menu = Tables.Kid<Menu>(ui, "Menu");
		if (igm.menu.m_Shop == null) igm.menu.m_Shop = shop;
		Tables.Button(ui, "ShopBtn", igm.menu.Btn_Nodia_GoShop, out l);
	}

	// A grow-up price popup: buy (the popup's own Btn_Buy when buy is null), the reward table, close; its buy button shows the price.
	static GameObject Popup(GameObject ui, string name, EventDelegate.Callback buy)
	{
		BuyPopup p = Tables.Kid<BuyPopup>(ui, name);
		Tables.Button(p.gameObject, name + "BuyBtn", buy ?? p.Btn_Buy, out p.m_BtnPrice);
		UILabel l;
		Tables.Button(p.gameObject, name + "DetailBtn", p.OnClickDetail, out l);
		Tables.Button(p.gameObject, name + "CloseBtn", () => p.gameObject.SetActive(false), out l);
		p.gameObject.SetActive(false);
		return p.gameObject;
	}
}
