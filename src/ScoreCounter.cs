/*
 * Keeps the player's score from global game events and publishes changes through static events.
 * Formed chains add points scaled by a running multiplier, reconnected chains add that amount
 * again scaled by a reconnection count, and powerup destructions and correct recipes add fixed
 * amounts. Game won reports the score; reset clears score and multiplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScoreCounter : MonoBehaviour
{
    public static event Action<int> ScoreChanged;
    public static event Action<int> MultiplierChanged;
    public static event Action<int> ReconnectionCountChanged;

    public int ballCost = 100;
    public int plateCost = 1000;
    /// <summary>
    /// -1 means no chain yet: the first formed chain raises it to 0, so that chain adds ballCost ×
    /// ballCount.
    /// </summary>
    public int multiplier = -1;
    public int targetScore = 2000;

    public int score;
    int reconnectionCount;

    public void OnReset()
    {
        multiplier = -1;
        score = 0;
        NotifyScoreChanged();
    }

    void Awake()
    {
        GlobalEvents.OnBallChainComplete.Register(this, OnBallChainComplete);
        GlobalEvents.OnReset.Register(this, OnReset);
        GlobalEvents.OnReconnectedBallChainComplete.Register(this, OnReconnectedBallChainComplete);
        GlobalEvents.OnCorrectRecipeComplete.Register(this, OnCorrectRecipeComplete);
        GlobalEvents.OnSequenceElementsDestroyedByPowerup.Register(this, OnSequenceElementsDestroyedByPowerup);
        GlobalEvents.OnGameWon.Register(this, ReportScore);
    }

    void OnSequenceElementsDestroyedByPowerup(IEnumerable<BallSequenceElement> ballSequenceElements)
    {
        score += ballSequenceElements.Count() * ballCost;
        NotifyScoreChanged();
    }

    void OnCorrectRecipeComplete(Plate plate)
    {
        score += plateCost;
        NotifyScoreChanged();
    }

    void ReportScore()
    {
        GlobalEvents.OnScoreReport.Call(score);
    }

    int CalculateScore(int ballCount)
    {
        // Example: ballCost 100, 3 balls, multiplier 1 gives 100 × (3 + 1) = 400.
        return ballCost * (ballCount + multiplier);
    }

    void OnReconnectedBallChainComplete(BallSequenceElement[] balls, BallSequenceElement pivot, bool doFormChain)
    {
        if (doFormChain == false)
        {
            reconnectionCount = 0;
            if (ReconnectionCountChanged != null)
            {
                ReconnectionCountChanged(reconnectionCount);
            }
        }
        else
        {
            reconnectionCount++;
            // The multiplier is not changed here, but reconnectionCount grows with each
            // reconnected chain: with CalculateScore at 400, the first adds 400 and the second
            // 800. A reconnection that forms no chain resets the count to 0.
            score += CalculateScore(balls.Length) * reconnectionCount;
            if (ReconnectionCountChanged != null)
            {
                ReconnectionCountChanged(reconnectionCount);
            }
            NotifyScoreChanged();
        }
    }

    void OnBallChainComplete(BallSequenceElement[] balls, BallSequenceElement pivot, bool doFormChain)
    {
        if (doFormChain == false)
        {
            multiplier = -1;
        }
        else
        {
            multiplier++;
            score += CalculateScore(balls.Length);
            NotifyScoreChanged();
            // A fresh chain restarts the reconnection scaling; ReconnectionCountChanged is not
            // raised for this reset.
            reconnectionCount = 0;
        }

        if (MultiplierChanged != null)
        {
            MultiplierChanged(multiplier);
        }
    }

    void NotifyScoreChanged()
    {
        if (ScoreChanged != null)
        {
            ScoreChanged(score);
        }
    }
}
