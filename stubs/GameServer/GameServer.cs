// Stand-in for the game's own server: members, their uploaded save files, presents and used receipts, kept in a data folder.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    /// <summary>
    /// POST /app/member {uuid,pw} -> {id}: signs in, registering a new uuid (403: wrong pw).
    /// POST|GET /app/member/{id}/{file}: keeps or gives back one save file (404: none).
    /// POST /app/present {id} -> {Ruby,Stone,Potion}: hands out the pending presents in presents/{id}.json
    /// (item_type 1 ruby, 2 stone, 3 potion; state 0 pending, 1 given).
    /// POST /app/payment/googleplay: 409 for a used transaction_id, 403 for a malformed receipt.
    /// Every answer carries its status line in the X-HTTP-STATUS header.
    /// </summary>
    public class GameServer
    {
        readonly string folder;
        HttpListener listener;

        public GameServer(string dataFolder)
        {
            folder = dataFolder;
        }

        public string Url { get; private set; }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int p = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + p;
            Directory.CreateDirectory(Path.Combine(folder, "presents"));
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        async Task Serve()
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                var body = new MemoryStream();
                c.Request.InputStream.CopyTo(body);
                byte[] answer = new byte[0];
                int code;
                try { code = Answer(c.Request.HttpMethod == "POST", c.Request.Url.AbsolutePath.Trim('/').Split('/'), body.ToArray(), ref answer); }
                catch (Exception e)
                {
                    Console.WriteLine("[GameServer] " + e.Message);
                    code = 403;
                }
                var r = c.Response;
                r.StatusCode = code;
                r.Headers["X-HTTP-STATUS"] = "HTTP/1.1 " + code + " " + r.StatusDescription;
                r.ContentLength64 = answer.Length;
                r.OutputStream.Write(answer, 0, answer.Length);
                r.Close();
            }
        }

        int Answer(bool post, string[] path, byte[] body, ref byte[] answer)
        {
            if (path[0] != "app" || path.Length < 2) return 404;
            if (post && path.Length == 2 && path[1] == "member") return SignIn(JsonNode.Parse(body), ref answer);
            if (path.Length == 4 && path[1] == "member" && int.TryParse(path[2], out int id) && path[3].All(char.IsLetter))
            {
                string dir = Path.Combine(folder, "members", id.ToString());
                string file = Path.Combine(dir, path[3]);
                if (!Directory.Exists(dir)) return 404;
                if (post) File.WriteAllBytes(file, body);
                else if (File.Exists(file)) answer = File.ReadAllBytes(file);
                else return 404;
                return 200;
            }
            if (post && path.Length == 2 && path[1] == "present")
            {
                string file = Path.Combine(folder, "presents", (int)JsonNode.Parse(body)["id"] + ".json");
                int[] got = new int[4];
                if (File.Exists(file))
                {
                    var presents = JsonNode.Parse(File.ReadAllText(file)).AsArray();
                    foreach (var present in presents)
                    {
                        int type = (int)present["item_type"];
                        if (((int?)present["state"] ?? 0) != 0 || type < 1 || type > 3) continue;
                        got[type] += (int)present["item_num"];
                        present["state"] = 1;
                    }
                    File.WriteAllText(file, presents.ToJsonString());
                }
                answer = Encoding.UTF8.GetBytes("{\"Ruby\":" + got[1] + ",\"Stone\":" + got[2] + ",\"Potion\":" + got[3] + "}");
                return 200;
            }
            if (post && path.Length == 3 && path[1] == "payment" && path[2] == "googleplay")
            {
                var receipt = JsonNode.Parse(body);
                string transaction = (string)receipt["transaction_id"];
                if (string.IsNullOrEmpty(transaction) || string.IsNullOrEmpty((string)receipt["receipt"])) return 403;
                string file = Path.Combine(folder, "receipts.txt");
                if (File.Exists(file) && File.ReadAllLines(file).Contains(transaction)) return 409;
                File.AppendAllLines(file, new[] { transaction });
                return 200;
            }
            return 404;
        }

        int SignIn(JsonNode account, ref byte[] answer)
        {
            string uuid = (string)account["uuid"], pw = (string)account["pw"];
            if (string.IsNullOrEmpty(uuid) || string.IsNullOrEmpty(pw)) return 403;
            string file = Path.Combine(folder, "accounts.json");
            var accounts = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
            if (accounts[uuid] == null)
            {
                int id = accounts.Count + 1;
                accounts[uuid] = new JsonObject { ["id"] = id, ["pw"] = pw };
                File.WriteAllText(file, accounts.ToJsonString());
                Directory.CreateDirectory(Path.Combine(folder, "members", id.ToString()));
            }
            else if ((string)accounts[uuid]["pw"] != pw) return 403;
            answer = Encoding.UTF8.GetBytes("{\"id\":" + accounts[uuid]["id"] + "}");
            return 200;
        }
    }
}
