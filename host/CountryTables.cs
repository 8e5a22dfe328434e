// The nation picker (five continent tabs of flag cells), the language panel, the option buttons that open them, the story book and MainScene's story viewer.
using System;
using UnityEngine;
using static Tables;

public static class CountryTables
{
	public static void Register()
	{
		Action main = Engine.Scenes["MainScene"];
		Engine.Scenes["MainScene"] = () => { main(); Viewer(); };
		UILabel l;
		// The option screen has no class of its own: its buttons open the language and nation panels.
		Engine.Prefabs["Prefab/Main/Option/Option"] = go =>
		{
			Tables.Button(go, "LanguageBtn", () => LanguageManager.Instance.Show(), out l);
			Tables.Button(go, "CountryBtn", () => CountryManager.Instance.Show(null), out l);
			Tables.Button(go, "OptionCloseBtn", () => go.SetActive(false), out l);
		};
		Engine.Prefabs["Prefab/Main/Option/CountryCell"] = go =>
		{
			var c = go.AddComponent<CountryCellManager>();
			EventDelegate.Add(go.AddComponent<UIButton>().onClick, c.OnClickCountry);
		};
		Engine.Prefabs["Prefab/Main/Option/Country"] = go =>
		{
			var m = go.AddComponent<CountryManager>();
			var popup = Obj(go, "DiaPopup");
			Tables.Button(popup, "DiaYesBtn", m.OnClickYesBtn, out l);
			Tables.Button(popup, "DiaNoBtn", m.OnClickNoBtn, out l);
			Tables.Set(m, "m_DiaPopup", popup);
			Tables.Button(go, "CountryCloseBtn", m.Hide, out l);
			// The tabs show one continent at a time (Asia first).
			var tabs = new[] { typeof(CountryAsiaManager), typeof(CountryAmericaManager), typeof(CountryAfricaManager), typeof(CountryOceaniaManager), typeof(CountryEuropeManager) };
			var panels = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				string name = tabs[i].Name.Substring(7, tabs[i].Name.Length - 14);
				panels[i] = Obj(go, name);
				Tables.Set(panels[i].AddComponent(tabs[i]), "m_ListView", List(panels[i], "Prefab/Main/Option/CountryCell"));
				panels[i].SetActive(i == 0);
				int k = i;
				Tables.Button(go, name + "Tab", () => { m.OnClickTab(); for (int j = 0; j < 5; j++) panels[j].SetActive(j == k); }, out l);
			}
		};
		// m_BackImgs in the order of LanguageManager's codes; each button is named after its SystemLanguage code.
		Engine.Prefabs["Prefab/Main/Option/Language"] = go =>
		{
			var m = go.AddComponent<LanguageManager>();
			SystemLanguage[] codes = { SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional, SystemLanguage.English, SystemLanguage.Spanish,
				SystemLanguage.Indonesian, SystemLanguage.Russian, SystemLanguage.Portuguese, SystemLanguage.French, SystemLanguage.Japanese, SystemLanguage.German,
				SystemLanguage.Korean, SystemLanguage.Turkish, SystemLanguage.Vietnamese, SystemLanguage.Italian, SystemLanguage.Thai };
			m.m_BackImgs = new GameObject[codes.Length];
			for (int i = 0; i < codes.Length; i++)
			{
				GameObject b = null;
				b = Tables.Button(go, ((int)codes[i]).ToString(), () => m.OnClickBtn(b), out l);
				l.text = codes[i].ToString();
				m.m_BackImgs[i] = Obj(b, "Back");
			}
			Tables.Button(go, "LanguageCloseBtn", m.Hide, out l);
		};
		Engine.Prefabs["Prefab/Storybook/StoryBookCell"] = go =>
		{
			go.AddComponent<BoxCollider>();
			var c = go.AddComponent<TrialTopStoryBookCell>();
			EventDelegate.Add(go.AddComponent<UIButton>().onClick, c.OnClickCell);
		};
		// StoryBookManager and TrialTopStoryBookManager are one list; the book uses StoryBookManager, which also opens the prologue.
		Engine.Prefabs["Prefab/Storybook/StoryBook"] = go =>
		{
			go.AddComponent<StoryBookManager>().m_ListView = List(go, "Prefab/Storybook/StoryBookCell");
			Tables.Button(go, "StoryBookCloseBtn", () => go.SetActive(false), out l);
		};
	}

	// The story viewer on IdleGameManager's synopsis image: 47 frames (art placeholders), their speech bubbles and the next button.
	static void Viewer()
	{
		var igm = UnityEngine.Object.FindObjectOfType<IdleGameManager>();
		var img = igm.m_SynopStory = Tables.Kid<UI2DSprite>(igm.uiroot.gameObject, "StoryViewer");
		var s = img.gameObject.AddComponent<StorySpriteManager>();
		s.m_StoryImage = img;
		for (int i = 0; i < 47; i++)
		{
			s.m_Sprites.Add(Resources.Load("Image/Story/story_" + i, typeof(Sprite)) as Sprite);
			var talk = Obj(img.gameObject, "Talk" + i);
			talk.SetActive(false);
			s.m_Talks.Add(talk);
		}
		UILabel l;
		Tables.Button(img.gameObject, "StoryNextBtn", s.OnClickNextBtn, out l);
	}

	static CUIListView List(GameObject parent, string cell)
	{
		var v = Tables.Kid<CUIListView>(parent, "List");
		v.m_ItemPrefab = Resources.Load(cell) as GameObject;
		return v;
	}
}
