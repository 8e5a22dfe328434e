// Shared test helpers: the server stand-in in-process on a free loopback port, a fresh data folder, the game started through the host's tables, frames run until a condition.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameFixture : IDisposable
{
	public WebApplication Server;
	public string DataDir;

	// server false: GAME_SERVER_URL points at a closed port (the server can't be reached).
	public GameFixture(bool server = true, string gameVersion = "1.0.0")
	{
		DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		PlayerPrefs.Reload();
		if (server)
		{
			Environment.SetEnvironmentVariable("GAME_VERSION", gameVersion);
			Server = GameServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
			Environment.SetEnvironmentVariable("GAME_VERSION", null);
			Server.StartAsync().GetAwaiter().GetResult();
		}
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server ? Server.Urls.First() : "http://127.0.0.1:1");
	}

	// A new start of the game, as a new process: the engine emptied, the prefs read again from the data folder, LoadingScene.
	public void StartGame()
	{
		Engine.Reset();
		PlayerPrefs.Reload();
		Tables.Register();
		Engine.LoadScene("LoadingScene");
	}

	// A fresh game started up to its main screen, with the main popup ready.
	public static GameFixture Main()
	{
		var g = new GameFixture();
		g.StartGame();
		Assert.True(RunUntil(() => IdleGameManager.Instance != null && IdleGameManager.Instance.cpopup != null));
		RunUntil(() => false, 3);
		return g;
	}

	// Test code alone delivers a paid credit for the current player.
	public string Credit(string product)
	{
		var r = new HttpClient().PostAsync(Server.Urls.First() + "/admin/credit?user=" + Uri.EscapeDataString(PlayerData.Instance.id) + "&product=" + product, null).Result;
		return System.Text.Json.JsonDocument.Parse(r.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result).RootElement.GetProperty("unique_ref").GetString();
	}

	// Steps frames of simulated time until done() holds (false after the given number of frames); small real sleeps let HTTP replies come in.
	public static bool RunUntil(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			Engine.Step(Engine.FrameTime);
			Thread.Sleep(2);
		}
		return done();
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Server != null) { Server.StopAsync().GetAwaiter().GetResult(); Server.DisposeAsync().AsTask().GetAwaiter().GetResult(); }
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		PlayerPrefs.Reload();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
