using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The windows by type and the stack of open windows. Showing a window puts it on top: a popup opens over the others,
/// a non-popup closes the popups and conceals the non-popups below it (they stay in the stack); showing a window that
/// is already open closes the windows above it. Hiding removes a window, and the top one comes back if it was
/// concealed. Windows are found in the scene on demand (FindObjectsOfType), so they need not register.
/// </summary>
public static class WindowManager {
	static readonly Dictionary<WindowType, Window> windows = new Dictionary<WindowType, Window>();
	static readonly List<Window> stack = new List<Window>();

	/// <summary>
	/// The window of that type in the scene (the first found when several share it), or null.
	/// </summary>
	public static Window GetWindow(WindowType windowType) {
		Window window;
		if (!windows.TryGetValue(windowType, out window) || window == null)
			windows[windowType] = window = UnityEngine.Object.FindObjectsOfType<Window>().FirstOrDefault(each => each.windowType == windowType);
		return window;
	}

	/// <summary>
	/// The top open window; with includePopups false, the top one that is not a popup. Null when none is open.
	/// </summary>
	public static Window GetActive(bool includePopups = true) {
		stack.RemoveAll(each => each == null);
		return stack.LastOrDefault(each => includePopups || !each.isPopup);
	}

	/// <summary>
	/// Hides the top open window, so the one below shows again. The last non-popup window stays.
	/// </summary>
	public static void Back() {
		var top = GetActive();
		if (top != null && (top.isPopup || stack.Count > 1))
			top.Hide();
	}

	internal static void Open(Window window) {
		GetActive();
		int index = stack.IndexOf(window);
		var above = index >= 0 ? stack.Skip(index + 1) : stack.Where(each => !window.isPopup && each.isPopup);
		foreach (var each in above.Reverse().ToArray())
			each.Hide();
		// Read again: a hidden window's callback may have closed this one.
		if (stack.Contains(window))
			return;
		if (!window.isPopup)
			foreach (var each in stack.Where(each => each.isShown).ToArray())
				each.Conceal();
		stack.Add(window);
	}

	internal static void Remove(Window window) {
		stack.Remove(window);
	}

	internal static void RevealTop() {
		var top = GetActive();
		if (top != null && !top.isShown)
			top.Reveal();
	}
}
