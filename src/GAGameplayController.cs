/*
 * Runs a default level's ending: Update stops ball spawning once the level's time limit passes or
 * enough owned balls have spawned, and the handlers end the game as won or lost. LevelWasLoaded
 * stores the level info, and OnStart turns Update on, resets the counters and registers the ending
 * events. The first ending to arrive sets gameFinished. It fires the pre-won or pre-lost event at
 * once and the final events after a delay.
 */
using UnityEngine;

public class GAGameplayController : GameAction
{
    float winDelay = 1.5f;
    float loseDelay = 1.5f;
    DefaultLevelInfo levelInfo;
    int ballCount;
    float timer;
    bool gameFinished;
    
    void Awake()
    {
        GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
        GlobalEvents.OnSequenceElementSpawn.Register(this, OnSequenceElementSpawn);

        // Update stays off until OnStart because it reads levelInfo, which is only set once a
        // level has loaded.
        enabled = false;
    }

    void Update()
    {
        switch (levelInfo.finishingCondition)
        {
            case DefaultLevelInfo.FinishingCondition.Timer:
                timer += Time.deltaTime;

                if (timer >= levelInfo.timeLimit)
                {
                    StopSpawn();
                }
                break;
            case DefaultLevelInfo.FinishingCondition.Count:
                // Elements counted here exclude the starting batch; with ballLimit 30 and
                // startBatchSize 10, spawning stops once 20 owned elements have spawned since
                // OnStart.
                if (ballCount >= levelInfo.ballLimit - levelInfo.startBatchSize)
                {
                    StopSpawn();
                }
                break;
        }
    }

    void OnSequenceElementSpawn(BallSequenceElement ballSequenceElement)
    {
        if (ballSequenceElement.isOwned)
        {
            ballCount++;
        }
    }

    void StopSpawn()
    {
        GlobalEvents.OnSetBallSpawnActive.Call(false);
        // Turning Update off keeps StopSpawn from firing again on every later frame.
        enabled = false;
    }

    void LevelWasLoaded(LevelInfo levelInfo)
    {
        this.levelInfo = levelInfo as DefaultLevelInfo;
    }

    protected override void OnStart()
    {
        enabled = true;
        gameFinished = false;

        GlobalEvents.OnElementReachEnd.Register(this, OnBallReachEnd);
        GlobalEvents.OnAllSequencesEmpty.Register(this, Win);
        GlobalEvents.OnTimerFinish.Register(this, Win);

        timer = 0;
        ballCount = 0;
    }

    void OnBallReachEnd(BallSequenceElement ballSequenceElement)
    {
        // Only the first ending counts, so further balls reaching the end or a later win change
        // nothing.
        if (gameFinished) return;

        StopSpawn();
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

    /// <summary>
    /// The context menu lets the editor force a win; the gameFinished guard is the same one the
    /// loss path uses.
    /// </summary>
    [ContextMenu("Win")]
    void Win()
    {
        if (gameFinished) return;

        gameFinished = true;

        GlobalEvents.OnGamePreWon.Call();

        new PMonad()
            .AddDelay(winDelay)
            .Add(() =>
            {
                GlobalEvents.OnGameWon.Call();
                GlobalEvents.OnGameFinished.Call();
            })
            .Execute();
    }
}
