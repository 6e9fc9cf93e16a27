// Stand-in for the Unity player loop: the scene list, the lifecycle messages, coroutines, Invoke,
// level loads and the player's mouse. The start and the tests drive it: register scenes, load one,
// run frames, click or hover objects, press IMGUI controls and read back what the GUI drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeAt;
		internal bool done;
	}

	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal class Invocation { public MonoBehaviour target; public string method; public float at, rate; }
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Component> pendingAwake;
		static string pendingLevel;
		static GameObject clicked, hovered;
		internal static readonly Queue<KeyValuePair<EventType, Vector2>> guiEvents = new Queue<KeyValuePair<EventType, Vector2>>();

		/// <summary>Called once a frame after the scripts' Update (plug-ins hang their tweens here).</summary>
		public static event Action FrameHooks;
		/// <summary>Every line the game logged, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		public static bool Echo = true;
		public static string LoadedLevel { get; private set; }
		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static GameObject Hovered { get { return hovered; } }

		internal static void Print(string line)
		{
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		/// <summary>Registers the code that builds a scene, as a scene file would.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Makes an asset (prefab or prototype): not in the scene, no lifecycle.</summary>
		public static GameObject CreateAsset(string name) { return new GameObject(name, true); }

		/// <summary>Resets the engine and loads a level at once, as the player does at start-up.</summary>
		public static void Boot(string level)
		{
			foreach (GameObject g in scene.ToList()) DestroyNow(g);
			scene.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); guiEvents.Clear();
			GUI.draws.Clear();
			clicked = hovered = null;
			Time.time = 0; FrameCount = 0; QuitRequested = false;
			DoLoad(level);
		}

		internal static void RequestLoad(string level) { pendingLevel = level; }

		static void DoLoad(string level)
		{
			Action build;
			if (!scenes.TryGetValue(level, out build)) { Print("Level '" + level + "' couldn't be loaded"); return; }
			foreach (GameObject g in scene.Where(g => !g.keepOnLoad).ToList()) DestroyNow(g);
			scene.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed || c.owner.gameObject.destroyed);
			invokes.RemoveAll(i => i.target.destroyed || i.target.gameObject.destroyed);
			hovered = clicked = null;
			LoadedLevel = level;
			Print("[level] " + level);
			pendingAwake = new List<Component>();
			build();
			List<Component> wake = pendingAwake;
			pendingAwake = null;
			// Awake runs here for every component the scene build added, including those on
			// inactive objects; Unity calls Awake only once a component's GameObject is active.
			foreach (Component c in wake) Call(c, "Awake", null);
			foreach (GameObject g in scene.ToList()) foreach (Component c in g.GetComponents()) Call(c, "OnLevelWasLoaded", null);
		}

		internal static void Awaken(Component c)
		{
			if (pendingAwake != null) pendingAwake.Add(c);
			else Call(c, "Awake", null);
		}

		/// <summary>Calls a method by name (any visibility), with one argument where it takes one.</summary>
		internal static bool Call(object target, string name, object arg)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				try { m.Invoke(target, args); }
				catch (TargetInvocationException e) { Print(Describe(e.InnerException)); }
				return true;
			}
			return false;
		}

		static string Describe(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at ")) ?? "";
			return e.GetType().Name + ": " + e.Message + " " + at;
		}

		/// <summary>Runs frames for the given game time.</summary>
		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		/// <summary>One frame: input, Start, Update, invokes, coroutines, tweens, IMGUI, destroys, level load.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.time += Time.deltaTime;
			if (clicked != null && clicked.activeInHierarchy)
			{
				Input.mouseDown = true;
				bool collider = clicked.GetComponents().OfType<Collider>().Any(c => c.enabled);
				foreach (Component c in clicked.GetComponents())
				{
					c.OnPlayerClick();
					if (collider && c is MonoBehaviour && ((MonoBehaviour)c).enabled) Call(c, "OnMouseDown", null);
				}
			}
			clicked = null;
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour b in live) if (!b.started && b.enabled && !b.destroyed) { b.started = true; Call(b, "Start", null); }
			foreach (MonoBehaviour b in live) if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update", null);
			foreach (Invocation i in invokes.ToList())
			{
				if (i.at > Time.time + 1e-4f || !invokes.Contains(i)) continue;
				if (i.rate < 0) invokes.Remove(i); else i.at += i.rate;
				Call(i.target, i.method, null);
			}
			foreach (Coroutine c in coroutines.ToList()) if (!c.done && Ready(c)) Step(c);
			coroutines.RemoveAll(c => c.done);
			if (FrameHooks != null) FrameHooks();
			RunGui();
			Input.mouseDown = false;
			EndOfFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents().OfType<MonoBehaviour>()).ToList();
		}

		static void RunGui()
		{
			while (guiEvents.Count > 0)
			{
				KeyValuePair<EventType, Vector2> e = guiEvents.Dequeue();
				GuiPass(new Event { type = e.Key, mousePosition = e.Value });
			}
			GUI.draws.Clear();
			// OnGUI gets no Layout event in this stub, only the queued mouse events and one
			// Repaint; Unity also sends Layout ahead of each other event.
			GuiPass(new Event { type = EventType.Repaint, mousePosition = new Vector2(-1, -1) });
		}

		static void GuiPass(Event e)
		{
			Event.current = e;
			GUI.BeginPass();
			foreach (MonoBehaviour b in Behaviours()) if (b.enabled && b.started && !b.destroyed) Call(b, "OnGUI", null);
			Event.current = null;
		}

		static void EndOfFrame()
		{
			while (toDestroy.Count > 0)
			{
				List<Object> list = toDestroy.ToList();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			scene.RemoveAll(g => g.destroyed);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				DoLoad(level);
			}
		}

		internal static void MarkDestroy(Object o) { if (!o.destroyed && !toDestroy.Contains(o)) toDestroy.Add(o); }

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				// OnDestroy goes to every MonoBehaviour of the object here, whether or not the
				// object was ever active; Unity sends it only to objects that have been active.
				foreach (Component c in g.GetComponents()) if (c is MonoBehaviour) Call(c, "OnDestroy", null);
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				if (hovered == g) hovered = null;
				return;
			}
			Component comp = o as Component;
			// Destroying a Transform is silently ignored here; Unity refuses it and logs an error.
			if (comp is Transform) return;
			if (comp != null)
			{
				if (comp is MonoBehaviour) Call(comp, "OnDestroy", null);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			// A coroutine ends here only when its owner or that owner's object is destroyed; in
			// Unity, deactivating the GameObject also stops its coroutines.
			if (c.owner.destroyed || c.owner.gameObject.destroyed) { c.done = true; return false; }
			object w = c.waitingOn;
			if (w is WaitForSeconds) return Time.time + 1e-4f >= c.resumeAt;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Print(Describe(e)); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitingOn = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				if (y is Coroutine && ((Coroutine)y).done) continue;
				if (y is WWW && ((WWW)y).isDone) continue;
				return;
			}
			c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { target = target, method = method, at = Time.time + delay, rate = rate });
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(src.name + "(Clone)", false);
			copy.tag = src.tag;
			copy.activeSelf = src.activeSelf;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			map[src] = copy;
			map[src.transform] = copy.transform;
			List<Component> made = new List<Component>();
			foreach (Component c in src.GetComponents())
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
				made.Add(n);
			}
			CopyFields(src.transform, copy.transform, map);
			foreach (Component c in src.GetComponents()) if (!(c is Transform)) CopyFields(c, (Component)map[c], map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Component n in made) Awaken(n);
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Besides public and [SerializeField] fields, this stub copies every
					// non-public field declared in the assembly that holds Engine, and it skips
					// readonly fields; Unity's Instantiate copies only serialized fields.
					if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && f.DeclaringType.Assembly != typeof(Engine).Assembly)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			Array a = v as Array;
			if (a != null)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) n.Add(Remap(o, map));
				return n;
			}
			// Any other value, such as an instance of a plain class, ends up shared by the
			// original and the copy here, whereas Unity gives the copy its own instance of a
			// serializable class field.
			return v;
		}

		// ---- the player's input ----

		/// <summary>Clicks an object on the next frame (OnMouseDown where it has an enabled Collider).</summary>
		public static void Click(GameObject target) { clicked = target; Hover(target); }

		/// <summary>Puts the mouse over an object (null: over nothing).</summary>
		public static void Hover(GameObject target)
		{
			if (hovered == target) return;
			GameObject old = hovered;
			hovered = target;
			if (old != null && !old.destroyed) foreach (Component c in old.GetComponents()) c.OnPlayerExit();
		}

		/// <summary>Queues a mouse down or up at the centre of the control last drawn with this text.</summary>
		public static bool GuiMouse(EventType type, string text)
		{
			GUI.Drawn d = FindControl(text);
			if (d == null) return false;
			guiEvents.Enqueue(new KeyValuePair<EventType, Vector2>(type, d.rect.center));
			return true;
		}

		/// <summary>Presses (down, then up) the control drawn with this text; runs one frame.</summary>
		public static bool Press(string text)
		{
			if (!GuiMouse(EventType.MouseDown, text)) return false;
			GuiMouse(EventType.MouseUp, text);
			Frame();
			return true;
		}

		static GUI.Drawn FindControl(string text)
		{
			string t = text.Trim();
			return GUI.draws.LastOrDefault(d => d.kind != "label" && d.text.Trim() == t)
				?? GUI.draws.LastOrDefault(d => d.text.Trim() == t)
				?? GUI.draws.LastOrDefault(d => d.text.Contains(t));
		}

		/// <summary>What the last Repaint pass drew: kind, text and rect of each control.</summary>
		public static IList<GUI.Drawn> LastGui { get { return GUI.draws.AsReadOnly(); } }

		/// <summary>The scene's active objects, for printing.</summary>
		public static IEnumerable<GameObject> SceneObjects { get { return scene.Where(g => g.activeInHierarchy).ToList(); } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
