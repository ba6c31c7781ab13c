// Stand-in for the game's server (see GameServer.cs): starts it on 127.0.0.1 and the port given
// (9999 by default), and prints each request the client sends.
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 9999);
            server.RequestReceived += r => Console.WriteLine("request " + r.ToJsonString());
            server.Start();
            Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
