using UnityEngine;

/// <summary>
/// One level button of the map, copied by MapViewBuilder from its prefab: the level number as the button's text,
/// enabled while the level is unlocked (lockIcon shown otherwise), one star control a star earned. A click prepares
/// the level (GlobalEvents.OnPrepareLevel) and shows the builder's level window; a UILoadLevel after this component
/// on the button would then load it at once.
/// </summary>
public class UIMapLevelButton : MonoBehaviour {
	public dfButton button;
	public dfControl lockIcon;
	public dfControl[] stars;

	LevelInfo levelInfo;
	int levelIndex;
	Window window;

	public void Setup(LevelInfo levelInfo, int levelIndex, Window window) {
		this.levelInfo = levelInfo;
		this.levelIndex = levelIndex;
		this.window = window;
		name = "Level" + levelIndex;
		button.Text = levelIndex.ToString();
	}

	public void Refresh(PlayerData playerData) {
		button.IsEnabled = playerData.IsLevelUnlocked(levelIndex);
		if (lockIcon != null)
			lockIcon.IsVisible = !button.IsEnabled;
		int earned = playerData.GetLevelStars(levelIndex);
		for (int i = 0; i < stars.Length; i++)
			stars[i].IsVisible = i < earned;
	}

	void OnClick() {
		GlobalEvents.OnPrepareLevel.Call(levelInfo);
		if (window != null)
			window.Show();
	}
}
