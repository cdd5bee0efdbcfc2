using System;

/// <summary>
/// A window drawn by a dfGUI control; plays its DFWindowAnimation components through PMonad.
/// </summary>
public class DFWindow : Window {
	public dfControl windowControl;

	public override void Show() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public override void Hide() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public override void HideForced() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
