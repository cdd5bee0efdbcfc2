/*
 * Turns a loaded level's reported score into a rating of 0 to 3 stars, saves it to the player data
 * and broadcasts it, while filling a progress bar toward the three-star score each frame. Awake
 * subscribes to global events and disables the component. LevelWasLoaded turns it back on only
 * when the level info is a DefaultLevelInfo, so Update never runs without thresholds, and a
 * level-load request switches it off again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DefaultStarsController : AObject
{
    public UIScoreProgressBar scoreProgressBar;
    public ScoreCounter scoreCounter;

    public PlayerData playerData;

    private DefaultLevelInfo levelInfo;

    private void Awake()
    {
        GlobalEvents.OnScoreReport.Register(this, OnScoreReport);
        GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
        GlobalEvents.OnRequestLevelLoad.Register(this, () => enabled = false);
        enabled = false;
    }

    private void Update()
    {
        // The float cast avoids integer division: a score of 450 with threeStars 600 gives 0.75
        // instead of 0.
        scoreProgressBar.SetProgress((float)scoreCounter.score / levelInfo.threeStars);
    }

    private void LevelWasLoaded(LevelInfo levelInfo)
    {
        this.levelInfo = levelInfo as DefaultLevelInfo;
        if (this.levelInfo != null)
        {
            scoreProgressBar.SetMarkerValues(new List<int> { this.levelInfo.oneStar, this.levelInfo.twoStars, this.levelInfo.threeStars });
            enabled = true;
        }
    }

    private void OnScoreReport(int score)
    {
        // The `as` cast in LevelWasLoaded leaves this null for any other kind of level info, so
        // scores for such levels are ignored.
        if (levelInfo == null)
        {
            return;
        }
        int stars = 0;

        // Each threshold must be strictly exceeded: with 100/200/300, a score of 200 earns 1 star
        // and 301 earns 3.
        stars += score > levelInfo.oneStar ? 1 : 0;
        stars += score > levelInfo.twoStars ? 1 : 0;
        stars += score > levelInfo.threeStars ? 1 : 0;

        playerData.SetLevelStars(LevelInfoManager.instance.GetLevelIndex(levelInfo), stars);

        GlobalEvents.OnStarsReport.Call(stars);
    }
}
