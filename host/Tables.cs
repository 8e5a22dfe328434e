// The scene table and the prefab table: what Unity's saved scenes and prefabs would hand in (the engine wires the remaining fields).
using System;
using System.Reflection;
using UnityEngine;

public static class Tables
{
	public static void Register()
	{
		Engine.Scenes["LoadingScene"] = () =>
		{
			Cam();
			new GameObject("LoadingManager").AddComponent<LoadingManager>();
		};
		Engine.Scenes["TempScene"] = () =>
		{
			Cam();
			var m = new GameObject("TempSceneManager").AddComponent<TempSceneManager>();
			// Atlases are assets, not scene objects: they outlive the scene in DataManager.
			foreach (var f in new[] { "ATLAS_COSTUME_ARMOR", "ATLAS_COSTUME_SWORD", "ATLAS_NORMAL_ARMOR", "ATLAS_NORMAL_SWORD" })
				Set(m, f, Resources.Load("Atlas/" + f.Substring(6), typeof(UIAtlas)));
		};
		Engine.Prefabs["Prefab/Common/loading_spin"] = go => go.AddComponent<LoadingSpinManager>();
		Engine.Prefabs["Prefab/Common/Popup"] = go =>
		{
			var p = go.AddComponent<CPopup>();
			p._body_back = Kid<UISprite>(go, "body_back");
			p._title = Kid<UILabel>(go, "title");
			p._msg = Kid<UILabel>(go, "msg");
			p._okBtn = Button(go, "OkBtn", p.OnClickOkBtn, out p._okLabel);
			p._cancelBtn = Button(go, "CancelBtn", p.OnClickCancelBtn, out p._cancelLabel);
			p._confirmBtn = Button(go, "ConfirmBtn", p.OnClickConfirmBtn, out p._confirmLabel);
			EventDelegate.Add(Kid<UIButton>(go, "XBtn").onClick, p.OnClickXBtn);
		};
		MainTables.Register();
		HeroesTables.Register();
		CostumeTables.Register();
		AccessoryTables.Register();
		RelicTables.Register();
		MissionTables.Register();
		DailyTables.Register();
		ShopTables.Register();
		RouletteTables.Register();
		TournamentTables.Register();
		CountryTables.Register();
	}

	// The scene's camera (the UI is added under Camera.main).
	public static Camera Cam()
	{
		var go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	public static T Kid<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	// A button object whose click (UIButton.OnClick) runs call, with its label as a child.
	public static GameObject Button(GameObject parent, string name, EventDelegate.Callback call, out UILabel label)
	{
		var b = Kid<UIButton>(parent, name);
		EventDelegate.Add(b.onClick, call);
		label = Kid<UILabel>(b.gameObject, "Label");
		return b.gameObject;
	}

	// Sets a (possibly private) serialized field.
	public static GameObject Obj(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static GameObject Hidden(GameObject parent, string name)
	{
		GameObject go = Obj(parent, name);
		go.SetActive(false);
		return go;
	}

	// A recycling list under parent whose rows are built from the cell prefab at the given path.
	public static CUIListView List(GameObject parent, string name, string cell)
	{
		CUIListView v = Kid<CUIListView>(parent, name);
		v.m_ItemPrefab = Resources.Load(cell) as GameObject;
		return v;
	}

	public static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
}
