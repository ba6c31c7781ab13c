/*
 * Parses a balancer login reply from a socket event into the user id, chosen server id, token,
 * avatar flag and social-connect value, plus the server list from the "sct" array. Callers then
 * get a server's host and port for an id through GetServer, which searches that list.
 */
#region

using System.Collections.Generic;
using Server;

#endregion

namespace Data
{
    public class BalancerLoginData
    {
        #region ctor

        public BalancerLoginData(SocketEventData data)
        {
            UserId = data.Data["uid"].AsInt;
            ServerId = data.Data["sid"].AsInt;
            Token = data.Data["tn"].Value;
            UseFbAvatar = data.Data["av"].AsBool;
            FbConnect = data.Data["fb"].Value;

            var servers = data.Data["sct"].AsArray;
            foreach (SimpleJson.JSONNode ss in servers)
            {
                Servers.Add(new BalancerLoginServer(ss["id"].AsInt, ss["host"].Value, ss["port"].AsInt));
            }
        }

        #endregion

        #region Properties

        public int UserId { get; private set; }
        /// <summary>
        /// Unlike the other login values, the server id has a public setter, so callers can change
        /// the target server after parsing.
        /// </summary>
        public int ServerId { get; set; }
        public readonly List<BalancerLoginServer> Servers = new List<BalancerLoginServer>();
        public string Token { get; private set; }
        public bool UseFbAvatar { get; private set; }
        public string FbConnect { get; private set; }

        #endregion

        /// <summary>
        /// Linear search that returns the first server whose Id matches, or null when none does, so
        /// callers must check for null before reading Host and Port.
        /// </summary>
        public BalancerLoginServer GetServer(int id)
        {
            for (int i = 0, iMax = Servers.Count; i < iMax; i++)
            {
                BalancerLoginServer loginServer = Servers[i];
                if (loginServer.Id == id) return loginServer;
            }
            return null;
        }
    }

    public class BalancerLoginServer
    {
        #region ctor

        public BalancerLoginServer(int id, string host, int port)
        {
            Id = id;
            Host = host;
            Port = port;
        }

        #endregion

        #region Properties

        public int Id { get; private set; }
        public string Host { get; private set; }
        public int Port { get; private set; }

        #endregion
    }
}
