using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GameServerStandIn;
using UnityEngine;

/// <summary>
/// The program started in-process against the game server stand-in, as StartTests starts it;
/// Dispose stops both. The jobs' tests share it.
/// </summary>
public sealed class RunningGame : IDisposable
{
	private const string Account = @"{
  ""profile"": { ""fn"": ""Astrid"", ""pwr"": 345 },
  ""city"": 1,
  ""resources"": [ { ""rid"": 1, ""g"": 1234, ""c"": 5000 } ],
  ""buildings"": [ { ""bid"": 1, ""bkk"": ""castle"", ""l"": 2, ""pid"": 1 } ]
}";

	private readonly string _folder;

	public readonly GameServer Server;

	public RunningGame()
	{
		_folder = Path.Combine(Path.GetTempPath(), "client-job-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(_folder);
		var accountFile = Path.Combine(_folder, "account.json");
		File.WriteAllText(accountFile, Account);
		Server = new GameServer(0, accountFile);
		Server.Start();
		Debug.WriteToConsole = false;
		var game = MainScene.Load(MainScene.FindResources(), Path.Combine(_folder, "persistent"), Server.Port);
		if (!MainScene.RunUntilStarted(game, TimeSpan.FromSeconds(20)))
		{
			var seen = string.Join(", ", Server.Requests.Select(r => (string)r["e"]));
			Dispose();
			throw new TimeoutException("the game did not start; the server saw " + seen + "; waiting " + global::Server.BasePlugin.WaitingCommand);
		}
	}

	/// <summary>Runs frames until the server has seen a request named e; returns the last one.</summary>
	public JsonObject WaitForRequest(string e)
	{
		JsonObject request = null;
		RunUntil(() => (request = LastRequest(e)) != null);
		if (request == null)
			throw new TimeoutException("the server saw no " + e);
		return request;
	}

	public JsonObject LastRequest(string e)
	{
		lock (Server.Requests)
			return Server.Requests.LastOrDefault(r => (string)r["e"] == e);
	}

	/// <summary>Runs frames until the condition holds or two seconds pass; then a few more frames.</summary>
	public bool RunUntil(Func<bool> condition)
	{
		var end = DateTime.UtcNow.AddSeconds(2);
		while (!condition() && DateTime.UtcNow < end)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
		RunFrames(5);
		return condition();
	}

	/// <summary>Runs frames until the client waits for no answer; true when it waits for none.</summary>
	public bool RunUntilAnswered()
	{
		return RunUntil(() => !global::Server.BasePlugin.IsWaitCommand);
	}

	public void RunFrames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep(2);
		}
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Server.Stop();
		Debug.WriteToConsole = true;
		try { Directory.Delete(_folder, true); } catch (IOException) { }
	}
}
