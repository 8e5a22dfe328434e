// The start: LoadingScene -> TempScene -> MainScene through the host's tables, the version check's maintenance branch, the network popup.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
	[Fact]
	public void FirstAndSecondStartReachMainScene()
	{
		// The same fixture is used for both starts, so the second start runs on the state the
		// first one saved.
		using (var g = new GameFixture())
		{
			g.StartGame();
			Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "TempScene"));
			Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene"));
			// A positive SYSTEM_FLAG is the check that the first start got through TempScene's
			// work and did not just switch scenes.
			Assert.True(PlayerData.Instance.SYSTEM_FLAG > 0);
			string id = PlayerData.Instance.id;

			g.StartGame();
			Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene"));
			// The second start must keep the player id from the first, so a returning player is
			// not registered as a new one.
			Assert.Equal(id, (string)PlayerData.Instance.id);
		}
	}

	[Fact]
	public void MaintenanceVersionShowsPopupAndQuits()
	{
		// Version "9999" sends the version check down its maintenance branch, so the start never
		// leaves LoadingScene.
		using (var g = new GameFixture(gameVersion: "9999"))
		{
			g.StartGame();
			Assert.True(GameFixture.RunUntil(() => CPopup.Instance != null && CPopup.Instance._isActive));
			Assert.Equal(StringManager.Instance.GetString("popup_msg_system_check"), CPopup.Instance._msg.text);
			Assert.True(CPopup.Instance._confirmBtn.activeSelf);
			// The popup alone does not quit; only its confirm button asks the engine to.
			Assert.False(Engine.QuitRequested);
			Assert.Null(Program.Click("ConfirmBtn", "OnClick"));
			Assert.True(Engine.QuitRequested);
			Assert.Equal("LoadingScene", Engine.ActiveSceneName);
		}
	}

	[Fact]
	public void UnreachableServerShowsNetworkPopup()
	{
		using (var g = new GameFixture(server: false))
		{
			g.StartGame();
			Assert.True(GameFixture.RunUntil(() => CPopup.Instance != null && CPopup.Instance._isActive));
			Assert.Equal(StringManager.Instance.GetString("popup_title_network_error"), CPopup.Instance._title.text);
			Assert.Equal(StringManager.Instance.Format(StringManager.Instance.GetString("popup_msg_network"), 10), CPopup.Instance._msg.text);
			// Both buttons are shown, unlike the maintenance popup, which offers only confirm.
			Assert.True(CPopup.Instance._okBtn.activeSelf && CPopup.Instance._cancelBtn.activeSelf);
		}
	}

	[Fact]
	public void NoInternetExitButtonQuits()
	{
		using (var g = new GameFixture())
		{
			// Application's reachability is shared by every test in the "Game" collection, so the
			// finally below sets it back even if an assert fails.
			Application.internetReachability = NetworkReachability.NotReachable;
			try
			{
				g.StartGame();
				Assert.True(GameFixture.RunUntil(() => CPopup.Instance != null && CPopup.Instance._isActive));
				Assert.Equal(StringManager.Instance.GetString("popup_title_network_error"), CPopup.Instance._title.text);
				// Cancel is this popup's exit button.
				Assert.Null(Program.Click("CancelBtn", "OnClick"));
				Assert.True(Engine.QuitRequested);
			}
			finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
	}

	// The server goes down as TempScene opens, before it sends its first request; its address, to start it again.
	static string DownAtTempScene(GameFixture g)
	{
		Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "TempScene"));
		string url = g.Server.Urls.First();
		g.Server.StopAsync().GetAwaiter().GetResult();
		return url;
	}

	[Fact]
	public void FirstStartWithoutServerTimeOffersRetry()
	{
		using (var g = new GameFixture())
		{
			g.StartGame();
			string url = DownAtTempScene(g);
			Assert.True(GameFixture.RunUntil(() => CPopup.Instance._isActive));
			Assert.Equal(StringManager.Instance.GetString("popup_title_network_error"), CPopup.Instance._title.text);

			// The new server takes the old address and the fixture's State, so the game's retry
			// reaches the same data the first server held.
			g.Server = GameServerApp.Build(new[] { "--urls", url }, g.State);
			g.Server.StartAsync().GetAwaiter().GetResult();
			// OK retries the step that failed and now succeeds.
			Assert.Null(Program.Click("OkBtn", "OnClick"));
			Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene"));
			Assert.True(PlayerData.Instance.SYSTEM_FLAG > 0);
		}
	}

	[Fact]
	public void FailedEventListStillEntersGame()
	{
		using (var g = new GameFixture())
		{
			g.StartGame();
			Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene"));
			g.StartGame();
			// Unlike the first start, the second gets into MainScene with the server down, without
			// any popup being answered.
			DownAtTempScene(g);
			Assert.True(GameFixture.RunUntil(() => Engine.ActiveSceneName == "MainScene"));
		}
	}
}
