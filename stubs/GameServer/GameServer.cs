// Stand-in of the game's server (http://localhost:8888/): plain, in memory, no persistence.
// Every answer is computed from what the clients sent before. Fields and codes follow the client
// (src/Server.cs, WorldCupServer.cs, CoworkFriend.cs, ...); answers are ';'-separated text, the
// medal and team lists JSON [[scores],[names],max].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer
{
    private const int ListMax = 100;       // size limit of the medal and team lists (sent as "max")
    private const long TeamIdOffset = 567811L; // MultiPlayerCharacter.SetPlayerToTeam: IdTeam = idTeam - (Id + 567811)
    private static readonly StringComparer Names = StringComparer.OrdinalIgnoreCase;

    private class Pilot { public string Name, SafeId, Device, Lang, Teammate; public int Medals; public long Wrenches; }
    private class Best { public double Value; public string Text; }
    private class Team
    {
        public string Name, Password, DeviceType; public long SafeId; public long Week;
        public string[] Members = new string[5]; public int?[] Scores = new int?[5];
    }

    private readonly object gate = new object();
    private readonly Dictionary<string, Pilot> pilots = new Dictionary<string, Pilot>(Names);
    private readonly Dictionary<string, Best> cowork = new Dictionary<string, Best>(Names); // "name|level"
    private readonly Dictionary<string, Team> teams = new Dictionary<string, Team>(Names);
    private readonly HashSet<string> gaveDevices = new HashSet<string>();
    private readonly HttpListener listener = new HttpListener();
    private readonly int port;
    private Thread loop;

    public GameServer(int port) { this.port = port; listener.Prefixes.Add("http://localhost:" + port + "/"); }

    public void Start()
    {
        listener.Start();
        loop = new Thread(Serve) { IsBackground = true, Name = "GameServer:" + port };
        loop.Start();
    }

    public void Stop()
    {
        try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        if (loop != null && loop != Thread.CurrentThread) loop.Join(2000);
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8888;
        GameServer server = new GameServer(port);
        server.Start();
        Console.WriteLine("GameServer stand-in on http://localhost:" + port + "/");
        ManualResetEvent stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        if (!Console.IsInputRedirected) { Console.WriteLine("Enter to stop."); Console.ReadLine(); }
        else stop.WaitOne();
        server.Stop();
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); } catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        int status = 200;
        string answer;
        try
        {
            Dictionary<string, string> f = ReadForm(ctx.Request);
            string path = ctx.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
            lock (gate) answer = Answer(path, f);
            if (answer == null) { status = 404; answer = "0"; }
        }
        catch (Exception e) { status = 500; answer = "0"; Console.Error.WriteLine(e); }
        try
        {
            byte[] body = Encoding.UTF8.GetBytes(answer);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
        catch (Exception) { }
    }

    private static Dictionary<string, string> ReadForm(HttpListenerRequest req)
    {
        string text;
        using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) text = r.ReadToEnd();
        if (text.Length == 0 && req.Url.Query.Length > 1) text = req.Url.Query.Substring(1);
        Dictionary<string, string> f = new Dictionary<string, string>();
        foreach (string pair in text.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            f[k] = WebUtility.UrlDecode(eq < 0 ? "" : pair.Substring(eq + 1));
        }
        return f;
    }

    private static string Get(Dictionary<string, string> f, string key) { string v; return f.TryGetValue(key, out v) ? v : ""; }
    private static int Int(Dictionary<string, string> f, string key) { int v; int.TryParse(Get(f, key), out v); return v; }
    private static long Long(Dictionary<string, string> f, string key) { long v; long.TryParse(Get(f, key), out v); return v; }
    private static long Week() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() / (7 * 86400L); }
    private Pilot FindPilot(string name) { Pilot p; return name != null && pilots.TryGetValue(name, out p) ? p : null; }

    private string Answer(string path, Dictionary<string, string> f)
    {
        int code = Int(f, "code");
        switch (path)
        {
            case "time": return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture);
            case "date": return Week().ToString(CultureInfo.InvariantCulture);
            case "flyinggame": return CreatePilot(f);
            case "friend": return Friend(Int(f, "requestCode"), f);
            case "cowork": return Cowork(f);
            case "medal": return Medal(code, f);
            case "team": return TeamRequest(code, f);
            case "invite": return Invite(code, f);
            default: return null;
        }
    }

    private string CreatePilot(Dictionary<string, string> f)
    {
        string name = Get(f, "name");
        if (pilots.ContainsKey(name)) return "300";
        pilots[name] = new Pilot { Name = name, SafeId = Get(f, "safeId"), Device = Get(f, "device"), Lang = Get(f, "lang") };
        return "100";
    }

    private string Friend(int requestCode, Dictionary<string, string> f)
    {
        Pilot me = FindPilot(Get(f, "name"));
        switch (requestCode)
        {
            case 800:
                Pilot friend = FindPilot(Get(f, "friendId"));
                if (me == null || friend == null) return "350";
                if (friend.Teammate != null) return "355";
                Unlink(me);
                me.Teammate = friend.Name;
                friend.Teammate = me.Name;
                return "100";
            case 815:
                if (me != null) Unlink(me);
                return "100";
            case 820:
                if (me == null || me.Teammate == null) return "360";
                Best b;
                cowork.TryGetValue(me.Teammate + "|" + Get(f, "levelId"), out b);
                return "100;" + me.Teammate + ";" + (b == null ? "0" : b.Text);
            default: return null;
        }
    }

    // Drops p's teammate link and the teammate's link back to p.
    private void Unlink(Pilot p)
    {
        Pilot partner = p.Teammate == null ? null : FindPilot(p.Teammate);
        if (partner != null && partner.Teammate == p.Name) partner.Teammate = null;
        p.Teammate = null;
    }

    private string Cowork(Dictionary<string, string> f)
    {
        string key = Get(f, "name") + "|" + Get(f, "levelId"), text = Get(f, "score");
        double score;
        if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out score)) score = 0;
        Best best;
        if (cowork.TryGetValue(key, out best) && best.Value >= score) return "102;" + best.Text;
        cowork[key] = new Best { Value = score, Text = text };
        return "101";
    }

    private string Medal(int code, Dictionary<string, string> f)
    {
        if (code == 805)
        {
            Pilot p = FindPilot(Get(f, "name"));
            if (p == null) return "350";
            p.Medals = Int(f, "count");
            return "100";
        }
        if (code != 830 && code != 835) return null;
        string lang = Get(f, "lang");
        List<Pilot> list = pilots.Values.Where(p => p.Name.Length > 0 && (code == 830 || p.Lang == lang))
            .OrderByDescending(p => p.Medals).ThenBy(p => p.Name, StringComparer.Ordinal).Take(ListMax).ToList();
        return Json(list.Select(p => p.Medals), list.Select(p => p.Name));
    }

    private static string Json(IEnumerable<int> scores, IEnumerable<string> names)
    {
        string quoted = string.Join(",", names.Select(n => "\"" + n.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""));
        return "[[" + string.Join(",", scores) + "],[" + quoted + "]," + ListMax + "]";
    }

    private Team FindTeam(string name)
    {
        Team t;
        if (!teams.TryGetValue(name, out t)) return null;
        if (t.Week != Week()) { t.Week = Week(); t.Scores = new int?[5]; } // a new World Cup week starts from zero
        return t;
    }

    // The client sends safeId = IdTeam = teamSafeId - (Id + 567811) and safeIdC = Id.
    private static bool SafeIdFits(Team t, Dictionary<string, string> f)
    {
        return unchecked(Long(f, "safeId") + Long(f, "safeIdC") + TeamIdOffset) == t.SafeId;
    }

    private static string Names5(Team t) { return string.Join(";", t.Members.Select(m => m ?? "null")); }

    private static string ScoreAnswer(int code, Team t)
    {
        if (t.Scores.All(s => s == null)) return "105;" + Names5(t);
        return code + ";" + t.Scores.Sum(s => s ?? 0) + ";" + string.Join(";", t.Scores.Select(s => s ?? 0)) + ";" + Names5(t);
    }

    private string TeamRequest(int code, Dictionary<string, string> f)
    {
        if (code == 425)
        {
            List<Team> ranked = teams.Keys.ToList().Select(FindTeam).Where(t => t.Scores.Any(s => s != null))
                .OrderByDescending(t => t.Scores.Sum(s => s ?? 0)).ThenBy(t => t.Name, StringComparer.Ordinal).Take(ListMax).ToList();
            return Json(ranked.Select(t => t.Scores.Sum(s => s ?? 0)),
                        ranked.Select(t => t.Name + "_" + (t.DeviceType + "---").Substring(0, 3))); // 4 chars TournamentList cuts off
        }
        string teamName = Get(f, "teamName");
        if (code == 400)
        {
            if (teams.ContainsKey(teamName)) return "300";
            Team created = new Team { Name = teamName, Password = Get(f, "password"), DeviceType = Get(f, "deviceType"), SafeId = Long(f, "safeId"), Week = Week() };
            created.Members[0] = Get(f, "name");
            teams[teamName] = created;
            return "100";
        }
        Team team = FindTeam(teamName);
        if (code != 415 && code != 417 && code != 419 && code != 410) return null;
        if (team == null) return "350";
        switch (code)
        {
            case 415:
                if (team.Password != Get(f, "password")) return "420";
                string name = Get(f, "name");
                int place = Array.FindIndex(team.Members, m => m != null && Names.Equals(m, name)); // joining again keeps the place
                if (place < 0) place = Array.IndexOf(team.Members, null);
                if (place < 0) return "418";
                team.Members[place] = name;
                return "100;" + (place + 1) + ";" + team.SafeId;
            case 417:
                if (!SafeIdFits(team, f)) return "750";
                int at = Int(f, "placement") - 1;
                if (at < 0 || at > 4 || !Names.Equals(team.Members[at] ?? "", Get(f, "name")))
                    at = Array.FindIndex(team.Members, m => m != null && Names.Equals(m, Get(f, "name")));
                if (at >= 0) { team.Members[at] = null; team.Scores[at] = null; }
                if (team.Members.All(m => m == null)) teams.Remove(team.Name);
                return "100";
            case 419:
                return ScoreAnswer(100, team);
            default: // 410
                if (!SafeIdFits(team, f)) return "750";
                int slot = Int(f, "teamNumber") - 1, score = Int(f, "score");
                if (slot < 0 || slot > 4 || team.Members[slot] == null) return ScoreAnswer(102, team);
                if (team.Scores[slot] != null && team.Scores[slot] >= score) return ScoreAnswer(102, team);
                team.Scores[slot] = score;
                return ScoreAnswer(101, team);
        }
    }

    private string Invite(int code, Dictionary<string, string> f)
    {
        if (code == 900)
        {
            string device = Get(f, "id");
            if (gaveDevices.Contains(device)) return "380";
            Pilot to = FindPilot(Get(f, "nameToGiveTo"));
            if (to == null) return "350";
            gaveDevices.Add(device);
            to.Wrenches += 2;
            return "100";
        }
        if (code != 910) return null;
        Pilot me = FindPilot(Get(f, "name"));
        if (me == null) return "350";
        if (me.Wrenches == 0) return "105";
        long count = me.Wrenches;
        me.Wrenches = 0;
        return "100;" + count;
    }
}
