using System;
using UnityEngine;

/// <summary>
/// Pages through the current level's tutorials in its UITutorialWindow.
/// </summary>
public class UITutorialWindowController : MonoBehaviour {
	public Window window;
	public UITutorialWindow tutorialWindow;

	public void Show() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
