/*
 * Runs puzzle levels batch by batch, using the curve and gun batch providers taken from the loaded
 * level. When the gun provider reports all its balls owned, each chain result decides the outcome.
 * A missing chain, or a chain that does not span the sequence from head to tail, loses the level.
 * A full chain enables the next batch on both providers, and an empty curve provider wins.
 * Completing a curve batch stops spawning and schedules a ball freeze 3 seconds later. All
 * sequences emptying restarts spawning, ends the freeze and stops a freeze still pending.
 */
using System.Linq;
using System.Monads;
using UnityEngine;

public class GAPuzzleGameplayController : GameAction
{
    BallBatchProvider curveBallProvider;
    BallBatchProvider gunBallProvider;
    PuzzleLevelInfo puzzleLevelInfo;
    PMonad ballFreezeMonad;

    void Awake()
    {
        enabled = false;

        GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
        GlobalEvents.OnAllSequencesEmpty.Register(this, OnAllSequencesEmpty);
        GlobalEvents.OnBallChainComplete.Register(this, OnBallChainComplete);
        GlobalEvents.OnUnownedSequenceElementDestroy.Register(this, OnUnownedSequenceElementDestroy);
        GlobalEvents.OnGameWon.Register(this, OnGameWon);
    }

    protected override void OnStart()
    {
        enabled = true;
    }

    void OnGameWon()
    {
        // Every puzzle win is stored and reported as three stars.
        int stars = 3;

        FindObjectOfType<PlayerData>().SetLevelStars(LevelInfoManager.instance.GetLevelIndex(puzzleLevelInfo), stars);

        GlobalEvents.OnStarsReport.Call(stars);
    }

    void OnUnownedSequenceElementDestroy(BallSequenceElement ballSequenceElement)
    {
        if (gunBallProvider.AreAllOwned() && curveBallProvider.HasBallsInCurrentBatch())
        {
            NotifyLose();
        }
    }

    void OnBallChainComplete(BallSequenceElement[] ballSequenceElements, BallSequenceElement ballSequenceElement, bool hasFormedChain)
    {
        if (gunBallProvider.AreAllOwned())
        {
            if (!hasFormedChain)
            {
                NotifyLose();
                return;
            }

            // The chain must begin at the sequence's head and end at its tail, so that it covers
            // the whole sequence.
            if (ballSequenceElement.ballSequence.GetHead() != ballSequenceElements.FirstOrDefault() || ballSequenceElement.ballSequence.GetTail() != ballSequenceElements.LastOrDefault())
            {
                NotifyLose();
                return;
            }

            // Both providers advance together so the gun and curve batches stay paired.
            gunBallProvider.EnableNextBatch();
            curveBallProvider.EnableNextBatch();
            
            // The win follows the pre-won event at once, without a delay.
            if (curveBallProvider.IsEmpty()) // puzzle win condition
            {
                GlobalEvents.OnGamePreWon.Call();
                GlobalEvents.OnGameWon.Call();
				GlobalEvents.OnGameFinished.Call();
            }
        }
    }

    void LevelWasLoaded(LevelInfo _levelInfo)
    {
        puzzleLevelInfo = _levelInfo as PuzzleLevelInfo;
        curveBallProvider = Level.current.ballSequenceProvider.OfType<BallBatchProvider>();
        curveBallProvider.BatchCompleted += BatchCompleted;

        gunBallProvider = Level.current.gunProvider.OfType<BallBatchProvider>();
        gunBallProvider.BatchCompleted += GunProviderOnBatchCompleted;
    }

    void GunProviderOnBatchCompleted(BallBatchProvider ballBatchProvider)
    {
        // The gun provider is switched off as soon as its batch completes.
        ballBatchProvider.isEnabled = false;
    }

    void OnAllSequencesEmpty()
    {
        GlobalEvents.OnSetBallSpawnActive.Call(true);
        GlobalEvents.OnBallFreezeFinish.Call();

        // The monad is null until the first curve batch completes. Stopping it keeps a freeze from
        // starting after the sequences have already emptied.
        if (ballFreezeMonad != null) 
        {
            ballFreezeMonad.Stop();
        }
    }

    void BatchCompleted(BallBatchProvider ballBatchProvider)
    {
        GlobalEvents.OnSetBallSpawnActive.Call(false);

        // The monad is kept in a field so OnAllSequencesEmpty can stop it before the 3 second
        // delay ends.
        ballFreezeMonad = new PMonad()
            .AddDelay(3f)
            .Add(GlobalEvents.OnBallFreezeStart.Call);
        ballFreezeMonad.Execute();
    }
    
    /// <summary>
    /// A puzzle loss fires at once, with no pre-lost event, no delay and no gameFinished guard.
    /// </summary>
    void NotifyLose()
    {
        GlobalEvents.OnGameLost.Call();
        GlobalEvents.OnGameFinished.Call();
    }
}
