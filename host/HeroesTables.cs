// The heroes' part of MainScene, as the saved scene would hand it in: weapon crafting, the hero profile and detail windows,
// what each class wears, and what the armor shop and the hero rigs of the main screen's table still lack.
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public static class HeroesTables
{
	static readonly string[] Jobs = { "K", "S", "A", "W", "D" };
	static readonly string[] Heroes = { "Knight", "Assassin", "Archer", "Wizard", "Doctor" };

	// Call after MainTables.Register: adds to its MainScene builder.
	public static void Register()
	{
		Action main = Engine.Scenes["MainScene"];
		Engine.Scenes["MainScene"] = () => { main(); Scene(); };
	}

	static void Scene()
	{
		var igm = UnityEngine.Object.FindObjectOfType<IdleGameManager>();
		var sword = new GameObject("Sword").AddComponent<Sword>();
		sword.m_SwordLock = new GameObject[5];
		Tables.Set(sword, "Ring", new GameObject[4]);
		Tables.Set(sword, "GetEffect", igm.GetEffect);
		sword.SwordWindow = Tables.Kid<SwordWindow>(sword.gameObject, "SwordWindow").gameObject;
		sword.SwordWindow.SetActive(false);

		// The armor shop (Enemy.Weapon) gets its free-armor buttons and the detail's five class icons, the rigs their weapons.
		var shop = Enemy.Instance.Weapon.GetComponent<Weapon>();
		shop.m_DetailArmor.GetComponent<DetailArmor>().m_SmallIcons = new UISprite[5];
		UILabel l;
		for (int i = 0; i < 5; i++)
		{
			string j = Jobs[i], f = Heroes[i] + "CharChange";
			var rig = (GameObject)typeof(IdleGameManager).GetField(f).GetValue(igm);
			var c = rig.GetComponent<CharChange>();
			Tables.Set(c, "_Weapon", new[] { Tables.Kid<SpriteRenderer>(rig, "_Weapon1").gameObject, Tables.Kid<SpriteRenderer>(rig, "_Weapon2").gameObject });
			Tables.Set(c, "_Throw", new[] { Tables.Kid<SpriteRenderer>(rig, "_Throw").gameObject });
			Tables.Set(sword, f, rig);
			Tables.Set(sword, j + "SwordItem", Tables.Kid<SwordItem>(sword.gameObject, "SwordItem" + j).gameObject);
			var fi = Tables.Kid<FactoryItem>(sword.gameObject, "FactoryItem" + j);
			Tables.Set(fi, "Class", (ObscuredString)j);
			Tables.Set(fi, "Num", (ObscuredInt)1);
			var cell = shop.m_Cell[i].GetComponent<Armoritem>();
			cell.m_FreeArmorBtn = Tables.Button(cell.gameObject, "Free" + j, cell.Btn_Free, out l);
		}

		var iw = new GameObject("IngreWindow").AddComponent<IngreWindow>();
		Tables.Set(iw, "Tap", new GameObject[2]);
		Tables.Set(iw, "Child", new GameObject[2]);

		var profile = new GameObject("Detail").AddComponent<Detail>();
		Tables.Set(profile, "Window", Hidden(profile.gameObject));
		foreach (string j in Jobs) Tables.Set(profile, j + "IMG", new GameObject[8]);

		// A button named after its job opens that class's details (OnClickDetailBtn reads the name).
		var du = new GameObject("DetailUpgrade").AddComponent<DetailUpgrade>();
		Tables.Set(du, "Window", Hidden(du.gameObject));
		foreach (string f in new[] { "Skill2", "Pname", "Ptext", "Plv", "PUnlocklv" }) Tables.Set(du, f, new UILabel[5]);
		foreach (string j in Jobs) Tables.Set(du, "Pimg" + j, new UISprite[5]);
		Tables.Set(du, "Class", new GameObject[5]);
		foreach (string j in Jobs)
		{
			GameObject b = null;
			b = Tables.Button(du.gameObject, j, () => du.OnClickDetailBtn(b), out l);
		}

		var info = new GameObject("CharacterInfo").AddComponent<CharacterInfoManager>();
		info.m_ArmorList = new UISprite[5];
		info.m_SwordList = new UISprite[5];
		Tables.Button(igm.gameObject, "CharacterInfoBtn", info.Show, out l);
	}

	static GameObject Hidden(GameObject parent)
	{
		var go = new GameObject("Window");
		go.transform.SetParent(parent.transform, false);
		go.SetActive(false);
		return go;
	}
}
