// The main screen: MainScene (camera, IdleGameManager, the fight and what the screen holds) and the prefabs IdleGameManager loads.
using System;
using System.Reflection;
using UnityEngine;

public static class MainTables
{
	public static void Register()
	{
		// Assigns rather than wraps: this is the base MainScene builder that the other tables
		// wrap, so it must be registered before them, or it would replace their additions.
		Engine.Scenes["MainScene"] = Scene;
		Engine.Prefabs["Prefab/Sound/SoundGM"] = go => go.AddComponent<SoundGM>();
		Engine.Prefabs["Prefab/Main/Relic/RelicDetail"] = go => go.AddComponent<RelicDetailManager>();
		Engine.Prefabs["Prefab/Main/Shop/ShopADPopup"] = go => go.AddComponent<ShopDetailManager>();
		Engine.Prefabs["Prefab/Dungeon/pop_dungeon_detail"] = go => go.AddComponent<DungeonDetailManager>();
		Engine.Prefabs["Prefab/Common/Talk_END"] = go => { UILabel l; Tables.Button(go, "EndCloseBtn", go.AddComponent<EndContentsManager>().Hide, out l); };
		Engine.Prefabs["Prefab/Main/Attend/SpecialAttendance"] = go =>
		{
			SpecialAttendManager m = go.AddComponent<SpecialAttendManager>();
			m.m_ListView = Tables.Kid<CUIListView>(go, "m_ListView");
			// Here the cell is a hidden template child, not a loaded prefab; MissionTables
			// registers the same key too, and whichever Register runs later keeps the key.
			m.m_ListView.m_ItemPrefab = Template(m, "Cell", typeof(SpcialAttendCellManager));
		};
		// Screens of their own areas, or with no screen class written: the prefab as it is.
		foreach (string p in new[] { "Main/Accessary/pop_accessory_shop", "Main/Accessary/pop_accessory_enchant", "Main/Accessary/pop_accessory_book",
			"Main/Accessary/pop_accessory", "Main/Materials/pop_material_combine", "Main/Materials/pop_material", "Main/Option/Country", "Main/Option/Language",
			"Main/Option/Option", "Main/Attend/Attendance", "Main/Pet/PetDetail", "Main/Pet/PetShop", "Main/Relic/AncientRelic",
			"Main/Relic/LegendRelic", "Main/Post/Post", "Closet/Closet", "Book/Book", "Quest/Quest", "Roulette/Roulette", "Storybook/StoryBook", "Rebirth/Revival",
			"Login/LoginReward", "Main/Tournament/Reward/Personal/reward_tournament", "Main/Tournament/Reward/Team/reward_tournament",
			"Main/Tournament/Rank/Personal/rank_tournament", "Main/Tournament/Rank/Team/rank_tournament", "Main/Tournament/Result/Personal/result_tournament",
			"Main/Tournament/Result/Team/result_tournament", "Main/Tournament/TeamRank/team_rank" })
			if (!Engine.Prefabs.ContainsKey("Prefab/" + p)) Engine.Prefabs["Prefab/" + p] = go => { };
	}

	static void Scene()
	{
		Tables.Cam().gameObject.AddComponent<CameraShake>();
		GameObject ui = new GameObject("UI Root");
		// The manager lives on a child of the UI root, while uiroot is the UIRoot added to the
		// root object itself.
		IdleGameManager igm = Tables.Kid<IdleGameManager>(ui, "IdleGameManager");
		igm.uiroot = ui.AddComponent<UIRoot>();
		// Each Size call gives an array field that many null places: for example Label_Key becomes
		// a two-element array.
		Size(igm, "Label_Key", 2);
		Size(igm, "Label_Honor", 1);
		Size(igm, "LockTeamSkill", 3);
		Size(igm, "m_LabelTeamSkillStage", 3);
		Size(igm, "TeamSkillLight", 3);
		Size(igm, "CharLock", 4);
		// Pets: one parent per hero under m_PetObj (shown once a pet is equipped), each with its skin.
		igm.m_PetObj = Obj(igm.gameObject, "m_PetObj");
		igm.m_PetObj.SetActive(false);
		igm.m_PetParents = new GameObject[5];
		igm.m_PetSkins = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			igm.m_PetParents[i] = Obj(igm.m_PetObj, "Pet" + i);
			// Each pet skin carries a sprite, a sprite animation and an Animator, under Pet0 to
			// Pet4 inside the hidden m_PetObj.
			igm.m_PetSkins[i] = Obj(igm.m_PetParents[i], "Skin", typeof(UISprite), typeof(UISpriteAnimation), typeof(Animator));
		}

		foreach (string h in new[] { "Knight", "Assassin", "Archer", "Wizard", "Doctor" })
		{
			CharChange cc = Tables.Kid<CharChange>(igm.gameObject, h + "CharChange");
			foreach (string part in new[] { "_Head", "_Face", "_Neck", "_Body", "_Arm1", "_Arm2", "_Leg1", "_Leg2" })
				Tables.Set(cc, part, Obj(cc.gameObject, part, typeof(SpriteRenderer)));
			// Both weapon renderers go into one array, and the single throw renderer into its own
			// one-element array.
			Tables.Set(cc, "_Weapon", new[] { Obj(cc.gameObject, "Weapon1", typeof(SpriteRenderer)), Obj(cc.gameObject, "Weapon2", typeof(SpriteRenderer)) });
			Tables.Set(cc, "_Throw", new[] { Obj(cc.gameObject, "Throw", typeof(SpriteRenderer)) });
			// Stores the rig in KnightCharChange, AssassinCharChange and so on, the fields the
			// other tables read back by name.
			Tables.Set(igm, h + "CharChange", cc.gameObject);
		}

		// GetEffect gets a window m_Effect holding its sprite and label; the GetEffect object is
		// then shared by IdleGameManager and the relic screen.
		GameObject effect = Window(Tables.Kid<GetEffect>(ui, "GetEffect"), "m_Effect", "m_Sprite", "m_Label").gameObject;
		igm.GetEffect = effect;
		Relic relic = Tables.Kid<Relic>(ui, "Relic");
		igm.RELIC = relic.gameObject;
		foreach (string f in new[] { "Label_Relic", "Label_Yellow", "Label_Cost" }) Size(relic, f, 3);
		Size(relic, "UpgradeLight", 26);
		Tables.Set(relic, "GetEffect", effect);
		relic.ReSellRelic = Tables.Kid<ResellRelic>(relic.gameObject, "ReSellRelic").gameObject;
		GameObject bangchi = Tables.Kid<BangChi>(ui, "BangChi").gameObject;
		// BangChi starts hidden and is stored in IdleGameManager's non-public BangChi field, which
		// DailyTables reads back.
		bangchi.SetActive(false);
		Tables.Set(igm, "BangChi", bangchi);

		Enemy enemy = new GameObject("Enemy").AddComponent<Enemy>();
		Weapon weapon = Tables.Kid<Weapon>(ui, "Weapon");
		// Assumes m_Cell already has at least five places; each holds the object of child Cell0 to
		// Cell4.
		for (int i = 0; i < 5; i++) weapon.m_Cell[i] = Tables.Kid<Armoritem>(weapon.gameObject, "Cell" + i).gameObject;
		weapon.m_DetailArmor = Tables.Kid<DetailArmor>(weapon.gameObject, "DetailArmor").gameObject;
		// The armor shop is reached through the enemy's Weapon field.
		enemy.Weapon = weapon.gameObject;

		// The level-up-all button (HomeTeam.Btn_AllLvUp) with IdleGameManager's lock over it.
		UILabel label;
		GameObject all = Tables.Button(ui, "AllLvUpBtn", Tables.Kid<HomeTeam>(ui, "HomeTeam").Btn_AllLvUp, out label);
		Tables.Set(igm, "AllLvUpLock", Obj(all, "AllLvUpLock"));
		foreach (Type t in new[] { typeof(FadeManager), typeof(Item), typeof(MemoryPool), typeof(Notice2), typeof(CpopupManager), typeof(BGMove), typeof(Shop),
			typeof(GrowUpPack23), typeof(BangchiGM), typeof(FreeCheck), typeof(TournamentManager) })
			new GameObject(t.Name).AddComponent(t).transform.SetParent(ui.transform, false);
		Window(Tables.Kid<Notice>(ui, "Notice"), "m_Window", "m_Title", "m_Msg", "m_Icon");
		Window(Tables.Kid<TipGm>(ui, "TipGm"), "m_Tip", "m_TipLabel");
		Window(Tables.Kid<Tutorial>(ui, "Tutorial"), "m_Window", "m_Label");
		Size(Tables.Kid<ServerBrigde>(ui, "ServerBrigde"), "TimeRemain", 2);

		// Hit feedback: floating numbers (UI) and drops (world), each pool made from a hidden template; a shown number hides after a second.
		UIChildManager fonts = Tables.Kid<UIPoolManager>(ui, "UIPoolManager").gameObject.AddComponent<UIChildManager>();
		// Each hit-number pool starts from one hidden template: a label with an ActiveTimer set by
		// Font.
		fonts.m_GFonts = Font(fonts, "GFont");
		fonts.m_DFonts = Font(fonts, "DFont");
		fonts.m_D2Fonts = Font(fonts, "D2Font");
		fonts.m_HFonts = Font(fonts, "HFont");
		fonts.m_H2Fonts = Font(fonts, "H2Font");
		// The drop pool's ChildManager sits on the same object as the PoolManager.
		ChildManager drops = new GameObject("PoolManager").AddComponent<PoolManager>().gameObject.AddComponent<ChildManager>();
		drops.m_Materials = Template(drops, "Material", typeof(SpriteRenderer), typeof(DropedItem));
		drops.m_Golds = Template(drops, "Gold", typeof(SpriteRenderer));
		drops.m_Dias = Template(drops, "Dia", typeof(SpriteRenderer));
		drops.m_Honors = Template(drops, "Honor", typeof(SpriteRenderer));
		drops.m_Keys = Template(drops, "Key", typeof(SpriteRenderer));
	}

	static GameObject Obj(GameObject parent, string name, params Type[] comps)
	{
		// The components are added when the object is made; SetParent with false keeps the local
		// position instead of the world one.
		GameObject go = new GameObject(name, comps);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static GameObject Template(Component owner, string name, params Type[] comps)
	{
		// Templates start inactive, so only their copies appear.
		GameObject go = Obj(owner.gameObject, name, comps);
		go.SetActive(false);
		return go;
	}

	static GameObject Font(Component owner, string name)
	{
		GameObject go = Template(owner, name, typeof(UILabel), typeof(ActiveTimer));
		// Sets ActiveTimer's time field to one second, which the file header says hides a shown
		// number after a second.
		Tables.Set(go.GetComponent<ActiveTimer>(), "time", 1f);
		return go;
	}

	// c's window object (field win) with the widgets of fields kids inside it.
	static Component Window(Component c, string win, params string[] kids)
	{
		// The window object takes the field's own name; for Notice the call makes m_Window with
		// children m_Title, m_Msg and m_Icon.
		GameObject w = Obj(c.gameObject, win);
		Tables.Set(c, win, w);
		foreach (string k in kids)
		{
			// GetField with no binding flags finds public fields only, so every kid must be a
			// public field, or f is null and the next line throws.
			FieldInfo f = c.GetType().GetField(k);
			// The child is made with the field's type as its one component, and that component is
			// stored in the field.
			f.SetValue(c, Obj(w, k, f.FieldType).GetComponent(f.FieldType));
		}
		return c;
	}

	// A serialized array field given n empty places (the engine fills them).
	static void Size(object o, string field, int n)
	{
		// Public or not, the field must be an array: its element type sizes the new array, so
		// UpgradeLight gets 26 null places.
		FieldInfo f = o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), n));
	}
}
