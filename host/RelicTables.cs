// The materials screen (list, sell, alchemy tab), the alchemy result popup with their cells, and the relic screen's buttons, rows and popups in MainScene.
using System;
using UnityEngine;
using static Tables;

public static class RelicTables
{
	const string P = "Prefab/Main/Materials/";

	// Call after MainTables.Register: adds to its MainScene builder.
	public static void Register()
	{
		Action main = Engine.Scenes["MainScene"];
		Engine.Scenes["MainScene"] = () => { main(); Relic(); };

		Engine.Prefabs[P + "pop_material"] = go =>
		{
			MaterialManager m = go.AddComponent<MaterialManager>();
			// Two tabs: the materials list (selling) and alchemy.
			IngreWindow w = go.AddComponent<IngreWindow>();
			GameObject[] tabs = { Obj(go, "Tab1"), Obj(go, "Tab2") }, panels = { Obj(go, "Ingredient"), Obj(go, "Alchemy") };
			panels[1].SetActive(false);
			Tables.Set(w, "Tap", tabs);
			Tables.Set(w, "Child", panels);
			m.m_ListView = Tables.Kid<CUIListView>(panels[0], "m_ListView");
			m.m_ListView.m_ItemPrefab = Resources.Load(P + "MaterialItem") as GameObject;
			m.m_CommentLabel = new UILabel[3];
			m.m_SelectedObj = new GameObject[2];
			m.m_InfoBox = Resources.Load(P + "MaterialInfoCell") as GameObject;
		};
		Engine.Prefabs[P + "MaterialItem"] = go => go.AddComponent<MaterialItemManager>();
		Engine.Prefabs[P + "MaterialInfoCell"] = go => go.AddComponent<MaterialInfoCellManager>();
		Engine.Prefabs[P + "pop_material_combine"] = go =>
		{
			CUIListView l = Tables.Kid<CUIListView>(go, "m_ListView");
			l.m_ItemPrefab = Resources.Load(P + "MaterialCombineCell") as GameObject;
			go.AddComponent<MaterialCombineManager>().m_ListView = l;
		};
		Engine.Prefabs[P + "MaterialCombineCell"] = go => go.AddComponent<MaterialCombineCellManager>();
	}

	// Each gem relic's cost label sits on its upgrade button (a collider) beside the gem icon that MAX hides; the popups and lights start hidden.
	static void Relic()
	{
		Relic r = UnityEngine.Object.FindObjectOfType<Relic>();
		UILabel[] cost = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject b = Tables.Kid<BoxCollider>(r.gameObject, "Btn_Relic" + i).gameObject;
			cost[i] = Tables.Kid<UILabel>(b, "Label_Cost");
			Tables.Kid<UISprite>(b, "Gem");
		}
		Tables.Set(r, "Label_Cost", cost);
		GameObject[] lights = new GameObject[26];
		for (int i = 0; i < lights.Length; i++) (lights[i] = Obj(r.gameObject, "UpgradeLight" + i)).SetActive(false);
		Tables.Set(r, "UpgradeLight", lights);
		GameObject buy = Obj(r.gameObject, "PurchaseRelic");
		UILabel ok;
		Tables.Button(buy, "BtnOK", r.CallPurchaseRelic, out ok);
		Tables.Set(r, "BtnOKLock", Obj(buy, "BtnOKLock"));
		Tables.Set(r, "Label_value", Tables.Kid<UILabel>(buy, "Label_value"));
		buy.SetActive(false);
		Tables.Set(r, "PurchaseRelic", buy);
		r.ReSellRelic.SetActive(false);

		// The random relics' rows in the bought order under reSeliItem (a purchase turns it off and on): level, and the upgrade button with its cost and key or gem icon.
		GameObject rows = Obj(r.gameObject, "reSeliItem");
		Tables.Set(r, "reSeliItem", rows);
		for (int i = 0; i < 20; i++)
		{
			RelicRow row = Tables.Kid<RelicRow>(rows, "RelicRow" + i);
			row.m_Index = i;
			row.m_Body = Obj(row.gameObject, "m_Body");
			row.m_LvLabel = Tables.Kid<UILabel>(row.m_Body, "m_LvLabel");
			row.m_Btn = Tables.Button(row.m_Body, "Btn_RelicRow" + i, row.OnClickUpgrade, out row.m_CostLabel).GetComponent<UIButton>();
			row.m_KeyIcon = Obj(row.m_Btn.gameObject, "Key");
			row.m_GemIcon = Obj(row.m_Btn.gameObject, "Gem");
			row.m_Body.SetActive(false);
		}
	}
}
