/*
 * Swaps the hit behaviour of the owner sequence's balls between two editor-assigned behaviours
 * when global ball-freeze events start and finish, reaching the balls from the head through
 * MapNext.
 */
using System.Monads;
using UnityEngine;

public class HitBehaviourSwitcher : MonoBehaviour {
    public BallSequence owner;

    // Set these in the editor
    public BallHitBehaviour defaultBehaviour;
    public BallHitBehaviour frozenBehaviour;

    private void Awake() 
    {
        // Both handlers are subscribed once, when the component awakes.
        GlobalEvents.OnBallFreezeStart.Register(this, OnBallFreezeStart);
        GlobalEvents.OnBallFreezeFinish.Register(this, OnBallFreezeFinish);
    }

    private void OnBallFreezeFinish() {
        owner.GetHead().Do(a => {
            // set rest behaviour
            a.MapNext(each =>
            {
                each.hitBehaviour = defaultBehaviour;
            }, false, false);
        });
    }

    private void OnBallFreezeStart() {
        owner.GetHead().Do(a => {
            // set rest behaviour
            a.MapNext(each =>
            {
                // The frozen behaviour stays in place until the finish handler writes the default
                // back.
                each.hitBehaviour = frozenBehaviour;
            }, false, false);
        });

    }
}
