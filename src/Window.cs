using System;
using UnityEngine;

/// <summary>
/// A screen or popup. Show/Hide raise the static events and call the WindowEventListener hooks on
/// the window's object; userData is the window's controller.
/// </summary>
public class Window : MonoBehaviour {
	public static event Action<Window> WillAppear;
	public static event Action<Window> DidAppear;
	public static event Action<Window> WillDisappear;

	public WindowType windowType;
	public bool isPopup;
	public MonoBehaviour userData;

	public virtual void Show() {
		throw new NotImplementedException(); // TODO(impl)
	}

	/// <summary>
	/// Shows the window; onHide runs once when it is hidden.
	/// </summary>
	public void Show(Action onHide) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public virtual void Hide() {
		throw new NotImplementedException(); // TODO(impl)
	}

	/// <summary>
	/// Hides at once, without animations.
	/// </summary>
	public virtual void HideForced() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
