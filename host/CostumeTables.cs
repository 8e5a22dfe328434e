// The costume shops (scene objects added to MainScene), the wardrobe, the equipment gallery and the collection book, with their cells.
using System;
using UnityEngine;
using static Tables;

public static class CostumeTables
{
	/// <summary>
	/// Field names on both shop managers in class order Knight, Assassin, Archer, Wizard, Doctor;
	/// Shop's heroes array and Grids' "KSAWD" follow the same order, so index i means the same
	/// class in all three.
	/// </summary>
	static readonly string[] Cloths = { "m_KnightCloth", "m_AssassinCloth", "m_ArcherCloth", "m_WizardCloth", "m_DoctorCloth" };

	public static void Register()
	{
		// Reads the builder already stored under MainScene, so another Register must have set that
		// key before this one runs.
		Action main = Engine.Scenes["MainScene"];
		// The wrapper runs the earlier builder first, so IdleGameManager and its rigs exist by the
		// time Shop looks for them.
		Engine.Scenes["MainScene"] = () => { main(); Shop(); };

		Engine.Prefabs["Prefab/Shop/CostumeArmorCell"] = go =>
		{
			var c = go.AddComponent<CostumeArmorCellManager>();
			// BuyBtn wires the click to OnClickBuyBtn and hands back the button's label through
			// the out parameter as the price label.
			c.m_BuyBtn = BuyBtn(go, c.OnClickBuyBtn, out c.m_PriceLabel);
			UILabel l;
			// The detail button's label is not kept; l only takes the out value.
			Tables.Button(go, "DetailBtn", c.OnClickDetailBtn, out l);
		};
		Engine.Prefabs["Prefab/Shop/CostumeSwordCell"] = go =>
		{
			var c = go.AddComponent<CostumeSwordCellManager>();
			c.m_BuyBtn = BuyBtn(go, c.OnClickBuyBtn, out c.m_PriceLabel);
			UILabel l;
			Tables.Button(go, "DetailBtn", c.OnClickDetailBtn, out l);
		};
		Engine.Prefabs["Prefab/Closet/ClosetArmorCell"] = go => go.AddComponent<ClosetArmorCell>();
		Engine.Prefabs["Prefab/Closet/ClosetSwordCell"] = go => go.AddComponent<ClosetSwordCell>();
		Engine.Prefabs["Prefab/Closet/Closet"] = go =>
		{
			var c = go.AddComponent<Closet>();
			var armor = Obj(go, "Armor");
			var weapon = Obj(go, "Weapon");
			Tables.Set(c, "Armor", armor);
			Tables.Set(c, "Weapon", weapon);
			Tables.Set(c, "tab", new GameObject[2]);
			// Each grid field gets five grids, one per class: for example "ArmorGrid" gives
			// ArmorGridK, ArmorGridS, ArmorGridA, ArmorGridW and ArmorGridD.
			c.m_ArmorGrid = Grids(armor, "ArmorGrid");
			c.m_ArmorCostumeGrid = Grids(armor, "ArmorCostumeGrid");
			c.m_SwordGrid = Grids(weapon, "SwordGrid");
			c.m_SwordCostumeGrid = Grids(weapon, "SwordCostumeGrid");
			c.m_RingArmorEf = new GameObject[5];
			c.m_RingSwordEf = new GameObject[5];
			c.m_ArmorScrollview = new UIScrollView[5];
			c.m_WeaponScrollview = new UIScrollView[5];
			c.m_ArmorList = new UISprite[5];
			c.m_SwordList = new UISprite[5];
			// [0] shown while the picked item is locked, [1] the equip button.
			UILabel l;
			c.m_BtnState = new[] { Tables.Kid<UILabel>(go, "Locked").gameObject, Tables.Button(go, "ChangeBtn", c.Btn_Change, out l) };
		};
		Engine.Prefabs["Prefab/Book/CollectCell"] = go => go.AddComponent<CharacterCollectCellManager>();
		Engine.Prefabs["Prefab/Book/EquipCell"] = go => { go.AddComponent<BoxCollider>(); go.AddComponent<CharacterEquipCellManager>(); };
		Engine.Prefabs["Prefab/Book/Book"] = go =>
		{
			Tables.Kid<CharacterCollectManager>(go, "Collect").m_ListView = List(go, "CollectList", "Prefab/Book/CollectCell");
			Tables.Kid<CharacterEquipManager>(go, "Equip").m_EquipListView = List(go, "EquipList", "Prefab/Book/EquipCell");
		};
	}

	// The costume shop's tabs and the costume preview; buying dresses the heroes themselves.
	static void Shop()
	{
		// Finds the IdleGameManager made by the earlier MainScene builder; if it did not exist,
		// igm would be null and the next line would throw.
		var igm = UnityEngine.Object.FindObjectOfType<IdleGameManager>();
		var heroes = new[] { igm.KnightCharChange, igm.AssassinCharChange, igm.ArcherCharChange, igm.WizardCharChange, igm.DoctorCharChange };
		var root = Obj(igm.uiroot.gameObject, "CostumeShop");
		var a = Tables.Kid<CostumeArmorManager>(root, "CostumeArmor");
		// Armor and sword tabs share the same heroes and differ only in their cell prefab and
		// their OK and No handlers.
		Tab(a, "Prefab/Shop/CostumeArmorCell", heroes, a.OnClickOkBtn, a.OnClickNoBtn);
		var s = Tables.Kid<CostumeSwordManager>(root, "CostumeSword");
		Tab(s, "Prefab/Shop/CostumeSwordCell", heroes, s.OnClickOkBtn, s.OnClickNoBtn);
		Tables.Kid<CostumeDetailManager>(root, "CostumeDetail").m_Sprites = new UISprite[5];
	}

	/// <summary>
	/// Fills one shop manager through field names, so it works for both the armor and the sword
	/// manager; heroes[i] goes to Cloths[i], so both arrays must keep the same class order.
	/// </summary>
	static void Tab(MonoBehaviour m, string cell, GameObject[] heroes, EventDelegate.Callback ok, EventDelegate.Callback no)
	{
		Tables.Set(m, "m_ListView", List(m.gameObject, "List", cell));
		for (int i = 0; i < 5; i++) Tables.Set(m, Cloths[i], heroes[i]);
		// The price popup for a costume some classes already own.
		var popup = Obj(m.gameObject, "BuyPopup");
		Tables.Set(m, "m_BuyPriceLabel", Tables.Kid<UILabel>(popup, "Price"));
		UILabel l;
		Tables.Button(popup, "BuyOkBtn", ok, out l);
		Tables.Button(popup, "BuyNoBtn", no, out l);
		Tables.Set(m, "m_BuyPopup", popup);
		// Hidden until a purchase asks for it.
		popup.SetActive(false);
	}

	static UIButton BuyBtn(GameObject go, EventDelegate.Callback buy, out UILabel price)
	{
		var b = Tables.Button(go, "BuyBtn", buy, out price);
		// Button returns the button's GameObject; the collider is added to that object.
		b.AddComponent<BoxCollider>();
		return b.GetComponent<UIButton>();
	}

	static GameObject[] Grids(GameObject parent, string name)
	{
		var a = new GameObject[5];
		// "KSAWD"[i] picks the class letter for the name: i = 2 gives "SwordGridA" for the archer.
		for (int i = 0; i < 5; i++) a[i] = Tables.Kid<UIGrid>(parent, name + "KSAWD"[i]).gameObject;
		return a;
	}
}
