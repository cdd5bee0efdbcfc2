/*
 * Action that installs its own ball provider and polls it each frame. It completes once that
 * provider is empty and then restores the default provider.
 */
using UnityEngine;

public class GALaser : GameAction
{
    [SerializeField]
    private BallProvider sequenceProvider;

    protected override void OnStart()
    {
        base.OnStart();
        GlobalEvents.OnSetBallProvider.Call(sequenceProvider);
        sequenceProvider.enabled = true;
        this.enabled = true;
    }
    protected override void OnComplete()
    {
        GlobalEvents.OnResetBallProvider.Call();
        sequenceProvider.enabled = false;
        this.enabled = false;
    }
    protected override void OnInterrupt()
    {
        base.OnInterrupt();
        OnComplete();
    }

    private void Reset()
    {
        GetComponent<BallProvider>(out sequenceProvider);
        this.enabled = false;
    }

    private void Update()
    {
        // Update runs only while this component is enabled, which OnStart sets and OnComplete
        // clears.
        if(sequenceProvider.IsEmpty())
        {
            Complete();
        }
    }
}
