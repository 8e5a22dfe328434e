// The accessory prefabs: the five-tab screen, enchanting, the shop and the book, with their list cells.
using UnityEngine;
using static Tables;

public static class AccessoryTables
{
	/// <summary>
	/// Path prefix for every key registered here and for the cell prefabs List loads, so a cell
	/// name such as "AccessoryItem" resolves to the key its own builder is stored under.
	/// </summary>
	const string P = "Prefab/Main/Accessary/";

	/// <summary>
	/// Each entry maps a prefab path to a builder that gets the new object and adds the manager and
	/// the children its fields point to.
	/// </summary>
	public static void Register()
	{
		Engine.Prefabs[P + "pop_accessory"] = go =>
		{
			AccessoryManager m = go.AddComponent<AccessoryManager>();
			// All five category lists share the one AccessoryItem cell, whose builder is
			// registered next.
			m.m_BroochListView = List(go, "m_BroochListView", "AccessoryItem");
			m.m_EarringListView = List(go, "m_EarringListView", "AccessoryItem");
			m.m_NecklaceListView = List(go, "m_NecklaceListView", "AccessoryItem");
			m.m_RingListView = List(go, "m_RingListView", "AccessoryItem");
			m.m_HankieListView = List(go, "m_HankieListView", "AccessoryItem");
			m.m_Back = new GameObject[5];
			m.m_Popup = Obj(go, "m_Popup");
			// The popup starts hidden.
			m.m_Popup.SetActive(false);
			Named(go, 5);
		};
		Engine.Prefabs[P + "AccessoryItem"] = go =>
		{
			AccessoryItemManager c = go.AddComponent<AccessoryItemManager>();
			c.m_BuyBtn = Tables.Kid<UIButton>(go, "m_BuyBtn");
			c.m_BuyBtn.gameObject.AddComponent<BoxCollider>();
		};
		Engine.Prefabs[P + "pop_accessory_enchant"] = go =>
		{
			AccessoryEnchantManager e = go.AddComponent<AccessoryEnchantManager>();
			// These arrays are only sized: five places for the set icons and materials, four for
			// the catalyst slots, all left null here.
			e.m_AccessorySetIcons = new UISprite[5];
			e.m_MaterialImages = new UISprite[5];
			e.m_CatalystBlockObj = new GameObject[4];
			e.m_CatalystCntLabels = new UILabel[4];
			e.m_SelectedRingImage = new UISprite[4];
			Named(go, 4);
		};
		Engine.Prefabs[P + "pop_accessory_shop"] = go =>
		{
			AccessoryShopManager s = go.AddComponent<AccessoryShopManager>();
			s.m_ListView = List(go, "m_ListView", "AccessoryShopCell");
		};
		Engine.Prefabs[P + "AccessoryShopCell"] = go => go.AddComponent<AccessoryShopCellManager>().m_SmallIcon = new UISprite[5];
		Engine.Prefabs[P + "pop_accessory_book"] = go => go.AddComponent<AccessoryBookManager>().m_ListView = List(go, "m_ListView", "AccessoryBookCell");
		Engine.Prefabs[P + "AccessoryBookCell"] = go =>
		{
			Tables.Kid<UILabel>(go, "Name");
			// The book cell gets no manager: just a "Name" label and five sprites named Icon1 to
			// Icon5.
			for (int i = 1; i <= 5; i++) Tables.Kid<UISprite>(go, "Icon" + i);
		};
	}

	static CUIListView List(GameObject parent, string name, string cell)
	{
		CUIListView l = Tables.Kid<CUIListView>(parent, name);
		// The loaded cell prefab is the one whose builder is registered above under P plus the
		// same cell name.
		l.m_ItemPrefab = Resources.Load(P + cell) as GameObject;
		return l;
	}

	// Tab and catalyst objects named "1".."n": the handlers read the number from the clicked object's name.
	static void Named(GameObject parent, int n)
	{
		for (int i = 1; i <= n; i++) Obj(parent, i.ToString());
	}
}
