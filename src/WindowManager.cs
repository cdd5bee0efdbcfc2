using System;

/// <summary>
/// The windows by type and the stack of open windows.
/// </summary>
public static class WindowManager {
	public static Window GetWindow(WindowType windowType) {
		throw new NotImplementedException(); // TODO(impl)
	}

	/// <summary>
	/// The top open window; with includePopups false, the top one that is not a popup.
	/// </summary>
	public static Window GetActive(bool includePopups = true) {
		throw new NotImplementedException(); // TODO(impl)
	}

	/// <summary>
	/// Hides the top open window.
	/// </summary>
	public static void Back() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
