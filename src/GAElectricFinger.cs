/*
 * Timed action that moves a ball sensor under the player's finger and completes after a set number
 * of sequence balls are destroyed. Awake subscribes to ball-destroy and game-start events and
 * starts disabled. OnStart hooks input, hides the gun and resets the count. OnComplete unhooks
 * input, restores the gun and disables itself.
 */
using UnityEngine;

public class GAElectricFinger : GameActionTimed
{
    public BallSensor ballSensor;
    public int maxBallCount = 20;
    private int ballCount;

    void Awake()
    {
        GlobalEvents.OnSequenceElementDestroy.Register(this, OnBallDestroy);
        GlobalEvents.OnGameStarted.Register(this, OnGameStart);

        this.enabled = false;
        ballSensor.enabled = false;
    }

    private void OnGameStart()
    {
        // A new game completes the action, which releases the input hooks and reactivates the gun.
        Complete();
    }

    private void OnInputPress(Vector3 screenPosition)
    {
        ballSensor.enabled = true;
        // The converted touch point is pushed 15 units along world forward before the sensor is
        // placed there.
        ballSensor.transform.position = Camera.main.ScreenToWorldPoint(screenPosition) + Vector3.forward * 15f;
    }

    private void OnInputRelease(Vector3 screenPosition)
    {
        ballSensor.enabled = false;
    }

    private void OnInputDrag(Vector3 screenPosition)
    {
        ballSensor.transform.position = Camera.main.ScreenToWorldPoint(screenPosition) + Vector3.forward * 15f;
    }

    private void OnBallDestroy(BallSequenceElement ballSequenceElement)
    {
        // The enabled flag marks the action as running, so balls destroyed while it is idle are
        // not counted.
        if (!this.enabled) return;
        ++ballCount;
        if (ballCount >= maxBallCount)
        {
            Complete();
        }
    }

    protected override void OnStart()
    {
        base.OnStart();

        GlobalEvents.OnInputPress += OnInputPress;
        GlobalEvents.OnInputDrag.Register(this, OnInputDrag);
        GlobalEvents.OnInputRelease.Register(this, OnInputRelease);

        GlobalEvents.OnSetGunActive.Call(false);
        ballCount = 0;
        this.enabled = true;
    }
    protected override void OnComplete()
    {
        ballSensor.enabled = false;

        GlobalEvents.OnInputPress -= OnInputPress;
        GlobalEvents.OnInputDrag.Unregister(OnInputDrag);
        GlobalEvents.OnInputRelease.Unregister(OnInputRelease);

        GlobalEvents.OnSetGunActive.Call(true);
        this.enabled = false;
    }

    protected override void OnInterrupt()
    {
        base.OnInterrupt();
        OnComplete();
    }
}
