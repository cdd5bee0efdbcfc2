/*
 * Tracks the lives stored in PlayerData. Starting a game spends one life and a pre-won game gives
 * one back. While lives are below maxLives, one life returns each time the stored recovery time
 * passes, and that time moves forward by livesRecoveryDuration, 900 seconds.
 */
using System;
using UnityEngine;

public class LivesController : MonoBehaviour
{
    public float livesRecoveryDuration = 900f;
    public int maxLives = 5;
    public PlayerData playerData;

    public static LivesController instance { get; private set;}
    public int lives { get { return playerData.GetLives(); } }
    public bool hasLivesToRecover { get { return lives < maxLives; } }
    public DateTime livesRecoveryTime { get { return playerData.GetLivesRecoveryTime(); } }

    void Awake()
    {
        GlobalEvents.OnGameStarted.Register(this, OnGameStart);
        GlobalEvents.OnGamePreWon.Register(this, OnGameWon);

        instance = this;
    }

    void Update()
    {
        if(hasLivesToRecover && DateTime.Now >= livesRecoveryTime)
        {
            playerData.AddLives(1, false);
            // When the lives are full, the recovery time is set to now. Otherwise it moves 900
            // seconds past the old time, not past now, so missed intervals are restored one per
            // frame. For example, 45 minutes away at 2 lives restores 3 lives over three frames.
            playerData.SetLivesRecoveryTime(!hasLivesToRecover? DateTime.Now : livesRecoveryTime.AddSeconds(livesRecoveryDuration));
        }
    }

    void OnGameWon()
    {
        playerData.AddLives(1, false);
    }

    void OnGameStart()
    {
        // The recovery timer starts only when a life is spent from full; a timer that is already
        // running keeps its time.
        if(!hasLivesToRecover)
        {
            playerData.SetLivesRecoveryTime(DateTime.Now.AddSeconds(livesRecoveryDuration));
        }

        playerData.RemoveLives(1);
    }

    public void RefillLives()
    {
        // The clamp keeps the amount from going negative when lives already exceed maxLives.
        playerData.AddLives((maxLives - playerData.GetLives()).Clamped(0, int.MaxValue), true);
    }

    public void RewardForVideo()
    {
        if(hasLivesToRecover)
        {
            playerData.AddLives(1, false);
        }
    }
}
