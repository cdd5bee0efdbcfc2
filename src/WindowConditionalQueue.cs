using System;
using UnityEngine;

/// <summary>
/// Shows the first queued window whose IWindowDisplayCondition allows it.
/// </summary>
public class WindowConditionalQueue : MonoBehaviour {
	public Window[] windows;

	public bool isShowing { get; private set; }

	public bool HasChanged() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void Show() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
