// Stand-in for the Unity engine (not the engine itself): immediate-mode GUI. Nothing is drawn: each control of the
// Repaint pass is recorded as a line for the host, and a click or text the host queued is answered by the matching control.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, KeyDown, Repaint, Used }

	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public Vector2 mousePosition;
		public static Event current { get; internal set; } = new Event();
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(Texture image) { this.image = image; }
		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public float fixedWidth, fixedHeight;
		/// <summary>
		/// A string makes a new style that carries only the name in this stub. Unity instead looks
		/// the name up in the current skin and logs an error when the skin has no such style.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = "button", toggle = "toggle", label = "label", box = "box", textField = "textfield", window = "window";
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUIUtility
	{
		/// <summary>
		/// The pivot is ignored and the angle is only added to the recorded rotation. Unity instead
		/// multiplies GUI.matrix by a rotation about the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { GUI.matrix.rotation += angle; }
	}

	public static class GUI
	{
		static GUISkin current;
		public static GUISkin skin { get { return current ?? (current = new GUISkin()); } set { current = value; } }
		public static bool enabled = true;
		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix;
		public static string tooltip = "";
		public delegate void WindowFunction(int id);

		internal static bool recording;
		internal static readonly List<string> lines = new List<string>();
		internal static int indent;
		static readonly Dictionary<string, int> seen = new Dictionary<string, int>();
		static readonly HashSet<int> windows = new HashSet<int>();

		internal static void BeginPass(Event e)
		{
			Event.current = e;
			recording = e.type == EventType.Repaint;
			if (recording) lines.Clear();
			seen.Clear();
			windows.Clear();
		}

		internal static void ResetState()
		{
			current = null; enabled = true; color = Color.white; matrix = Matrix4x4.identity; tooltip = ""; indent = 0;
		}

		static void Record(string line)
		{
			if (recording) lines.Add(new string(' ', indent * 2) + line);
		}

		// The nth control (from 0) of this pass whose text, tooltip or style name is the key.
		static bool Match(string counter, string key, int nth, params string[] names)
		{
			if (key == null || !names.Contains(key)) return false;
			int n;
			seen.TryGetValue(counter, out n);
			seen[counter] = n + 1;
			return n == nth;
		}

		internal static bool Control(string kind, GUIContent content, GUIStyle style, string state = null)
		{
			content = content ?? GUIContent.none;
			string styleName = style == null ? "" : style.name;
			Record(kind + " \"" + content.text + "\"" + (content.image != null ? " <" + content.image.name + ">" : "")
				+ (content.tooltip != "" ? " [" + content.tooltip + "]" : "") + " (" + styleName + ")"
				+ (state == null ? "" : " " + state) + (enabled ? "" : " disabled"));
			if (Match("point", EngineHost.pointKey, EngineHost.pointNth, content.text, content.tooltip, styleName))
				tooltip = content.tooltip;
			var e = Event.current;
			if (e.type != EventType.MouseDown && e.type != EventType.MouseUp || !Match("click", EngineHost.clickKey, EngineHost.clickNth, content.text, content.tooltip, styleName) || !enabled)
				return false;
			// The control takes the mouse down for itself, as in the engine; the click is answered on mouse up.
			if (e.type == EventType.MouseDown) e.type = EventType.Used;
			return e.type == EventType.MouseUp;
		}

		internal static string Field(string value, GUIStyle style, bool password)
		{
			bool typed = Event.current.type == EventType.KeyDown && EngineHost.typeText != null && Match("type", "textfield", EngineHost.typeNth, "textfield") && enabled;
			if (typed) value = EngineHost.typeText;
			Record("textfield \"" + (password ? new string('*', value.Length) : value) + "\" (" + (style == null ? "" : style.name) + ")" + (enabled ? "" : " disabled"));
			return value;
		}

		internal static void Open(string kind, GUIStyle style)
		{
			Record(kind + " (" + (style == null ? "" : style.name) + ")");
			indent++;
		}
		internal static void Close() { if (indent > 0) indent--; }

		/// <summary>
		/// Every Rect argument in this stub is ignored, and the host picks a control by its text,
		/// tooltip or style name. Unity lays out and hit-tests controls by their rectangles.
		/// </summary>
		public static void Label(Rect position, string text) { Control("label", new GUIContent(text), skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Control("label", new GUIContent(text), style); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Control("label", content, style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Control("label", new GUIContent(image), style); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Control("button", new GUIContent(text), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Control("button", content, style); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			return Control("toggle", content, style, value ? "on" : "off") ? !value : value;
		}
		public static void DrawTexture(Rect position, Texture image)
		{
			Record("texture <" + (image == null ? "" : image.name) + ">" + (matrix.rotation != 0 ? " rotated " + matrix.rotation.ToString("0.#") : ""));
		}
		// The engine keeps one window an id: a second window with an id already drawn in this pass is lost.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			if (!windows.Add(id)) return clientRect;
			Open("window " + id, style);
			func(id);
			Close();
			return clientRect;
		}
		/// <summary>
		/// The body is empty in this stub. Unity moves the window to the front of the window order.
		/// </summary>
		public static void BringWindowToFront(int windowID) { }
		public static void BeginGroup(Rect position, GUIStyle style) { Open("group", style); }
		public static void EndGroup() { Close(); }
	}

	public static class GUILayout
	{
		public static void Label(string text) { GUI.Control("label", new GUIContent(text), GUI.skin.label); }
		public static void Label(string text, GUIStyle style) { GUI.Control("label", new GUIContent(text), style); }
		public static void Label(GUIContent content, GUIStyle style) { GUI.Control("label", content, style); }
		public static void Label(Texture image) { GUI.Control("label", new GUIContent(image), GUI.skin.label); }
		public static void Label(Texture image, GUIStyle style) { GUI.Control("label", new GUIContent(image), style); }
		public static void Box(string text, GUIStyle style) { GUI.Control("box", new GUIContent(text), style); }
		public static bool Button(string text) { return GUI.Control("button", new GUIContent(text), GUI.skin.button); }
		public static bool Button(string text, GUIStyle style) { return GUI.Control("button", new GUIContent(text), style); }
		public static bool Button(GUIContent content, GUIStyle style) { return GUI.Control("button", content, style); }
		public static bool Toggle(bool value, string text, GUIStyle style) { return Toggle(value, new GUIContent(text), style); }
		public static bool Toggle(bool value, GUIContent content, GUIStyle style)
		{
			return GUI.Control("toggle", content, style, value ? "on" : "off") ? !value : value;
		}
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style)
		{
			for (int i = 0; i < texts.Length; i++)
				if (GUI.Control("grid", new GUIContent(texts[i]), style, i == selected ? "on" : "off")) selected = i;
			return selected;
		}
		public static string TextField(string text) { return GUI.Field(text, GUI.skin.textField, false); }
		/// <summary>
		/// maskChar is ignored, and the recorded line always masks with '*'. Unity masks with the
		/// character it is given.
		/// </summary>
		public static string PasswordField(string password, char maskChar) { return GUI.Field(password, GUI.skin.textField, true); }

		public static void BeginArea(Rect screenRect) { GUI.Open("area", null); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { GUI.Open("area", style); }
		public static void EndArea() { GUI.Close(); }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void BeginVertical(GUIStyle style) { }
		public static void EndVertical() { }
		/// <summary>
		/// Layout groups do nothing in this stub, and the scroll position always comes back
		/// unchanged. Unity arranges the controls and returns the position after scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
	}
}
