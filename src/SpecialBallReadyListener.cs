/*
 * Passes each ball element announced by a Ball powerup to the provider to schedule as the next
 * ball.
 */
using UnityEngine;

public class SpecialBallReadyListener : MonoBehaviour
{
    public BallProvider provider;

    void Awake()
    {
        GlobalEvents.OnPowerupElementReady.Register(this, OnPowerupElementReady);
    }

    void OnPowerupElementReady(BallSequenceElement ballSequenceElement)
    {
        provider.ScheduleNextBall(ballSequenceElement);
    }
}
