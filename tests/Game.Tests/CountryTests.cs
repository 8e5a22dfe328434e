// Nation, language and story book: each action through its handler on the MainScene the host's tables build.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class CountryTests
{
	static void Click(string obj, string method = "OnClick") { string e = Program.Click(obj, method); Assert.True(e == null, e); }
	static T[] Cells<T>(string list) where T : Component => Engine.Find(list).GetComponentsInChildren<T>();
	static string Nation => ObscuredPrefs.GetString("selected_nation");
	static UI2DSprite Viewer => IdleGameManager.Instance.m_SynopStory;
	static string Frame => Viewer.sprite2D.name;

	static void Gems(int n) => PlayerData.Instance.SetDia(n - PlayerData.Instance.Dia);

	// The first nation is free after a yes; the screen closes and the tournament entry goes on.
	[Fact]
	public void FirstNationIsFreeAndGoesOn()
	{
		using (GameFixture.Main())
		{
			bool entered = false;
			Gems(300);
			CountryManager.Instance.Show(() => entered = true);
			var cell = Cells<CountryCellManager>("Asia")[2];
			cell.OnClickCountry();
			CPopup.Instance.OnClickOkBtn();
			Assert.Equal("asia_3", Nation);
			Assert.Equal(300, (int)PlayerData.Instance.Dia);
			Assert.True(entered);
			Assert.False(CountryManager.Instance.gameObject.activeSelf);
			Assert.True(cell.m_SelectedImg.activeSelf);
		}
	}

	// A change of nation, on another tab, costs 1000 gems.
	[Fact]
	public void ChangingNationSpends1000Gems()
	{
		using (GameFixture.Main())
		{
			DataManager.Instance.m_CountryCodePath = "asia_3";
			Gems(1500);
			Click("IdleGameManager", "OpenOption");
			Click("CountryBtn");
			Click("EuropeTab");
			Cells<CountryCellManager>("Europe")[4].OnClickCountry();
			Click("DiaYesBtn");
			Assert.Equal(500, (int)PlayerData.Instance.Dia);
			Assert.Equal("europe_5", Nation);
			Assert.Null(Engine.Find("DiaPopup"));
		}
	}

	[Fact]
	public void ChangingNationWithTooFewGems()
	{
		using (GameFixture.Main())
		{
			DataManager.Instance.m_CountryCodePath = "asia_3";
			Gems(999);
			CountryManager.Instance.Show();
			Cells<CountryCellManager>("Asia")[0].OnClickCountry();
			Click("DiaYesBtn");
			Assert.Equal(999, (int)PlayerData.Instance.Dia);
			Assert.Equal("asia_3", Nation);
			Assert.Equal(StringManager.Instance.GetString("str_dia_shortage"), CPopup.Instance._msg.text);
		}
	}

	// The other tabs' first pick goes on as Asia's; a later change from the options joins nothing.
	[Theory]
	[InlineData("America")]
	[InlineData("Africa")]
	[InlineData("Oceania")]
	[InlineData("Europe")]
	public void FirstNationOnEveryTabGoesOn(string tab)
	{
		using (GameFixture.Main())
		{
			int entered = 0;
			Gems(1000);
			CountryManager.Instance.Show(() => entered++);
			Click(tab + "Tab");
			Cells<CountryCellManager>(tab)[1].OnClickCountry();
			CPopup.Instance.OnClickOkBtn();
			Assert.Equal(tab.ToLower() + "_2", Nation);
			Assert.Equal(1, entered);
			Assert.False(CountryManager.Instance.gameObject.activeSelf);
			Click("IdleGameManager", "OpenOption");
			Click("CountryBtn");
			Cells<CountryCellManager>(tab)[0].OnClickCountry();
			Click("DiaYesBtn");
			Assert.Equal(tab.ToLower() + "_1", Nation);
			Assert.Equal(1, entered);
		}
	}

	// The choice is saved, TempScene reloads in it with the main screen in it, and the next start shows the title in it.
	[Fact]
	public void LanguageIsSavedAndGameReloadsInIt()
	{
		using (var g = GameFixture.Main())
		{
			try
			{
				Click("IdleGameManager", "OpenOption");
				Click("LanguageBtn");
				Click(((int)SystemLanguage.Korean).ToString());
				CPopup.Instance.OnClickOkBtn();
				Assert.Equal((int)SystemLanguage.Korean, ObscuredPrefs.GetInt("language_idx"));
				Assert.Equal("TempScene", Engine.ActiveSceneName);
				Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene" && IdleGameManager.Instance != null && IdleGameManager.Instance.Label_Stage.text != ""));
				Assert.Equal("Korean", Localization.language);
				Assert.Matches(@"^스테이지 \d+$", IdleGameManager.Instance.Label_Stage.text);
				Localization.language = "English";
				g.StartGame();
				GameFixture.RunUntil(() => false, 2);
				Assert.Equal("Korean", Localization.language);
				Assert.EndsWith("title_Korean", Engine.Find("m_LogoImage").GetComponent<UI2DSprite>().sprite2D.name);
			}
			finally { Localization.language = "English"; }
		}
	}

	// With best stage 600 the 500 chapter opens the viewer, the 1000 chapter stays locked.
	[Fact]
	public void StoryBookLocksChaptersAboveBestStage()
	{
		using (GameFixture.Main())
		{
			PlayerData.Instance.StoryPrologue = true;
			PlayerData.Instance.BestStage = 600;
			IdleGameManager.Instance.OpenStoryBook();
			GameFixture.RunUntil(() => false, 1);
			var cells = Cells<TrialTopStoryBookCell>("StoryBook");
			Assert.Equal(21, cells.Length);
			Assert.Equal("lock", cells[2].m_StoryImage.spriteName);
			Viewer.gameObject.SetActive(false);
			cells[2].OnClickCell();
			Assert.False(Viewer.gameObject.activeSelf);
			Assert.Equal("trial_50", cells[1].m_StoryImage.spriteName);
			cells[1].OnClickCell();
			Assert.True(Viewer.gameObject.activeSelf);
			Assert.EndsWith("story_0", Frame);
		}
	}

	// The prologue on the first start, frame by frame, then marked seen; the last chapter ends in the game's ending.
	[Fact]
	public void StoryViewerPlaysFrameByFrame()
	{
		using (GameFixture.Main())
		{
			Assert.True(Viewer.gameObject.activeSelf);
			Assert.EndsWith("story_44", Frame);
			Click("StoryNextBtn");
			Assert.EndsWith("story_45", Frame);
			Click("StoryNextBtn");
			Click("StoryNextBtn");
			Assert.False(Viewer.gameObject.activeSelf);
			Assert.True((bool)PlayerData.Instance.StoryPrologue);

			PlayerData.Instance.BestStage = 10000;
			IdleGameManager.Instance.OpenStoryBook();
			GameFixture.RunUntil(() => false, 1);
			Cells<TrialTopStoryBookCell>("StoryBook")[20].OnClickCell();
			Assert.EndsWith("story_41", Frame);
			Click("StoryNextBtn");
			Click("StoryNextBtn");
			Click("StoryNextBtn");
			Assert.True(EndContentsManager.Instance.gameObject.activeSelf);
		}
	}
}
