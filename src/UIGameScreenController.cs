/*
 * Mirrors ScoreChanged in the score label and resets it to 0 when the screen appears. On level
 * load it shows the localized title plus the level index, e.g. Level 3.
 */
using UnityEngine;

public class UIGameScreenController : WindowEventListener {

	public LevelLoader levelLoader;
	public dfLabel scoreLabel;
	public dfLabel levelLabel;
	public string levelLabelTitle;
	public UIBoosterList boosterList;

	private void Start() {
		ScoreCounter.ScoreChanged += OnScoreChanged;
		GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
	}

	/// <summary>
	/// Unsubscribes from the static event so a destroyed screen is not called.
	/// </summary>
	private void OnDestroy() {
		ScoreCounter.ScoreChanged -= OnScoreChanged;
	}

	private void OnScoreChanged(int score) {
		scoreLabel.Text = score.ToString();
	}

	public override void OnWillAppear() {
		scoreLabel.Text = "0";
	}

	private void LevelWasLoaded(LevelInfo levelInfo) {
		levelLabel.Text = dfLanguageManager.instance.GetValue(levelLabelTitle) + " " + levelLoader.currentLevelIndex;

	}

}
