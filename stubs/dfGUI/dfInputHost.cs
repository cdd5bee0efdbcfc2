// Stand-in for dfGUI (Daikon Forge): its input manager, as the host entry the example and the tests drive.
// Input reaches only effectively visible, enabled controls; anything else is refused with one Debug.Log line.
// Events go to the control named, they do not bubble to its parents.
using UnityEngine;

public static class dfInputHost {
	/// <summary>MouseDown, MouseUp, Click at the control's centre (+ OnMouseDown/OnMouseUp/OnClick signals).</summary>
	public static void Click(dfControl control) {
		if (!Accepts(control, "click")) return;
		var at = Centre(control);
		foreach (var name in new[] { "MouseDown", "MouseUp", "Click" })
			control.RaiseMouse(name, new dfMouseEventArgs { Position = at });
	}

	public static void Press(dfControl control, Vector2 screenPosition) { Mouse(control, "MouseDown", screenPosition); }
	public static void Move(dfControl control, Vector2 screenPosition) { Mouse(control, "MouseMove", screenPosition); }
	public static void Release(dfControl control, Vector2 screenPosition) { Mouse(control, "MouseUp", screenPosition); }

	/// <summary>
	/// dfGUI's order: DragStart on the source (a handler sets State = Dragging and Data, else no drag happens), DragDrop on
	/// the target with the same Data (handlers set Dropped or Denied; untouched it ends Cancelled), DragEnd on the source
	/// with the final State.
	/// </summary>
	public static void DragDrop(dfControl source, dfControl target) {
		if (!Accepts(source, "drag")) return;
		var args = new dfDragEventArgs();
		source.Signal("OnDragStart", args);
		if (args.State != dfDragDropState.Dragging) {
			Debug.Log("dfGUI: '" + source.name + "' does not start a drag");
			return;
		}
		if (Accepts(target, "drop")) target.Signal("OnDragDrop", args);
		if (args.State == dfDragDropState.Dragging) args.State = dfDragDropState.Cancelled;
		source.Signal("OnDragEnd", args);
	}

	/// <summary>Sets the textbox's Text (TextChanged is raised when it differs).</summary>
	public static void Type(dfTextbox textbox, string text) {
		if (Accepts(textbox, "typing")) textbox.Text = text;
	}

	private static void Mouse(dfControl control, string name, Vector2 at) {
		if (Accepts(control, name)) control.RaiseMouse(name, new dfMouseEventArgs { Position = at });
	}

	private static bool Accepts(dfControl control, string what) {
		string why = control == null ? "no such control" : !control.GetIsVisibleInHierarchy() ? "it is not visible"
			: !control.GetIsEnabledInHierarchy() ? "it is disabled" : null;
		if (why != null) Debug.Log("dfGUI: " + what + " on '" + (control == null ? "null" : control.name) + "' ignored: " + why);
		return why == null;
	}

	/// <summary>The control's centre as a screen point (origin bottom-left).</summary>
	private static Vector2 Centre(dfControl control) {
		var p = control.Position;
		return new Vector2(p.x + control.Width * 0.5f, Screen.height - (p.y + control.Height * 0.5f));
	}
}
