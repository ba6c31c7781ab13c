using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;

/// <summary>
/// Starts the game server stand-in on a free port of 127.0.0.1 and the client against it, runs the
/// client's frames until the game has started, and prints what the client logs (and the requests
/// the server saw).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var server = new GameServer();
        server.RequestReceived += r => Console.WriteLine("server got " + r.ToJsonString());
        server.Start();
        Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port);

        Debug.WriteToConsole = false;
        Debug.MessageLogged += (type, message) => Console.WriteLine("[" + type + "] " + message);

        var persistent = Path.Combine(Path.GetTempPath(), "client-example-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(persistent);
        var game = MainScene.Load(MainScene.FindResources(), persistent, server.Port);
        game.GameStarted += () => Console.WriteLine("GameStarted");

        bool started = MainScene.RunUntilStarted(game, TimeSpan.FromSeconds(60));
        if (started)
        {
            var user = game.User;
            var city = user.GetCity(1);
            Console.WriteLine("user {0} '{1}', city 1: {2} buildings, {3} resources", user.Id, user.Name, city.Buildings.Count, city.Resources.Count);
        }
        else
        {
            Console.WriteLine("the game did not start within 60 s");
        }

        EngineHost.Reset();
        server.Stop();
        return started ? 0 : 1;
    }
}
