using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the client as the scene does (Game.InitStage1 creates the managers) up to the point where
/// Game.StartGame has made the User, without connecting; then hands the server's events to
/// ServerController as an incoming frame's JSON. Handler failures that ServerController logs fail
/// the test.
/// </summary>
public static class ManagerHost
{
	private static readonly MethodInfo Incoming =
		typeof(ServerController).GetMethod("MessageHandler", BindingFlags.Instance | BindingFlags.NonPublic);

	private static readonly List<string> Errors = new List<string>();

	public static Game Start()
	{
		EngineHost.Reset();
		Errors.Clear();
		Debug.WriteToConsole = false;
		Debug.MessageLogged -= Logged;
		Debug.MessageLogged += Logged;
		var folder = Path.Combine(Path.GetTempPath(), "client-managers-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		var game = MainScene.Load(MainScene.FindResources(), folder, 9);
		// CoreBase.Start runs Game.InitStage1 in the first frame; Game.StartGame then creates the User.
		EngineHost.RunFrame();
		Assert.NotNull(game.NewsManager);
		game.StartCoroutine(game.StartGame());
		for (int i = 0; i < 10 && game.User == null; i++)
		{
			EngineHost.RunFrame();
		}
		Assert.NotNull(game.User);
		return game;
	}

	/// <summary>
	/// One incoming frame: a JSON array of events (single quotes stand for double ones).
	/// </summary>
	public static void Receive(string json)
	{
		Incoming.Invoke(CoreBase.Server, new object[] { json.Replace('\'', '"') });
		Assert.Empty(Errors);
	}

	private static void Logged(LogType type, string message)
	{
		if (message.StartsWith("ServerController:"))
		{
			Errors.Add(message);
		}
	}
}

[Collection("engine")]
public class NewsManagerTests
{
	[Fact]
	public void APageIsHandedOnNewestFirstAndOnlyAnUnreadNewsLowersTheUnreadCount()
	{
		var game = ManagerHost.Start();
		ManagerHost.Receive("[{'e':'nws.add','cnt':3,'nop':2}]");
		List<NewsData> page = null;
		game.NewsManager.NewsList += list => page = list;

		ManagerHost.Receive("[{'e':'nws.lst','nws':[{'nid':1,'d':100,'r':false},{'nid':2,'d':300,'r':true},{'nid':3,'d':200,'r':false}]}]");
		Assert.Equal(new[] { 2, 3, 1 }, page.ConvertAll(n => n.Id));

		ManagerHost.Receive("[{'e':'nws.opn','nid':2}]");
		Assert.Equal(2, game.NewsStatusData.NotReadedCount);
		ManagerHost.Receive("[{'e':'nws.opn','nid':3},{'e':'nws.opn','nid':3}]");
		Assert.Equal(1, game.NewsStatusData.NotReadedCount);
		Assert.True(page[1].Readed);
	}
}
