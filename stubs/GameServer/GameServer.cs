// Stand-in for the game's server. It is not the game's server: it keeps no game rules. It accepts
// the client's TCP connections on 127.0.0.1, reads and writes the client's frames (HSConnection's
// format: 0x06, options, sender, receiver, big-endian int32 size, UTF-8 JSON payload), answers the
// balancer login with its own address, logs the game login in with the account in account.json,
// and answers every other "act.*" request, and the billing statistics ("bit.*") the client waits
// on, with an event of the same name carrying the request's own values, which is what the
// client's waited requests need to go on (the alliance name and tag checks also say "free", the
// kingdoms list asked for is the account's, account binding requests get the account linked or found,
// an item used for a hero's look gives the hero that look).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
    public class GameServer
    {
        public const string BalancerLogin = "scl.atn";
        public const string GameLogin = "act.gau";
        public const int ServerId = 1;

        private readonly TcpListener _listener;
        private readonly JsonObject _account;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private int _nextUserId = 1;
        private NetworkStream _loggedIn;
        private byte _loggedInPlugin;

        /// <summary>Every request the clients sent, in order, as the JSON object it was.</summary>
        public readonly List<JsonObject> Requests = new List<JsonObject>();

        public event Action<JsonObject> RequestReceived;

        public GameServer(int port = 0, string accountFile = null)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            string file = accountFile ?? Path.Combine(AppContext.BaseDirectory, "account.json");
            _account = JsonNode.Parse(File.ReadAllText(file)).AsObject();
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_clients)
                foreach (var client in _clients)
                    client.Close();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    lock (_clients)
                        _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            int userId = 0;
            try
            {
                while (true)
                {
                    byte[] head = ReadExactly(stream, 8);
                    if (head == null)
                        return;
                    if (head[0] != 6)
                        throw new InvalidDataException("frame header " + head[0]);
                    byte plugin = head[3];
                    int size = (head[4] << 24) | (head[5] << 16) | (head[6] << 8) | head[7];
                    byte[] payload = ReadExactly(stream, size);
                    if (payload == null)
                        return;
                    var node = JsonNode.Parse(Encoding.UTF8.GetString(payload));
                    var requests = node is JsonArray array ? array : new JsonArray(node.DeepClone());
                    foreach (var item in requests)
                    {
                        var request = item.AsObject();
                        lock (Requests)
                            Requests.Add(request);
                        if (RequestReceived != null)
                            RequestReceived(request);
                        if ((string)request["e"] == GameLogin)
                        {
                            _loggedInPlugin = plugin;
                            _loggedIn = stream;
                        }
                        var answer = Answer(request, ref userId);
                        if (answer.Count > 0)
                            Write(stream, plugin, answer);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                client.Close();
            }
        }

        private JsonArray Answer(JsonObject request, ref int userId)
        {
            string name = (string)request["e"];
            var answer = new JsonArray();
            if (name == BalancerLogin)
            {
                userId = Interlocked.Increment(ref _nextUserId) - 1;
                var servers = new JsonArray(new JsonObject { ["id"] = ServerId, ["host"] = "127.0.0.1", ["port"] = Port });
                answer.Add(new JsonObject
                {
                    ["e"] = BalancerLogin, ["uid"] = userId, ["sid"] = ServerId,
                    ["tn"] = "t" + userId, ["av"] = true, ["fb"] = "", ["sct"] = servers
                });
            }
            else if (name == GameLogin)
            {
                userId = Number(request["uid"]);
                answer.Add(Echo(request));
                foreach (var e in LoginEvents(userId))
                    answer.Add(e);
            }
            else if (name != null && (name.StartsWith("act.") || name.StartsWith("bit.")))
            {
                answer.Add(Echo(request));
                // It holds no alliances, so every alliance name and tag it is asked about is free.
                if (name == "act.acn" || name == "act.act")
                    answer[0]["c"] = true;
                // The kingdoms list asked for is the account's.
                if (name == "act.knd" && _account["kingdoms"] != null)
                    answer.Add(new JsonObject { ["e"] = "knd.lst", ["knd"] = _account["kingdoms"].DeepClone() });
                // An item used for a hero's look ("skn") gives the city's hero that look.
                if (name == "act.itu" && request["skn"] != null)
                    answer.Add(new JsonObject { ["e"] = "hro.upd", ["cid"] = request["cid"].DeepClone(), ["her"] = new JsonObject { ["skn"] = request["skn"].DeepClone() } });
            }
            else if (name != null && name.StartsWith("abc."))
            {
                answer.Add(Echo(request));
                var social = Social(request);
                if (social != null)
                    answer.Add(social);
            }
            return answer;
        }

        /// <summary>
        /// The account binding's answer: a link (abc.bfb, abc.bpgv4) shows the account linked to the
        /// service, an unlink (abc.uba) unlinked from the one its "bs" names; a restore (abc.rfb,
        /// abc.rpgv4) finds the account whose login id is the service's id of the request.
        /// </summary>
        private static JsonObject Social(JsonObject request)
        {
            string[] flags = { "fb", "gc", "gp" };
            switch ((string)request["e"])
            {
                case "abc.bfb": return new JsonObject { ["e"] = "usr.bgu", ["fb"] = true };
                case "abc.bpgv4": return new JsonObject { ["e"] = "usr.bgu", ["gp"] = true };
                case "abc.uba": return new JsonObject { ["e"] = "usr.bgu", [flags[Number(request["bs"])]] = false };
                case "abc.rfb": return new JsonObject { ["e"] = "usr.bui", ["lid"] = request["fid"].DeepClone() };
                case "abc.rpgv4": return new JsonObject { ["e"] = "usr.bui", ["lid"] = request["sac"].DeepClone() };
            }
            return null;
        }

        /// <summary>Writes an event (a JSON object, or an array of them) to the logged-in client as a frame.</summary>
        public void Send(string json)
        {
            var node = JsonNode.Parse(json);
            if (_loggedIn == null)
                throw new InvalidOperationException("no client has logged in");
            Write(_loggedIn, _loggedInPlugin, node is JsonArray array ? array : new JsonArray(node));
        }

        /// <summary>The events that put the account into the client after the game login.</summary>
        private IEnumerable<JsonObject> LoginEvents(int userId)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            int city = Number(_account["city"]);
            var profile = _account["profile"].DeepClone().AsObject();
            profile["uid"] = userId;
            if (string.IsNullOrEmpty((string)profile["fn"]))
                profile["fn"] = "Player " + userId;
            yield return new JsonObject { ["e"] = "gme.ses", ["sid"] = ServerId };
            yield return new JsonObject { ["e"] = "gme.tim", ["t"] = now, ["st"] = now };
            yield return new JsonObject { ["e"] = "usr.rnd", ["r"] = now };
            yield return new JsonObject { ["e"] = "usr.prf", ["usr"] = profile };
            if (_account["money"] != null)
                yield return new JsonObject { ["e"] = "usr.mny", ["mny"] = _account["money"].DeepClone() };
            yield return new JsonObject { ["e"] = "rss.upd", ["cid"] = city, ["rss"] = _account["resources"].DeepClone() };
            yield return new JsonObject { ["e"] = "bld.add", ["cid"] = city, ["bld"] = _account["buildings"].DeepClone() };
            if (_account["cityName"] != null)
                yield return new JsonObject { ["e"] = "cty.nam", ["cid"] = city, ["n"] = _account["cityName"].DeepClone() };
            if (_account["place"] != null)
            {
                var place = _account["place"].DeepClone().AsObject();
                place["e"] = "cty.cod";
                place["cid"] = city;
                yield return place;
            }
            if (_account["kingdoms"] != null)
                yield return new JsonObject { ["e"] = "knd.lst", ["knd"] = _account["kingdoms"].DeepClone() };
            if (_account["bank"] != null)
                yield return new JsonObject { ["e"] = "bnk.add", ["bnk"] = _account["bank"].DeepClone() };
            if (_account["products"] != null)
                yield return new JsonObject { ["e"] = "prd.add", ["bnk"] = _account["products"].DeepClone() };
            if (_account["bookmarkLimit"] != null)
                yield return new JsonObject { ["e"] = "bkq.upd", ["bq"] = _account["bookmarkLimit"].DeepClone() };
            if (_account["vip"] != null)
                yield return new JsonObject { ["e"] = "vps.add", ["vps"] = _account["vip"].DeepClone() };
            if (_account["dailyBonus"] != null)
                yield return new JsonObject { ["e"] = "dbn.upd", ["lct"] = _account["dailyBonus"].DeepClone() };
            if (_account["helpPoints"] != null)
            {
                var points = _account["helpPoints"].DeepClone().AsObject();
                points["e"] = "cpn.upd";
                yield return points;
            }
            if (_account["quests"] != null)
                yield return new JsonObject { ["e"] = "qsd.add", ["qsd"] = _account["quests"].DeepClone() };
            if (_account["items"] != null)
                yield return new JsonObject { ["e"] = "itm.add", ["itm"] = _account["items"].DeepClone() };
            if (_account["studyPlace"] != null)
            {
                var study = _account["studyPlace"].DeepClone().AsObject();
                study["e"] = "gme.stl";
                yield return study;
            }
            if (_account["researches"] != null)
                yield return new JsonObject { ["e"] = "rsc.add", ["rsc"] = _account["researches"].DeepClone() };
            if (_account["hero"] != null)
                yield return new JsonObject { ["e"] = "hro.add", ["cid"] = city, ["her"] = _account["hero"].DeepClone() };
            yield return new JsonObject { ["e"] = "gme.str" };
        }

        private static JsonObject Echo(JsonObject request)
        {
            return request.DeepClone().AsObject();
        }

        /// <summary>The client's JSON may carry a number as a number or as a string.</summary>
        private static int Number(JsonNode node)
        {
            if (node == null)
                return 0;
            int n;
            return int.TryParse(node.ToString(), out n) ? n : 0;
        }

        private static void Write(NetworkStream stream, byte plugin, JsonArray events)
        {
            byte[] payload = Encoding.UTF8.GetBytes(events.ToJsonString());
            byte[] frame = new byte[8 + payload.Length];
            frame[0] = 6;
            frame[2] = plugin;
            frame[3] = plugin;
            frame[4] = (byte)(payload.Length >> 24);
            frame[5] = (byte)(payload.Length >> 16);
            frame[6] = (byte)(payload.Length >> 8);
            frame[7] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 8, payload.Length);
            lock (stream)
                stream.Write(frame, 0, frame.Length);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return buffer;
        }
    }
}
