/*
 * Timed action that installs its own ball provider while running and restores the default one
 * afterwards.
 */
using UnityEngine;

public class GAHomingBall : GameActionTimed
{
    [SerializeField]
    private BallProvider sequenceProvider;

    private void Reset()
    {
        // Reset runs when the component is added or reset in the editor, taking a BallProvider
        // from the same GameObject.
        GetComponent<BallProvider>(out sequenceProvider);
        this.enabled = false;
    }

    protected override void OnStart()
    {
        base.OnStart();
        GlobalEvents.OnSetBallProvider.Call(sequenceProvider);
        sequenceProvider.enabled = true;
    }
    protected override void OnComplete()
    {
        GlobalEvents.OnResetBallProvider.Call();
        sequenceProvider.enabled = false;
    }
    protected override void OnInterrupt()
    {
        base.OnInterrupt();
        OnComplete();
    }
}
