using UnityEngine;

/// <summary>
/// Shows the Win window when a won level's score is reported, with that score and the coins just paid for it
/// (LevelUnlockController.lastReward). It listens from Start, after every Awake, so it hears the report after
/// LevelUnlockController has paid.
/// </summary>
public class UIShowOnGameWon : AObject
{
	public Window window;
	public dfLabel scoreLabel;
	public dfLabel rewardLabel;
	public string scoreFormat = "Score {0}";
	public string rewardFormat = "+{0} coins";

	void Start()
	{
		GlobalEvents.OnScoreReport.Register(this, OnScoreReport);
	}

	void OnScoreReport(int score)
	{
		scoreLabel.Text = string.Format(scoreFormat, score);
		rewardLabel.Text = string.Format(rewardFormat, LevelUnlockController.lastReward);
		window.Show();
	}
}
