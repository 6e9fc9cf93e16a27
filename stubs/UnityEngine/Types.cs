// Stand-in for Unity's value types and static services (vectors, colour, time, input, logging,
// application, PlayerPrefs, Resources, WWW), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	/// <summary>A rotation kept as its Euler angles (nothing here composes rotations).</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0},{1} {2}x{3})", x, y, width, height); }
	}

	public class RectOffset { public int left, right, top, bottom; }

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(1);
		/// <summary>Reseeds the generator, so a run can be repeated.</summary>
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Time
	{
		/// <summary>
		/// Every frame is 1/30 s of game time here, so Time.time advances by exactly that much per
		/// Frame; in Unity the step follows real frame time.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed in this stub; Unity reports the actual window or display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Input
	{
		internal static bool mouseDown;
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
	}

	public static class Application
	{
		static string dataPath;
		/// <summary>A real folder; the start and the tests may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin-data");
				return dataPath;
			}
			set { Directory.CreateDirectory(value); dataPath = value; PlayerPrefs.Reload(); }
		}
		public static string loadedLevelName { get { return Engine.LoadedLevel; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void OpenURL(string url) { Engine.Print("[OpenURL] " + url); }
		public static void Quit() { Engine.Print("[Quit]"); Engine.QuitRequested = true; }
	}

	/// <summary>Kept in a plain key file beside (not among) the *.json saves of persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		internal static void Reload() { values = null; }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					string path = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int i = line.IndexOf('=');
							if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return values;
			}
		}
		public static int GetInt(string key) { string v; int n; return Values.TryGetValue(key, out v) && int.TryParse(v, out n) ? n : 0; }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Each setter rewrites the whole file at once here; Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
		}
	}

	/// <summary>Reads TextAssets from the game's shipped Resources folder (beside the binaries).</summary>
	public static class Resources
	{
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static TextAsset Asset(string file)
		{
			// Every file is read as text and wrapped in a TextAsset here, whatever its kind; Unity
			// returns the asset's own type, such as a texture.
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}
		public static Object Load(string path)
		{
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			return file == null ? null : Asset(file);
		}
		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => (Object)Asset(f)).ToArray();
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
	}

	/// <summary>A real HTTP request (GET, or POST of the form), made at once and waited for.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error { get; private set; }
		public string text { get; private set; }
		public string data { get { return text; } }
		public bool isDone { get; private set; }
		public WWW(string url) : this(url, null) { }
		/// <summary>
		/// The request blocks this constructor for up to the 10 s timeout, and isDone is already
		/// true when it returns; Unity's WWW runs in the background, so a coroutine must yield on
		/// it.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			text = "";
			try
			{
				HttpResponseMessage r = form == null ? client.GetAsync(url).Result
					: client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
			isDone = true;
		}
	}
}
