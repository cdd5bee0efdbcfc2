/*
 * Action that swaps in its own ball provider and completes once every ball from it is owned. The
 * default provider is then restored.
 */
using UnityEngine;

public class GAExplosiveBall : GameAction
{
    [SerializeField]
    private BallProvider explosiveSequenceProvider;

    private void Reset()
    {
        GetComponent<BallProvider>(out explosiveSequenceProvider);
        // Starting disabled keeps Update from polling the provider before OnStart enables this
        // component.
        this.enabled = false;
    }

    private void Update()
    {
        if(explosiveSequenceProvider.AreAllOwned())
        {
            Complete();
        }
    }

    protected override void OnStart()
    {
        GlobalEvents.OnSetBallProvider.Call(explosiveSequenceProvider);
        explosiveSequenceProvider.enabled = true;
        this.enabled = true;
    }
    protected override void OnComplete()
    {
        GlobalEvents.OnResetBallProvider.Call();
        explosiveSequenceProvider.enabled = false;
        this.enabled = false;
    }
    protected override void OnInterrupt()
    {
        OnComplete();
    }
}
