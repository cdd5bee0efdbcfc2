using System.Linq;
using UnityEngine;

/// <summary>
/// The window of a prepared MultipleLevelInfo: the player's stars and each entry with the stars it needs. Play prepares
/// the entry those stars reach (MultipleLevelInfo.GetEntry) and shows the level window.
/// </summary>
public class UIMultipleLevelWindow : MonoBehaviour
{
	public PlayerData playerData;
	public dfLabel starsLabel;
	public dfLabel entriesLabel;
	public Window levelWindow;
	public string starsFormat = "Stars: {0}";
	public string entryFormat = "{0} ({1} stars)";

	MultipleLevelInfo levelInfo;
	int stars;

	void Awake()
	{
		GlobalEvents.OnPrepareLevel.Register(this, OnPrepareLevel);
	}

	void OnPrepareLevel(LevelInfo levelInfo)
	{
		if (!(levelInfo is MultipleLevelInfo))
			return;
		this.levelInfo = (MultipleLevelInfo)levelInfo;
		stars = Enumerable.Range(1, LevelInfoManager.instance.GetLevelCount()).Sum(level => playerData.GetLevelStars(level));
		starsLabel.Text = string.Format(starsFormat, stars);
		entriesLabel.Text = string.Join(", ", this.levelInfo.entries.Select(each => string.Format(entryFormat, each.levelInfo.name, each.amountRequired)).ToArray());
	}

	public void Play()
	{
		GlobalEvents.OnPrepareLevel.Call(levelInfo.GetEntry(stars).levelInfo);
		levelWindow.Show();
	}
}
