using UnityEngine;

/// <summary>
/// Shows the current level's tutorial pages (LevelInfo.tutorialInfos) in its UITutorialWindow, one after another:
/// each page opens window, and the next one follows when it is hidden (its OK button goes Back).
/// </summary>
public class UITutorialWindowController : MonoBehaviour {
	public Window window;
	public UITutorialWindow tutorialWindow;

	TutorialInfo[] pages;

	/// <summary>
	/// Starts the pages; does nothing while they are already showing or when the level has none.
	/// </summary>
	public void Show() {
		var levelInfo = LevelLoader.currentLevelInfo;
		if (pages != null || levelInfo == null || levelInfo.tutorialInfos.IsNullOrEmpty())
			return;
		pages = levelInfo.tutorialInfos;
		ShowPage(0);
	}

	void ShowPage(int index) {
		if (index >= pages.Length) {
			pages = null;
			return;
		}
		tutorialWindow.Setup(pages[index]);
		// The next page waits a frame: UITutorialWindow disables itself right after its Back.
		window.Show(() => new PMonad().Add(new object[1]).Add(() => ShowPage(index + 1)).Execute());
	}
}
