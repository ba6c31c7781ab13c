using System;
using System.IO;
using Braredex.Vikings.Server.API.Dictionary;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class StartTests
{
	private const string Account = @"{
  ""profile"": { ""fn"": ""Astrid"", ""pwr"": 345 },
  ""money"": 777,
  ""city"": 1,
  ""resources"": [ { ""rid"": 1, ""g"": 1234, ""c"": 5000 }, { ""rid"": 3, ""g"": 56, ""c"": 4000 } ],
  ""buildings"": [ { ""bid"": 1, ""bkk"": ""castle"", ""l"": 2, ""pid"": 1 }, { ""bid"": 2, ""bkk"": ""farm"", ""l"": 1, ""pid"": 2 } ]
}";

	[Fact]
	public void TheClientStartsAgainstTheServerAndHoldsTheAccountItSent()
	{
		var folder = Path.Combine(Path.GetTempPath(), "client-start-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		var accountFile = Path.Combine(folder, "account.json");
		File.WriteAllText(accountFile, Account);
		var server = new GameServer(0, accountFile);
		server.Start();
		Debug.WriteToConsole = false;
		try
		{
			var game = MainScene.Load(MainScene.FindResources(), Path.Combine(folder, "persistent"), server.Port);

			Assert.True(MainScene.RunUntilStarted(game, TimeSpan.FromSeconds(20)), "GameStarted");
			Assert.Equal("scl.atn", (string)server.Requests[0]["e"]);
			Assert.Contains(server.Requests, r => (string)r["e"] == "act.gau");

			var user = CoreBase.Game.User;
			Assert.Equal("Astrid", user.Name);
			Assert.Equal(345.0, user.Power);
			Assert.Equal(777, user.Money);
			var city = user.GetCity(1);
			Assert.NotNull(city.Castle);
			Assert.Equal(2, city.Castle.Level);
			Assert.Equal(1, city.Buildings["farm"].Level);
			Assert.Equal(2, city.Buildings.Count);
			Assert.Equal(1234f, city.Resources[ResourceType.Wood].Gain);
			Assert.Equal(4000, city.Resources[ResourceType.Stone].Capacity);
		}
		finally
		{
			EngineHost.Reset();
			server.Stop();
			Debug.WriteToConsole = true;
			Directory.Delete(folder, true);
		}
	}
}
