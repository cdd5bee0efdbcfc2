/*
 * Scores recipe levels by counting spawned plates, complete plates and failed plates. OnStart
 * registers the handlers and resets the counters, and the level's finishing condition decides
 * which end-of-sequence event it listens to. A finished timer wins. Empty sequences win only when
 * the one-star threshold is met. Reaching plateLimit fails loses. Win and Lose share the
 * gameFinished guard and fire the final events after 1.5 seconds, and Win converts the
 * complete-plate count into stars.
 */
using System.Monads;

public class GARecipeGameplayController : GameAction
{
    float winDelay = 1.5f;
    float loseDelay = 1.5f;

    RecipeLevelInfo levelInfo;
    int failCount;
    int completePlateCount;
    int plateCount;
    bool gameFinished;

    /// <summary>
    /// The level must load before OnStart runs, since OnStart reads levelInfo.
    /// </summary>
    void Awake()
    {
        GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
    }

    void StopSpawn()
    {
        GlobalEvents.OnSetBallSpawnActive.Call(false);
    }

    void LevelWasLoaded(LevelInfo levelInfo)
    {
        this.levelInfo = levelInfo as RecipeLevelInfo;
    }

    protected override void OnStart()
    {
        // LimitedFails listens for incomplete plates reaching the end; every other mode listens
        // for complete ones.
        if (levelInfo.finishingCondition == RecipeLevelInfo.FinishingCondition.LimitedFails)
        {
            GlobalEvents.OnIncompletePlateReachEnd.Register(this, OnIncompletePlateReachEnd);
        }
        else
        {
            GlobalEvents.OnCompletePlateReachEnd.Register(this, OnCompletePlateReachEnd);
        }

        GlobalEvents.OnSequenceElementSpawn.Register(this, OnElementSpawn);
        GlobalEvents.OnSequenceElementDestroy.Register(this, OnSequenceElementDestroy);
        GlobalEvents.OnAllSequencesEmpty.Register(this, OnAllSequencesEmpty);
        GlobalEvents.OnTimerFinish.Register(this, OnTimerFinish);

        failCount = 0;
        completePlateCount = 0;
        plateCount = 0;

        // The UI starts at 0 complete plates against the one-star target.
        GlobalEvents.OnRecipeCountChange.Call(new Tuple<int, int>(0, levelInfo.oneStar));
    }

    void OnSequenceElementDestroy(BallSequenceElement ballSequenceElement)
    {
        Plate plate = ballSequenceElement as Plate;

        // A destroyed complete plate scores as though it reached the end, and a destroyed
        // incomplete plate counts as a fail. RegisterFail runs in both modes, so these fails count
        // toward plateLimit even in LimitedPlates mode.
        plate.If(a => a.isComplete).Do(OnCompletePlateReachEnd);
        plate.IfNot(a => a.isComplete).Do(RegisterFail);
    }

    void OnElementSpawn(BallSequenceElement ballSequenceElement)
    {
        if (!(ballSequenceElement is Plate))
        {
            return;
        }

        // Only plates count toward plateCount; other spawned elements return early.
        plateCount++;

        // In LimitedPlates mode plateLimit caps how many plates spawn; in LimitedFails it caps
        // fails instead.
        if (levelInfo.finishingCondition == RecipeLevelInfo.FinishingCondition.LimitedPlates && 
            plateCount >= levelInfo.plateLimit)
        {
            StopSpawn();
        }
    }

    void OnTimerFinish()
    {
        Win();
    }

    void OnAllSequencesEmpty()
    {
        // With oneStar 5, five complete plates win with at least one star, while four lose.
        if (completePlateCount >= levelInfo.oneStar)
        {
            Win();
        }
        else
        {
            Lose();
        }
    }

    void OnCompletePlateReachEnd(Plate plate)
    {
        completePlateCount++;
        GlobalEvents.OnRecipeCountChange.Call(new Tuple<int, int>(completePlateCount, levelInfo.oneStar));
    }

    void OnIncompletePlateReachEnd(Plate plate)
    {
        RegisterFail(plate);
    }

    void RegisterFail(Plate plate)
    {
        failCount ++;

        // Win and Lose share the gameFinished guard, so only the first ending counts.
        if (failCount >= levelInfo.plateLimit)
        {
            Lose();
        }
    }

    void Win()
    {
        if (gameFinished) return;
        gameFinished = true;

        GlobalEvents.OnGamePreWon.Call();

        new PMonad()
            .AddDelay(winDelay)
            .Add(() =>
            {
                // The complete plates against the star thresholds, >= as in OnAllSequencesEmpty.
                int stars = 0;
                // With thresholds 5, 8 and 12 and 9 complete plates, stars = 1 + 1 + 0 = 2.
                stars += completePlateCount >= levelInfo.oneStar ? 1 : 0;
                stars += completePlateCount >= levelInfo.twoStars ? 1 : 0;
                stars += completePlateCount >= levelInfo.threeStars ? 1 : 0;
                // The star count is saved against the level index that LevelInfoManager gives for
                // this level.
                FindObjectOfType<PlayerData>().SetLevelStars(LevelInfoManager.instance.GetLevelIndex(levelInfo), stars);
                GlobalEvents.OnStarsReport.Call(stars);
                GlobalEvents.OnGameWon.Call();
                GlobalEvents.OnGameFinished.Call();
            })
            .Execute();
    }

    void Lose()
    {
        if (gameFinished) return;
        gameFinished = true;

        GlobalEvents.OnGamePreLost.Call();

        // Pre-lost fires at once; the lost and finished events follow after loseDelay, 1.5
        // seconds.
        new PMonad()
            .AddDelay(loseDelay)
            .Add(() =>
            {
                GlobalEvents.OnGameLost.Call();
                GlobalEvents.OnGameFinished.Call();
            })
            .Execute();
    }
}
