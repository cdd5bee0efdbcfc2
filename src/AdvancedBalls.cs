using System.Collections.Generic;
using System.Monads;

/// <summary>
/// Removes the balls of the same type in the chain on both sides.
/// </summary>
public class RemoveSimilarBall : Ball {
    protected override void OnChain () {
        var balls = new LinkedList<BallSequenceElement>();

        // Same-type neighbours on both sides are gathered into one list, so each ball is destroyed
        // once.
        System.Action<BallSequenceElement> collect = each => { if (HasSameType(each)) balls.AddLast(each); };

        MapPrevious(collect, false, true);
        MapNext(collect, false, false);

        // Listeners are notified before any ball is destroyed, so they still see the collected
        // balls intact; an empty list is still reported.
        GlobalEvents.OnSequenceElementsDestroyedByPowerup.Call(balls);

        foreach (var b in balls) {
            b.Destroy();
        }
    }
}

/// <summary>
/// Teleports balls on entering/exiting a portal.
/// </summary>
public class TeleportingBall : Ball {
    public override System.Type GetMoverType() {
        return typeof(TeleportBallMover);
    }
}

/// <summary>
/// Gives its own type to up to ballCount neighbours on each side on impact.
/// </summary>
public class TypeSwitchingBall : Ball {
    public int ballCount = 5;

    protected override void OnChain () {
        var count = ballCount;

        // The post-decrement means the predicate passes exactly ballCount times; with ballCount 5
        // the values 5..1 pass and 0 stops.
        MapNextWhile(
            a => a.SetType(this),
            each => count-- > 0,
            false,
            true
        );

        // The counter is reset so the previous side also gets up to ballCount balls, independently
        // of the next side.
        count = ballCount;

        MapPreviousWhile(
            a => a.SetType(this),
            each => count-- > 0,
            false,
            true
        );
    }
}

/// <summary>
/// Switches to the type of the side with the longer run of equal balls.
/// </summary>
public class UniversalBall : Ball {
    public override void OnInsert () {
        int previousCount = 0;
        MaybeObjects.Do(previous, _ => {
            // Each side counts its run of balls matching the immediate neighbour; a missing
            // neighbour leaves its count at zero.
            MapPreviousWhile(each => previousCount++, previous.HasSameType, false, true);
        });

        int nextCount = 0;
        MaybeObjects.Do(next, _ => {
            MapNextWhile(each => nextCount++, next.HasSameType, false, true);
        });

        // Ties, including both counts zero, go to the next side's type.
        if (previousCount > nextCount) {
            MaybeObjects.Do(previous, SetType);
        } else {
            MaybeObjects.Do(next, SetType);
        }

        // The chain check runs only after the type switch, so it matches against the adopted type.
        CheckForChainWithSelf(GlobalEvents.OnBallChainComplete.Call);
    }
}
