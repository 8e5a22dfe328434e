// The roulette (eight slot colliders, tagged "Roulette" + slot number, turning with the wheel past the pointer), the ads panel with its rows,
// and MainScene's ad service (RewardADS) and Tapjoy handlers.
using System;
using UnityEngine;
using static Tables;

public static class RouletteTables
{
	const float R = 200, Reach = 39; // wheel radius; collider radius: two touch within 2 * 39 < 2R sin(11.25°), one slot's half sector

	public static void Register()
	{
		Action main = Engine.Scenes["MainScene"];
		Engine.Scenes["MainScene"] = () => { main(); Scene(); };
		Engine.Prefabs["Prefab/Roulette/Roulette"] = go =>
		{
			RouletteManager m = go.AddComponent<RouletteManager>();
			UILabel l;
			m.m_StartBtn = Tables.Button(go, "RouletteStartBtn", m.OnClickStartBtn, out l);
			Tables.Set(m, "m_FaceObj", Obj(m.m_StartBtn, "Free"));
			Tables.Set(m, "m_AdObj", Obj(m.m_StartBtn, "Ad"));
			Tables.Button(go, "RouletteCloseBtn", m.Hide, out l);
			m.m_TextLabel = new[] { Tables.Kid<UILabel>(go, "RouletteTimer"), Tables.Kid<UILabel>(go, "RouletteSpinning") };
			GameObject wheel = m.m_RotatePanel = Obj(go, "Wheel");
			wheel.AddComponent<Rigidbody>();
			m.m_RewardPath = new UISprite[8];
			m.m_RewardMinute = new UILabel[8];
			// Slot n + 1 sits n * 45° round from the top, where the pointer stands.
			for (int n = 0; n < 8; n++)
			{
				GameObject slot = Obj(wheel, "Slot" + (n + 1));
				slot.tag = "Roulette" + (n + 1);
				slot.transform.localPosition = new Vector3(-R * (float)Math.Sin(n * Math.PI / 4), R * (float)Math.Cos(n * Math.PI / 4), 0);
				slot.AddComponent<SphereCollider>().radius = Reach;
				m.m_RewardPath[n] = Tables.Kid<UISprite>(slot, "Reward");
				m.m_RewardMinute[n] = Tables.Kid<UILabel>(slot, "Minute");
			}
			GameObject pointer = Obj(go, "Pointer");
			pointer.transform.localPosition = new Vector3(0, R, 0);
			pointer.AddComponent<RouletteItemManager>();
			SphereCollider c = pointer.AddComponent<SphereCollider>();
			c.radius = Reach;
			c.isTrigger = true;
		};
		Engine.Prefabs["Prefab/Main/Ads/AdsCell"] = go =>
		{
			AdsCellManager c = go.AddComponent<AdsCellManager>();
			UILabel l;
			Tables.Button(go, "PlayBtn", c.OnClickPlayButton, out l);
			Tables.Set(c, "m_ButtonLabel", l);
			Tables.Set(c, "m_DetailObj", Tables.Button(go, "DetailBtn", c.OnClickDetailObj, out l));
		};
	}

	static void Scene()
	{
		GameObject ui = UnityEngine.Object.FindObjectOfType<IdleGameManager>().uiroot.gameObject;
		new GameObject("RewardADS").AddComponent<RewardADS>();
		new GameObject("TapjoyGM").AddComponent<TapjoyGM>();
		GameObject panel = Obj(ui, "AdsPanel");
		AdsManager ads = panel.AddComponent<AdsManager>();
		ads.m_ListView = Tables.Kid<CUIListView>(panel, "AdsList");
		ads.m_ListView.m_ItemPrefab = Resources.Load("Prefab/Main/Ads/AdsCell") as GameObject;
		UILabel l;
		Tables.Button(panel, "AdsCloseBtn", () => panel.SetActive(false), out l);
		panel.SetActive(false);
		Tables.Button(ui, "AdsPanelBtn", () => panel.SetActive(true), out l);
	}
}
