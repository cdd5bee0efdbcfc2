using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Windows waiting to be shown, each while the IWindowDisplayCondition on its object allows it (a window without one
/// is always allowed). A window becomes pending when its condition turns true and stops being pending once shown.
/// </summary>
public class WindowConditionalQueue : MonoBehaviour {
	public Window[] windows;

	readonly HashSet<Window> allowed = new HashSet<Window>();
	readonly HashSet<Window> pending = new HashSet<Window>();

	/// <summary>
	/// A window of the queue is open.
	/// </summary>
	public bool isShowing { get; private set; }

	/// <summary>
	/// Some window has become allowed since it was last shown.
	/// </summary>
	public bool HasChanged() {
		Refresh();
		return pending.Count > 0;
	}

	/// <summary>
	/// Shows the first pending window in queue order (else the first allowed one).
	/// </summary>
	public void Show() {
		Refresh();
		var next = windows.FirstOrDefault(pending.Contains) ?? windows.FirstOrDefault(allowed.Contains);
		if (next == null)
			return;
		pending.Remove(next);
		isShowing = true;
		next.Show(() => isShowing = false);
	}

	void Refresh() {
		foreach (var each in windows) {
			var condition = each.GetComponent<IWindowDisplayCondition>();
			if (condition == null || condition.CanBeShown()) {
				if (allowed.Add(each))
					pending.Add(each);
			} else {
				allowed.Remove(each);
				pending.Remove(each);
			}
		}
	}
}
