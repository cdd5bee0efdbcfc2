using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A screen or popup, opened and closed through WindowManager's stack. Showing and hiding raise the static events and
/// call the WindowEventListener hooks on the window's object; userData is the window's controller.
/// The base draws nothing: DFWindow shows a dfGUI control and animates it, while CompoundWindow and
/// WindowConditionSwitch show other windows instead of themselves.
/// </summary>
public class Window : MonoBehaviour {
	public static event Action<Window> WillAppear;
	public static event Action<Window> DidAppear;
	public static event Action<Window> WillDisappear;

	public WindowType windowType;
	public bool isPopup;
	public MonoBehaviour userData;

	/// <summary>
	/// Open and not covered by a window that replaced it. Set when showing starts, cleared when hiding starts.
	/// </summary>
	public bool isShown { get; private set; }

	Action onHide;
	PMonad transition;
	int transitions;

	/// <summary>
	/// Puts the window on top of the stack (see WindowManager) and plays its appearance when it was not shown.
	/// </summary>
	public virtual void Show() {
		WindowManager.Open(this);
		if (!isShown)
			Play(true, false, false);
	}

	/// <summary>
	/// Shows the window; onHide runs once when it is hidden. For a window that shows others instead of itself, it runs
	/// when the window left on top is hidden.
	/// </summary>
	public void Show(Action onHide) {
		int before = transitions;
		this.onHide += onHide;
		Show();
		if (transitions == before && !isShown) {
			this.onHide -= onHide;
			var top = WindowManager.GetActive();
			if (top != null && top != this)
				top.onHide += onHide;
			else
				onHide();
		}
	}

	public virtual void Hide() {
		Close(false);
	}

	/// <summary>
	/// Hides at once, without animations.
	/// </summary>
	public virtual void HideForced() {
		Close(true);
	}

	void Close(bool forced) {
		WindowManager.Remove(this);
		if (isShown)
			Play(false, forced, true);
		else
			RunOnHide();
		WindowManager.RevealTop();
	}

	/// <summary>
	/// Hidden by a non-popup window shown over it; it stays open and comes back when that one is hidden.
	/// </summary>
	internal void Conceal() {
		Play(false, false, false);
	}

	internal void Reveal() {
		Play(true, false, false);
	}

	/// <summary>
	/// Will* hooks, the animation, then Did* hooks (and onHide when closing). A hook that shows or hides this window
	/// again ends this transition; so does a later transition.
	/// </summary>
	void Play(bool show, bool forced, bool closing) {
		int id = ++transitions;
		if (transition != null)
			transition.Stop();
		transition = null;
		isShown = show;
		if (show)
			Call(WillAppear, each => each.OnWillAppear());
		else
			Call(WillDisappear, each => each.OnWillDisappear());
		if (id != transitions)
			return;
		if (show)
			SetVisible(true);
		var steps = transition = new PMonad();
		if (!forced)
			steps.Add(Animate(show));
		steps.Add(() => {
			if (transition == steps)
				transition = null;
			if (show) {
				Call(DidAppear, each => each.OnDidAppear());
				return;
			}
			SetVisible(false);
			Call(null, each => each.OnDidDisappear());
			if (closing)
				RunOnHide();
		});
		steps.Execute();
	}

	void RunOnHide() {
		var callback = onHide;
		onHide = null;
		if (callback != null)
			callback();
	}

	void Call(Action<Window> staticEvent, Action<WindowEventListener> hook) {
		if (staticEvent != null)
			staticEvent(this);
		foreach (var each in GetComponents<WindowEventListener>())
			hook(each);
	}

	protected virtual void SetVisible(bool visible) {}

	/// <summary>
	/// The frames of the show or hide animation (none here).
	/// </summary>
	protected virtual IEnumerable Animate(bool show) {
		return new object[0];
	}
}
