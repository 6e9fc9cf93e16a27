// Stand-in for Unity's immediate-mode GUI: nothing is rendered; each control drawn in a Repaint
// pass is kept with its text and rect, and mouse events sent by the engine hit them by position.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8 }
	public enum FocusType { Native, Keyboard, Passive }

	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public static Event current { get; set; }
		public EventType GetTypeForControl(int controlID) { return type; }
	}

	public static class GUIUtility
	{
		internal static int nextId;
		public static int hotControl { get; set; }
		public static int GetControlID(int hint, FocusType focus) { return ++nextId; }
	}

	public class GUISkin : Object { }
	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), onHover = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		/// <summary>
		/// Any string gives a blank style here; Unity looks the name up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
	}
	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public class Drawn
		{
			public string kind, text;
			public Rect rect;
			public override string ToString() { return kind + " \"" + text + "\" " + rect; }
		}
		internal static readonly List<Drawn> draws = new List<Drawn>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		public static GUISkin skin { get; set; }

		internal static void BeginPass() { groups.Clear(); offset = new Vector2(0, 0); GUIUtility.nextId = 0; GUILayout.Reset(); }

		static Rect Place(string kind, Rect r, string text)
		{
			Rect a = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			if (Event.current != null && Event.current.type == EventType.Repaint) draws.Add(new Drawn { kind = kind, text = text ?? "", rect = a });
			return a;
		}
		static bool Hit(Rect a, EventType type)
		{
			return Event.current != null && Event.current.type == type && a.Contains(Event.current.mousePosition);
		}

		public static void Label(Rect position, string text) { Place("label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Place("label", position, text); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Place("label", position, content.text); }
		public static void Box(Rect position, string text, GUIStyle style) { Place("box", position, text); }
		/// <summary>
		/// A MouseUp inside the rect is enough here; Unity also requires the press to have started
		/// on the same button.
		/// </summary>
		public static bool Button(Rect position, string text) { return Hit(Place("button", position, text), EventType.MouseUp); }
		/// <summary>
		/// The text is always returned unchanged, and the overload below ignores maxLength; in
		/// Unity, typing into a focused field changes the returned string.
		/// </summary>
		public static string TextField(Rect position, string text) { Place("textfield", position, text); return text; }
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text); }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = position.height / rows;
			int picked = selected;
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = Place("cell", new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h), texts[i]);
				if (Hit(cell, EventType.MouseUp)) picked = i;
			}
			return picked;
		}
		public static void BeginGroup(Rect position) { groups.Push(offset); offset = new Vector2(offset.x + position.x, offset.y + position.y); }
		public static void EndGroup() { offset = groups.Pop(); }
	}

	/// <summary>Stacks its controls in rows of 20 px; a horizontal group puts them side by side.</summary>
	public static class GUILayout
	{
		static float x, y;
		static bool horizontal;
		internal static void Reset() { x = y = 0; horizontal = false; }
		static Rect Next(string text)
		{
			float w = 8 * (text ?? "").Length + 10;
			Rect r = new Rect(x, y, w, 20);
			if (horizontal) x += w; else y += 20;
			return r;
		}
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(Next(text), text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(Next(text), text); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { horizontal = true; x = 0; }
		public static void EndHorizontal() { horizontal = false; x = 0; y += 20; }
	}
}
