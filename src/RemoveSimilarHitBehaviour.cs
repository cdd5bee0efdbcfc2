using System.Collections.Generic;
using UnityEngine;

public class RemoveSimilarHitBehaviour : BallHitBehaviour {

    /// <summary>
    /// The shot ball and every matching ball found before or after self are destroyed; nothing
    /// happens when the hitter is owned.
    /// </summary>
    public override void OnHit(BallSequenceElement self, BallSequenceElement other)
    {
        // Ignoring hitting the hero
        if (other.isOwned)
        {
            return;
        }

        // Storing the same in a list
        var balls = new LinkedList<BallSequenceElement>();
        // Matches are collected first and destroyed afterwards so the walks never run over balls
        // being removed.
        self.MapPrevious(each =>
        {
            if (self.HasSameType(each))
            {
                balls.AddLast(each);
            }
        }, false, true);
        self.MapNext(each =>
        {
            if (self.HasSameType(each))
            {
                balls.AddLast(each);
            }
        }, false, false);

        // Destroy the same list
        foreach (var element in balls)
        {
            // If no neighbour matches, only the shot ball is destroyed below.
            element.Destroy();
        }

        // Destroy the current ball
        other.Destroy();
    }
}
