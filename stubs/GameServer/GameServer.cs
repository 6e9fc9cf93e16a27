// Stand-in for the game's server (the addserver/trunk/*.php scripts the game calls): a plain program
// on localhost:8888 that keeps the open games, who joined them, the sign-ups and each game's turn
// events in memory. Start: dotnet run --project stubs/GameServer -- gameID:mapName:numPlayers:firstPlayer ...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class GameServer : IDisposable
{
	class Game
	{
		public string id, map;
		public int players, first, joined;
		public List<Dictionary<string, object>> events = new List<Dictionary<string, object>>();
		public Dictionary<int, int> given = new Dictionary<int, int>();
	}

	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, Game> games = new Dictionary<string, Game>();
	readonly Dictionary<string, string> players = new Dictionary<string, string>();
	readonly object gate = new object();
	int nextEvent;

	public static int Main(string[] args)
	{
		using (GameServer server = new GameServer(args))
		{
			Console.WriteLine("Game server stand-in on http://localhost:8888/addserver/trunk/ with " + args.Length + " game(s). Ctrl+C stops it.");
			new ManualResetEvent(false).WaitOne();
		}
		return 0;
	}

	/// <summary>Starts listening at once; each game is gameID:mapName:numPlayers:firstPlayer.</summary>
	public GameServer(params string[] gameSpecs)
	{
		foreach (string spec in gameSpecs)
		{
			string[] p = spec.Split(':');
			games[p[0]] = new Game { id = p[0], map = p[1], players = int.Parse(p[2]), first = int.Parse(p[3]) };
		}
		listener.Prefixes.Add("http://localhost:8888/addserver/trunk/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose() { listener.Close(); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = listener.GetContext(); } catch (Exception) { return; }
			string body;
			lock (gate) body = Answer(Path.GetFileName(c.Request.Url.AbsolutePath), Fields(c.Request));
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			c.Response.ContentType = "text/plain; charset=utf-8";
			c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			c.Response.Close();
		}
	}

	static Dictionary<string, string> Fields(HttpListenerRequest r)
	{
		string form = "";
		if (r.HasEntityBody) using (StreamReader s = new StreamReader(r.InputStream, Encoding.UTF8)) form = s.ReadToEnd();
		Dictionary<string, string> f = new Dictionary<string, string>();
		foreach (string pair in (r.Url.Query.TrimStart('?') + "&" + form).Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int i = pair.IndexOf('=');
			string k = i < 0 ? pair : pair.Substring(0, i), v = i < 0 ? "" : pair.Substring(i + 1);
			f[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
		}
		return f;
	}

	string Answer(string script, Dictionary<string, string> f)
	{
		string v;
		Game g = f.TryGetValue("gameID", out v) && games.ContainsKey(v) ? games[v] : null;
		int player = f.TryGetValue("playerNumber", out v) && int.TryParse(v, out int n) ? n : -1;
		switch (script)
		{
			case "game_list.php":
				return JsonSerializer.Serialize(new { games = games.Values.Select(x => new { gameID = x.id, mapName = x.map, numPlayers = x.players, firstPlayer = x.first }) });
			case "start_game.php":
				int color = g != null && g.joined < g.players ? g.joined++ : -1;
				return "{\"color\":" + color + "}";
			case "player_signup.php":
				return SignUp(f);
			case "turn_submit.php":
				return g != null && player >= 0 && player < g.players && Store(g, f.TryGetValue("eventData", out v) ? v : "") ? "1" : "-1";
			case "turn_get.php":
				if (g == null) return "-1";
				int last;
				g.given.TryGetValue(player, out last);
				List<Dictionary<string, object>> news = g.events.Where(e => int.Parse((string)e["eventID"]) > last && Convert.ToInt32(e["playerNumber"]) != player).ToList();
				if (g.events.Count > 0) g.given[player] = int.Parse((string)g.events.Last()["eventID"]);
				return JsonSerializer.Serialize(new Dictionary<string, object> { { "events", news } });
			default:
				return "-1";
		}
	}

	string SignUp(Dictionary<string, string> f)
	{
		string name, email, p1, p2;
		f.TryGetValue("username", out name);
		f.TryGetValue("email", out email);
		f.TryGetValue("password1", out p1);
		f.TryGetValue("password2", out p2);
		if (string.IsNullOrEmpty(name)) return "Error: a username is needed.";
		if (players.ContainsKey(name)) return "Error: the username " + name + " is taken.";
		if (p1 != p2) return "Error: the passwords do not match.";
		players[name] = email;
		return "Welcome, " + name + "! You are signed up.";
	}

	/// <summary>Keeps the events of eventData ({"events": {"eventN": {...}, ...}}) in the order sent.</summary>
	bool Store(Game g, string eventData)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(eventData))
			{
				List<Dictionary<string, object>> add = new List<Dictionary<string, object>>();
				foreach (JsonProperty e in doc.RootElement.GetProperty("events").EnumerateObject())
				{
					Dictionary<string, object> ev = new Dictionary<string, object>();
					foreach (string key in new[] { "fromX", "fromY", "toX", "toY", "playerNumber", "action" }) ev[key] = e.Value.GetProperty(key).GetInt32();
					JsonElement type;
					ev["unitType"] = e.Value.TryGetProperty("unitType", out type) && type.ValueKind == JsonValueKind.String ? type.GetString() : null;
					add.Add(ev);
				}
				foreach (Dictionary<string, object> ev in add)
				{
					ev["eventID"] = (++nextEvent).ToString(CultureInfo.InvariantCulture);
					g.events.Add(ev);
				}
				return true;
			}
		}
		catch (Exception) { return false; }
	}
}
