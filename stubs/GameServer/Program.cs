// Stand-in for the game's server (Constant.RootUrl) and its server-state page: an HTTP proxy on 127.0.0.1 that
// answers every request itself. Plain requests are answered directly; CONNECT is answered inside TLS with a
// certificate made at start. Nothing is forwarded anywhere. State is in memory, and with --state FILE it is loaded
// from FILE at start and written back after each change; prices and rewards come from the game's XML tables,
// markers, board events and quests from markers.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Xml.Linq;

public static class Program
{
    // Hosts of Constant.RootUrl / RootUrlDev and the path prefix of Constant.RootUrl.
    static readonly string[] Hosts = { "m.partner-app.example", "dm.partner-app.example" };
    const string Prefix = "/cxysv";

    static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static X509Certificate2 Cert;
    public static bool Maintenance;

    static void Main(string[] args)
    {
        Console.WriteLine($"listening on http://127.0.0.1:{Start(args)}");
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts serving on a background thread and returns the port.</summary>
    public static int Start(string[] args)
    {
        int port = 0;
        string certFile = null, dataDir = null, stateFile = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[++i]); break;
                case "--cert": certFile = args[++i]; break;
                case "--data": dataDir = args[++i]; break;
                case "--state": stateFile = args[++i]; break;
                case "--maintenance": Maintenance = true; break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        Game.Load(dataDir ?? FindXmlDir(), Path.Combine(AppContext.BaseDirectory, "markers.json"), stateFile);
        Cert = MakeCertificate();
        if (certFile != null)
        {
            File.WriteAllText(certFile, Cert.ExportCertificatePem());
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() => Accept(listener)) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Accept(TcpListener listener)
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() =>
            {
                using (client)
                {
                    try
                    {
                        Serve(client.GetStream());
                    }
                    catch (Exception e)
                    {
                        if (e is not IOException and not System.Security.Authentication.AuthenticationException)
                        {
                            Console.Error.WriteLine(e);
                        }
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }

    static string FindXmlDir()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "Game", "Resources", "Xml");
                if (Directory.Exists(p))
                {
                    return p;
                }
            }
        }
        // A program built elsewhere (e.g. tests with --artifacts-path) has the game's XML copied beside it.
        string copied = Path.Combine(AppContext.BaseDirectory, "Resources", "Xml");
        if (Directory.Exists(copied))
        {
            return copied;
        }
        throw new DirectoryNotFoundException("no Game/Resources/Xml above the working folder; pass --data DIR");
    }

    static X509Certificate2 MakeCertificate()
    {
        using ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var req = new CertificateRequest("CN=Game server stand-in", key, HashAlgorithmName.SHA256);
        var san = new SubjectAlternativeNameBuilder();
        foreach (string host in Hosts)
        {
            san.AddDnsName(host);
        }
        san.AddIpAddress(IPAddress.Loopback);
        req.CertificateExtensions.Add(san.Build());
        req.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
        req.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        using X509Certificate2 cert = req.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
    }

    /// <summary>HTTP/1.1 with keep-alive: one request after another until the client closes.</summary>
    static void Serve(Stream stream)
    {
        while (true)
        {
            string line = ReadLine(stream);
            if (string.IsNullOrEmpty(line))
            {
                return;
            }
            string[] parts = line.Split(' ');
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (string h; !string.IsNullOrEmpty(h = ReadLine(stream));)
            {
                int c = h.IndexOf(':');
                headers[h[..c].Trim()] = h[(c + 1)..].Trim();
            }
            if (parts[0] == "CONNECT")
            {
                Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                using var tls = new SslStream(stream);
                tls.AuthenticateAsServer(Cert);
                Serve(tls);
                return;
            }
            byte[] body = new byte[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length) : 0];
            stream.ReadExactly(body);
            (int status, string json) = Answer(parts[1], stream is not SslStream, headers, Encoding.UTF8.GetString(body));
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            Write(stream, Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(status == 200 ? "OK" : "Not Found")}\r\n" +
                $"Content-Type: application/json; charset=utf-8\r\nContent-Length: {bytes.Length}\r\n\r\n"), bytes);
            if (headers.TryGetValue("Connection", out string connection) && connection.Equals("close", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
        }
    }

    static string ReadLine(Stream stream)
    {
        var line = new List<byte>();
        for (int b; (b = stream.ReadByte()) != '\n';)
        {
            if (b < 0)
            {
                return line.Count == 0 ? null : Encoding.ASCII.GetString(line.ToArray());
            }
            line.Add((byte)b);
        }
        return Encoding.ASCII.GetString(line.ToArray()).TrimEnd('\r');
    }

    static void Write(Stream stream, params byte[][] chunks)
    {
        foreach (byte[] chunk in chunks)
        {
            stream.Write(chunk);
        }
        stream.Flush();
    }

    /// <summary>Paths under the prefix go to the game's calls; a plain request for "/" is the server-state page; else 404.</summary>
    static (int, string) Answer(string target, bool plain, Dictionary<string, string> headers, string body)
    {
        Uri uri = new Uri(target.StartsWith('/') ? "http://local" + target : target);
        string path = uri.AbsolutePath;
        if (plain && path == "/")
        {
            return (200, new JsonObject
            {
                ["ServerState"] = Maintenance ? "true" : "false",
                ["Begin"] = Maintenance ? DateTime.Now.ToString("yyyy-MM-dd 02:00") : "",
                ["End"] = Maintenance ? DateTime.Now.ToString("yyyy-MM-dd 06:00") : "",
            }.ToJsonString(Plain));
        }
        var fields = new Dictionary<string, string>();
        foreach (string pair in (uri.Query.TrimStart('?') + "&" + body).Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=', 2);
            fields[Unescape(kv[0])] = kv.Length > 1 ? Unescape(kv[1]) : "";
        }
        // The game sends its token as "Authorization: Bearer TOKEN".
        string token = headers.TryGetValue("Authorization", out string auth) && auth.StartsWith("Bearer ") && Game.IsToken(auth[7..]) ? auth[7..] : null;
        try
        {
            JsonNode data = path.StartsWith(Prefix) ? Game.Handle(path[Prefix.Length..], fields, token) : throw new Refused(404, "no such path " + path);
            return (200, new JsonObject { ["code"] = 0, ["data"] = data }.ToJsonString(Plain));
        }
        catch (Exception e) when (e is Refused || e is FormatException || e is OverflowException)
        {
            int code = (e as Refused)?.Code ?? 1;
            return (code == 404 ? 404 : 200, new JsonObject { ["code"] = code, ["data"] = null, ["message"] = e.Message }.ToJsonString(Plain));
        }
        finally
        {
            Game.Save();
        }
    }

    static string Unescape(string s)
    {
        return Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}

sealed class Refused(int code, string message) : Exception(message)
{
    public readonly int Code = code;
}

sealed class Account
{
    public int Id, Type, Coin = 1000, Exp, Lv = 1, Cond = 50, Points;
    public string Name, Device, Cid;
    public bool Terms;
    public List<string> Interests = new List<string> { "Restaurant" };
    public JsonArray Items = new JsonArray(), Pets = new JsonArray(), Diary = new JsonArray(), Notices = new JsonArray();
    public Dictionary<string, int> Best = new Dictionary<string, int>();
    public HashSet<int> Cleared = new HashSet<int>();
    public HashSet<string> QuestsDone = new HashSet<string>();
}

/// <summary>Everything the server holds about its players; the --state file keeps it between runs.</summary>
sealed class World
{
    public List<Account> Accounts = new List<Account>();
    public Dictionary<string, int> Tokens = new Dictionary<string, int>();
    public Dictionary<string, string> Devices = new Dictionary<string, string>();
    public List<(double Lat, double Lng)> Anchors = new List<(double, double)>();
    public int NextId = 1;
}

/// <summary>The rules of the game's calls, one case per path; every call runs under one lock.</summary>
static class Game
{
    static readonly object Gate = new object();
    static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };
    static World W = new World();
    static string StateFile, Saved;
    static Dictionary<string, XElement> Items, Missions;
    static List<(int Lv, int Exp)> Levels;
    static List<int> PetTypes, PresentPets;
    static JsonNode Data;

    public static void Load(string xmlDir, string dataFile, string stateFile)
    {
        IEnumerable<XElement> Rows(string name) => XDocument.Load(Path.Combine(xmlDir, name + ".xml")).Root.Elements();
        Items = Rows("Items").ToDictionary(e => (string)e.Attribute("ID"));
        Missions = Rows("MissionScheduler").ToDictionary(e => (string)e.Attribute("ID"));
        Levels = Rows("Exp").Select(e => ((int)e.Attribute("ID"), (int)e.Attribute("Exp"))).ToList();
        PetTypes = Rows("Pet").Select(e => (int)e.Attribute("Type")).ToList();
        PresentPets = Rows("Pet").Where(e => (bool)e.Attribute("LevelUpPresent")).Select(e => (int)e.Attribute("Type")).ToList();
        Data = JsonNode.Parse(File.ReadAllText(dataFile));
        StateFile = stateFile;
        if (File.Exists(stateFile))
        {
            Saved = File.ReadAllText(stateFile);
            W = JsonSerializer.Deserialize<World>(Saved, Fields);
        }
    }

    /// <summary>Writes the state to the --state file when it has changed.</summary>
    public static void Save()
    {
        lock (Gate)
        {
            string json = StateFile == null ? null : JsonSerializer.Serialize(W, Fields);
            if (json != Saved)
            {
                File.WriteAllText(StateFile, json);
                Saved = json;
            }
        }
    }

    public static bool IsToken(string value)
    {
        lock (Gate)
        {
            return W.Tokens.ContainsKey(value);
        }
    }

    public static JsonNode Handle(string path, Dictionary<string, string> f, string token)
    {
        lock (Gate)
        {
            string F(string name) => f.TryGetValue(name, out string v) ? v : throw new Refused(1, "missing field " + name);
            Account me = token == null ? null : W.Accounts.Find(a => a.Id == W.Tokens[token]);
            Account Me() => me ?? throw new Refused(2, "not signed in");
            switch (path)
            {
                case "/auth/dev":
                    W.Devices[F("deviceId")] = f.GetValueOrDefault("pushToken", "");
                    return null;
                case "/auth/signin/guest":
                    return SignIn(W.Accounts.Find(a => a.Type == 0 && a.Device == F("deviceId")) ?? NewAccount(0, F("deviceId"), null));
                case "/auth/signin/zenrero":
                    return SignIn(W.Accounts.Find(a => a.Type == 1 && a.Cid == F("cid")) ?? NewAccount(1, F("deviceId"), F("cid")));
                case "/user/info/me":
                    return UserInfo(Me());
                case "/user/pref/terms":
                    Me().Terms = F("accept").ToLowerInvariant() is "true" or "1" or "y" or "yes" or "on";
                    return null;
                case "/user/itrst/mod":
                    Me().Interests = F("interests").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
                    return null;
                case "/user/itrst/list/me":
                    return new JsonArray(Me().Interests.Select(n => (JsonNode)new JsonObject { ["name"] = n }).ToArray());
                case "/pet/reg":
                    return SetPet(Me(), int.Parse(F("type")));
                case "/pet/feed":
                {
                    int food = int.Parse(F("food"));
                    if (food < 1 || food > 3 || Me().Coin < 10 * food)
                    {
                        throw new Refused(1, "not enough coin");
                    }
                    me.Coin -= 10 * food;
                    me.Cond = Math.Min(100, me.Cond + 10 * food);
                    return null;
                }
                case "/shop/item/buy":
                    return Buy(Me(), F("itemId"));
                case "/room/place":
                case "/pet/costume/change":
                    return Flip(Me(), F("itemId"));
                case "/arcade/game/start":
                    GameNo(F("game"));
                    Me();
                    return null;
                case "/arcade/game/end":
                {
                    string game = GameNo(F("game"));
                    Me().Coin = Math.Max(0, me.Coin + int.Parse(F("haveGold")) - int.Parse(F("useGold")));
                    me.Best[game] = Math.Max(me.Best.GetValueOrDefault(game), int.Parse(F("score")));
                    return null;
                }
                case "/arcade/ranking":
                    return Ranking(Me(), GameNo(F("game")));
                case "/arcade/gameAR/start":
                    Marker(F("no"));
                    Me();
                    return null;
                case "/arcade/gameAR/end":
                    return ArEnd(Me(), F("no"), F("clear").ToLowerInvariant() is "true" or "1");
                case "/marker/geo":
                    return Markers(double.Parse(F("lat"), System.Globalization.CultureInfo.InvariantCulture),
                        double.Parse(F("lng"), System.Globalization.CultureInfo.InvariantCulture));
                case "/marker/view":
                {
                    JsonNode reward = Marker(F("no")).Data["reward"];
                    return new JsonObject
                    {
                        ["reward"] = reward == null ? null : new JsonObject { ["listCnt"] = reward.AsArray().Count, ["rwrdList"] = reward.DeepClone() },
                    };
                }
                case "/user/diary":
                    return Me().Diary.Count == 0 ? null : me.Diary.DeepClone();
                case "/noti/poll":
                {
                    if (Me().Notices.Count == 0)
                    {
                        return null;
                    }
                    JsonNode notices = me.Notices.DeepClone();
                    me.Notices.Clear();
                    return notices;
                }
                case "/board/gevnt/list":
                    Me();
                    return Data["gameEvents"].DeepClone();
                case "/quest/event/list":
                    return Quests(Me());
                case "/quest/event/complete":
                    return ClearQuest(Me(), F("evtNo"));
                case "/quest/reward":
                {
                    if (!Missions.TryGetValue(F("missionId"), out XElement mission))
                    {
                        throw new Refused(1, "unknown mission");
                    }
                    Me().Coin += (int)mission.Attribute("reward");
                    return null;
                }
            }
            throw new Refused(404, "no such path " + path);
        }
    }

    static string GameNo(string game)
    {
        return game is "1" or "2" ? game : throw new Refused(1, "unknown game " + game);
    }

    static Account NewAccount(int type, string device, string cid)
    {
        var a = new Account { Id = W.NextId++, Type = type, Device = device, Cid = cid };
        a.Name = type == 0 ? "guest" + a.Id : "member" + a.Id;
        W.Accounts.Add(a);
        return a;
    }

    static JsonNode SignIn(Account a)
    {
        string token = Guid.NewGuid().ToString("N");
        W.Tokens[token] = a.Id;
        return new JsonObject { ["token"] = token, ["newUser"] = a.Pets.Count == 0 };
    }

    static JsonNode UserInfo(Account a)
    {
        return new JsonObject
        {
            ["id"] = a.Id.ToString(),
            ["username"] = a.Name,
            ["state"] = "active",
            ["type"] = a.Type,
            ["selectedGameCharacter"] = new JsonObject { ["exp"] = a.Exp, ["lv"] = a.Lv, ["cond"] = a.Cond },
            ["gameInventory"] = new JsonObject { ["gameMoney"] = new JsonObject { ["coin"] = a.Coin } },
            ["interestings"] = new JsonArray(a.Interests.Select(n => (JsonNode)new JsonObject { ["interesting"] = new JsonObject { ["name"] = n } }).ToArray()),
            ["prefAcceptTerms"] = a.Terms,
            ["items"] = a.Items.DeepClone(),
            ["pets"] = a.Pets.DeepClone(),
        };
    }

    /// <summary>Adds the pet if new and makes it the only selected one.</summary>
    static JsonNode SetPet(Account a, int type)
    {
        if (!PetTypes.Contains(type))
        {
            throw new Refused(1, "unknown pet");
        }
        AddPet(a, type);
        foreach (JsonNode pet in a.Pets)
        {
            pet["selected"] = (string)pet["type"] == type.ToString();
        }
        return null;
    }

    static void AddPet(Account a, int type)
    {
        if (!a.Pets.Any(p => (string)p["type"] == type.ToString()))
        {
            a.Pets.Add(new JsonObject { ["id"] = (W.NextId++).ToString(), ["type"] = type.ToString(), ["selected"] = false });
        }
    }

    /// <summary>Pays the price, adds the item and its Exp; each level gained gives the next level-up pet.</summary>
    static JsonNode Buy(Account a, string itemId)
    {
        if (!Items.TryGetValue(itemId, out XElement item) || a.Items.Any(i => (string)i["itemId"] == itemId) || a.Coin < (int)item.Attribute("Price"))
        {
            throw new Refused(1, "cannot buy " + itemId);
        }
        a.Coin -= (int)item.Attribute("Price");
        a.Items.Add(new JsonObject { ["id"] = (W.NextId++).ToString(), ["itemId"] = itemId, ["type"] = (int)item.Attribute("Type"), ["equipOrPlace"] = false });
        a.Exp += (int)item.Attribute("Exp");
        for (int lv = Levels.Where(l => l.Exp <= a.Exp).Max(l => l.Lv); a.Lv < lv; a.Lv++)
        {
            int present = PresentPets.FirstOrDefault(t => !a.Pets.Any(p => (string)p["type"] == t.ToString()));
            if (present != 0)
            {
                AddPet(a, present);
            }
        }
        return null;
    }

    /// <summary>Places / wears the owned item (by its item id, as the shop sells it) or takes it off; one per type.</summary>
    static JsonNode Flip(Account a, string id)
    {
        JsonNode item = a.Items.FirstOrDefault(i => (string)i["itemId"] == id) ?? throw new Refused(1, "not owned " + id);
        bool on = !(bool)item["equipOrPlace"];
        foreach (JsonNode other in a.Items.Where(i => (int)i["type"] == (int)item["type"]))
        {
            other["equipOrPlace"] = false;
        }
        item["equipOrPlace"] = on;
        return null;
    }

    /// <summary>Top 20 by best score, then the player's own row (rnk -1 without a score).</summary>
    static JsonNode Ranking(Account me, string game)
    {
        List<Account> ranked = W.Accounts.Where(a => a.Best.ContainsKey(game)).OrderByDescending(a => a.Best[game]).ThenBy(a => a.Id).ToList();
        JsonNode Row(int rank, Account a, bool mine) => new JsonObject
        {
            ["rnk"] = rank, ["nm"] = a.Name, ["tot"] = a.Best.GetValueOrDefault(game), ["me"] = mine,
        };
        var rows = new JsonArray(ranked.Take(20).Select((a, i) => Row(i + 1, a, false)).ToArray());
        int own = ranked.IndexOf(me);
        rows.Add(Row(own < 0 ? -1 : own + 1, me, true));
        return rows;
    }

    /// <summary>The data row of marker no (anchor number x 100 + row number) and its index.</summary>
    static (JsonNode Data, int Index) Marker(string no)
    {
        JsonArray rows = Data["markers"].AsArray();
        int n = int.TryParse(no, out int v) ? v : 0, k = n / 100 - 1, i = n % 100 - 1;
        return k >= 0 && k < W.Anchors.Count && i >= 0 && i < rows.Count ? (rows[i], i) : throw new Refused(1, "unknown marker " + no);
    }

    /// <summary>
    /// The data file's markers at their offsets around an anchor: the first request point within 500 m of the
    /// position, else the position itself as a new anchor. Marker no = anchor number x 100 + row, so moving
    /// far away gives new markers and moving a little gives the same ones.
    /// </summary>
    static JsonNode Markers(double lat, double lng)
    {
        int k = W.Anchors.FindIndex(p => Metres(p.Lat, p.Lng, lat, lng) < 500);
        if (k < 0)
        {
            W.Anchors.Add((lat, lng));
            k = W.Anchors.Count - 1;
        }
        var list = new JsonArray();
        JsonArray rows = Data["markers"].AsArray();
        for (int i = 0; i < rows.Count; i++)
        {
            JsonNode row = rows[i];
            double mLat = W.Anchors[k].Lat + (double)row["dn"] / 111320;
            double mLng = W.Anchors[k].Lng + (double)row["de"] / (111320 * Math.Cos(W.Anchors[k].Lat * Math.PI / 180));
            int number = (k + 1) * 100 + i + 1;
            list.Add(new JsonObject
            {
                ["id"] = number, ["no"] = number.ToString(), ["typ"] = row["typ"].DeepClone(), ["idnfr"] = row["idnfr"]?.DeepClone(),
                ["nm"] = row["nm"].DeepClone(), ["addr"] = row["addr"].DeepClone(), ["tel"] = row["tel"].DeepClone(),
                ["cat"] = row["cat"].DeepClone(), ["ano"] = row["ano"].DeepClone(), ["distance"] = Math.Round(Metres(lat, lng, mLat, mLng), 1),
                ["lat"] = mLat, ["lng"] = mLng, ["rwd"] = row["rwd"].DeepClone(),
            });
        }
        return list;
    }

    static double Metres(double lat1, double lng1, double lat2, double lng2)
    {
        double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLng = (lng2 - lng1) * r;
        double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
        return 6371000 * 2 * Math.Asin(Math.Sqrt(h));
    }

    /// <summary>A clear pays the marker's first reward (coins without one), logs it in the diary and the notices.</summary>
    static JsonNode ArEnd(Account a, string no, bool clear)
    {
        (JsonNode marker, int index) = Marker(no);
        if (!clear)
        {
            return null;
        }
        string name = (string)marker["nm"];
        JsonNode reward = marker["reward"]?[0];
        var result = new JsonObject { ["typ"] = 0, ["amt"] = 0, ["cp"] = null, ["pt"] = null };
        int amount = 0;
        string prize = "";
        switch ((string)reward?["typ"])
        {
            case "C":
                prize = (string)reward["cponInfo"]["prdctName"];
                result["typ"] = 1;
                result["cp"] = new JsonObject { ["prdctName"] = prize };
                break;
            case "P":
                amount = (int)reward["pntrInfo"]["pntrAmt"];
                a.Points += amount;
                result["typ"] = 2;
                result["pt"] = new JsonObject { ["pntrAmt"] = amount, ["limChg"] = (int)Data["pointLimit"], ["totChg"] = a.Points };
                break;
            default:
                amount = (int)Data["coin"];
                a.Coin += amount;
                result["amt"] = amount;
                break;
        }
        a.Cleared.Add(index);
        string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        a.Diary.Insert(0, new JsonObject
        {
            ["type"] = (int)result["typ"], ["dst"] = 0, ["markerName"] = name, ["title"] = name, ["amount"] = amount, ["name"] = prize, ["time"] = time,
        });
        Notice(a, name + " 미션 보상", result);
        result["regen"] = DateTime.Now.AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss");
        return result;
    }

    /// <summary>Holds the reward's notice until the next poll.</summary>
    static void Notice(Account a, string title, JsonNode result)
    {
        a.Notices.Add(new JsonObject
        {
            ["cate"] = 1, ["type"] = "AR",
            ["detail"] = new JsonObject
            {
                ["typ"] = (int)result["typ"], ["evt"] = new JsonObject { ["tit"] = title }, ["amt"] = result["amt"]?.DeepClone(),
                ["cp"] = result["cp"]?.DeepClone(), ["pt"] = result["pt"]?.DeepClone(),
            },
        });
    }

    static JsonNode Quests(Account a)
    {
        var list = new JsonArray();
        foreach (JsonNode q in Data["quests"].AsArray().Where(q => !a.QuestsDone.Contains((string)q["evtNo"])))
        {
            list.Add(new JsonObject
            {
                ["evtNo"] = q["evtNo"].DeepClone(), ["evtMessage"] = q["evtMessage"].DeepClone(),
                ["questCmpltRwrdNm"] = q["questCmpltRwrdNm"].DeepClone(), ["questCmpltRwrdTyp"] = q["questCmpltRwrdTyp"].DeepClone(),
                ["questMarkers"] = new JsonArray(q["markers"].AsArray().Select(m => (JsonNode)new JsonObject
                {
                    ["nm"] = Data["markers"][(int)m]["nm"].DeepClone(), ["done"] = a.Cleared.Contains((int)m),
                }).ToArray()),
            });
        }
        return list;
    }

    /// <summary>Needs every quest marker cleared; pays the coupon or points and logs it in the diary and the notices.</summary>
    static JsonNode ClearQuest(Account a, string evtNo)
    {
        JsonNode q = Data["quests"].AsArray().FirstOrDefault(x => (string)x["evtNo"] == evtNo);
        if (q == null || a.QuestsDone.Contains(evtNo) || !q["markers"].AsArray().All(m => a.Cleared.Contains((int)m)))
        {
            throw new Refused(1, "quest not complete " + evtNo);
        }
        a.QuestsDone.Add(evtNo);
        bool coupon = (string)q["questCmpltRwrdTyp"] == "C";
        int amount = coupon ? 0 : (int)q["pntrAmt"];
        a.Points += amount;
        a.Diary.Insert(0, new JsonObject
        {
            ["type"] = coupon ? 1 : 2, ["dst"] = 1, ["markerName"] = "", ["title"] = q["evtMessage"].DeepClone(), ["amount"] = amount,
            ["name"] = q["questCmpltRwrdNm"].DeepClone(), ["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
        });
        var result = new JsonObject
        {
            ["typ"] = coupon ? 1 : 2,
            ["cp"] = coupon ? new JsonObject { ["prdctName"] = q["questCmpltRwrdNm"].DeepClone() } : null,
            ["pt"] = coupon ? null : new JsonObject { ["pntrAmt"] = amount },
        };
        Notice(a, (string)q["evtMessage"], result);
        return new JsonArray(result);
    }
}
