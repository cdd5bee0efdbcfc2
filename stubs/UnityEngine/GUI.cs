// Stand-in for UnityEngine IMGUI (GUI, GUILayout, GUISkin, GUIStyle, GUILayoutOption) as mp/Test uses it, and
// GUIHost, through which the host drives such a screen: nothing is drawn, each OnGUI pass is recorded as text
// lines, and clicks, typing and choices set by the host are answered on the next pass.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public sealed class GUILayoutOption { internal GUILayoutOption() { } }
	public sealed class GUIStyle { public float fixedHeight { get; set; } }
	public sealed class GUISkin { public GUIStyle button { get; } = new GUIStyle(); }
	public class GUI { public static GUISkin skin { get; } = new GUISkin(); }

	public class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] options) => GUIHost.Begin(true);
		public static void EndHorizontal() => GUIHost.End();
		public static void BeginVertical(params GUILayoutOption[] options) => GUIHost.Begin(false);
		public static void EndVertical() => GUIHost.End();
		public static void Label(string text, params GUILayoutOption[] options) => GUIHost.Put(text, text);
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUIHost.Put("[" + text + "]", text);
			return GUIHost.clicks.Remove(text);
		}
		public static string TextField(string text, params GUILayoutOption[] options)
		{
			GUIHost.Input(out var typed);
			text = typed ?? text;
			GUIHost.Put("<" + text + ">", null);
			return text;
		}
		public static string TextArea(string text, params GUILayoutOption[] options)
		{
			GUIHost.Input(out var typed);
			text = typed ?? text;
			GUIHost.Put(text, null);
			return text;
		}
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			if (GUIHost.Input(out var typed)) value = typed == "1" || typed?.ToLowerInvariant() is "true" or "on" or "yes";
			GUIHost.Put(value ? "[x]" : "[ ]", null);
			return value;
		}
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			texts ??= new string[0];
			foreach (var choice in GUIHost.choices) {
				int i = System.Array.IndexOf(texts, choice);
				if (i >= 0) { selected = i; GUIHost.choices.Remove(choice); break; }
			}
			GUIHost.Put("grid: " + string.Join(" ", texts.Select((t, i) => i == selected ? "*" + t + "*" : t)), null);
			return selected;
		}
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption();
		public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();
	}

	/// <summary>
	/// The host's side of IMGUI. A pass begins with the first GUILayout call and ends when its outermost layout
	/// group closes; then lastFrame holds its lines (a horizontal group is one line: labels as text, buttons as
	/// [text], text fields as &lt;text&gt;, toggles as [x]/[ ], a selection grid with the chosen entry in *stars*),
	/// and whatever the host set that no control took is dropped.
	/// </summary>
	public static class GUIHost
	{
		/// <summary>The lines of the last finished OnGUI pass.</summary>
		public static IList<string> lastFrame { get; private set; } = new List<string>();
		internal static readonly HashSet<string> clicks = new HashSet<string>();
		internal static readonly List<string> choices = new List<string>();
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static List<string> lines;
		static StringBuilder row;
		static readonly Stack<bool> groups = new Stack<bool>();
		static string caption;

		/// <summary>The next pass's Button(text) returns true (once). False when the last pass had no such button.</summary>
		public static bool Click(string buttonText)
		{
			clicks.Add(buttonText);
			return lastFrame.Any(l => l.Contains("[" + buttonText + "]"));
		}
		/// <summary>
		/// The next pass's text field, text area or toggle named field returns text (a toggle: "true"/"on"/"1" or
		/// not). A control is named by its caption: the last label or button drawn before it in the pass.
		/// </summary>
		public static void Type(string field, string text) => typed[field] = text;
		/// <summary>The next pass's selection grid that has this entry selects it.</summary>
		public static void Choose(string entry) => choices.Add(entry);

		static void Open()
		{
			if (lines != null) return;
			lines = new List<string>(); row = null; caption = null;
		}
		internal static void Begin(bool horizontal)
		{
			Open();
			if (horizontal && row == null) row = new StringBuilder();
			groups.Push(horizontal);
		}
		internal static void End()
		{
			if (groups.Count == 0) return;
			groups.Pop();
			if (row != null && !groups.Contains(true)) { lines.Add(row.ToString()); row = null; }
			if (groups.Count > 0) return;
			lastFrame = lines.AsReadOnly();
			lines = null;
			clicks.Clear(); choices.Clear(); typed.Clear();
		}
		internal static void Put(string shown, string newCaption)
		{
			Open();
			if (row != null) row.Append(row.Length > 0 ? " " : "").Append(shown);
			else lines.Add(shown);
			if (newCaption != null) caption = newCaption;
		}
		internal static bool Input(out string text)
		{
			Open();
			text = null;
			return caption != null && typed.Remove(caption, out text);
		}
	}
}
