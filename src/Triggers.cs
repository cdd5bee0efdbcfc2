using System.Linq;
using UnityEngine;

/// <summary>
/// Changes the alpha of affected ball sequence element to create a short Fade
// out effect shortly before the ball reaches the hole.
/// </summary>
public class AlphaModifyTrigger : TriggerBase {
    public bool invert = true; // Alpha gets lower instead of higher for positive value

    public override void Evaluate (BallSequenceElement ballSequenceElement) {
        // Normalised progress through the range: with range (10, 20) and distance 15 the value is
        // 0.5; outside the range it goes below 0 or above 1 before clamping.
        var value = (ballSequenceElement.distance - range.x) / (range.y - range.x);

        // Clamping keeps alpha in 0..1; with invert, 0.5 stays 0.5 and 0.25 becomes 0.75.
        value = invert ? 1 - value.Clamped(0, 1) : value.Clamped(0, 1);

        ballSequenceElement.skinnableSprite.color = new Color(1, 1, 1, value);
    }
}

/// <summary>
/// Teleports the attached ball to the other end of the portal range.
/// This only works if the Trigger witdh overlaps only when the ball enters or 
/// leaves the portal (assumes the ball is not going past the entire however thin the width is)!!!!
/// </summary>
public class CurvePortalTrigger : TriggerBase {
    /// <summary>
    /// The jump must happen only on the entry step, or the ball would be sent back when it later
    /// lands inside the range.
    /// </summary>
    public override void Evaluate (BallSequenceElement ballSequenceElement) {
        // only if you just entered, not when you exited!
        if (!HasEntered(ballSequenceElement))
            return;

        // search for the difference if you come from front or back
        float skip = 0;

        // Entering from beyond the far end jumps back by the range length; from before the near
        // end it jumps forward.
        if (ballSequenceElement.previousDistance >= range.y) {
            skip = range.x - range.y;
        }
        // If previousDistance lies strictly inside the range skip stays 0 and only the event
        // fires.
        if (ballSequenceElement.previousDistance <= range.x) {
            skip = range.y - range.x;
        }

        // update the position of the ball in sequence
        // we directly need to do this (different than with the falling ball)
        // since we lose the collision with the portal on the next update call
        // which would cause the ball to fall down - we do not want that
        ballSequenceElement.distance += skip;

        // we have to do this as well so that our distance does not get smoothed
        ballSequenceElement.distanceBias += skip;

        // Call event 
        GlobalEvents.OnPortalEnter.Call(ballSequenceElement.position);
    }
}

/// <summary>
/// This is some fancy visual effect, basically a clone of the SpriteDarkenTrigger that gets the information
// from the position of the balls.
/// </summary>
public class DepthBasedDarken : TriggerBase {
    public float depthScale = 0.6f;

    public override void Evaluate (BallSequenceElement ballSequenceElement) {
        // Only the z offset from the curve matters; its magnitude is used, so both sides darken
        // alike.
        var depth = Mathf.Abs((ballSequenceElement.transform.position - curve.position).z);
        // Depth at or beyond 1/depthScale (about 1.67 at 0.6) gives full black.
        var value = 1 - (depth * depthScale).Clamped(0, 1);
        ballSequenceElement.skinnableSprite.color = new Color(value, value, value, 1);
    }
}

/// <summary>
/// The counterpart of DepthBasedDarken. Resizes the balls according
// to their depth relative to the curve.
/// </summary>
public class DepthBasedScale : TriggerBase {
    public float maxScale = 1.5f;
    public float depthScale = 0.6f;
    public float negativeDepthScale = 0.08f;

    public override void Evaluate (BallSequenceElement ballSequenceElement) {
        var depth = (ballSequenceElement.transform.position - curve.position).z;
        // Balls behind the curve use the smaller factor, so they change size more slowly than
        // balls in front.
        var scale = depth < 0 ? negativeDepthScale : depthScale;

        // The factor is kept within ±(maxScale-1), so scale stays between 2-maxScale and maxScale;
        // with maxScale 1.5 that is 0.5..1.5.
        ballSequenceElement.transform.localScale = Vector3.one * (1 - (depth * scale).Clamped(1 - maxScale, maxScale - 1));
    }
}

/// <summary>
/// Darkens balls along the trigger range according to colorCurve.
/// </summary>
public class SpriteDarkenTrigger : TriggerBase {
    public AnimationCurve colorCurve;

    public override void Evaluate (BallSequenceElement ballSequenceElement) {
        // Not clamped, so colorCurve is sampled outside 0..1 for balls outside the range.
        var distance01 = (ballSequenceElement.distance - range.x) / (range.y - range.x);

        var color = colorCurve.Evaluate(distance01);

        var skinnableSprite = ballSequenceElement.skinnableSprite;

        skinnableSprite.color = new Color(color, color, color, 1);
    }
}

/// <summary>
/// Every Trigger has to use this base.
/// </summary>
public class TriggerBase : AObject {
    /// <summary>
    /// The reference to the curve the LocalTrigger is part of.
    /// </summary>
    public ComplexNURBS curve;

    /// <summary>
    /// Set from code rather than the inspector; a zero range makes the normalising triggers divide
    /// by zero.
    /// </summary>
    [HideInInspector]
    public Vector2 range = Vector2.zero;

    protected Skin skin;

    /// <summary>
    /// Both ends are inclusive.
    /// </summary>
    public bool IsActive (float distance) {
        return distance >= range.x && distance <= range.y;
    }

    virtual public void Evaluate (BallSequenceElement ballSequenceElement) {}
    // Makes life easier for everyone in the future which would otherwise rewrite that exact snippet
    protected bool HasEntered (BallSequenceElement ballSequenceElement) {
        return IsActive(ballSequenceElement.distance) && !IsActive(ballSequenceElement.previousDistance);
    }

    protected bool HasExited (BallSequenceElement ballSequenceElement) {
        return !IsActive(ballSequenceElement.distance) && IsActive(ballSequenceElement.previousDistance);
    }

    /// <summary>
    /// Looks up the scene Skin once at startup; null if none exists.
    /// </summary>
    private void Awake () {
        skin = FindObjectOfType<Skin>();
    }
}

/// <summary>
/// Disables the collider of the affected sequence element while inside the range
/// (if disableCollisions is set) and offsets it by 0.5; both are reset on exit.
/// </summary>
public class TunnelTrigger : TriggerBase {
    public bool disableCollisions = true;
    public bool hideObject = true;

    public override void Evaluate (BallSequenceElement ballSequenceElement) {
        // Exit is checked first so leaving restores collisions and offset before the in-range case
        // is considered.
        if (HasExited(ballSequenceElement)) {
            ballSequenceElement.SetCollisionsActive(true);
            ballSequenceElement.offset = 0;
        }
        else if (IsActive(ballSequenceElement.distance)) {
            ballSequenceElement.SetCollisionsActive(!disableCollisions);
            ballSequenceElement.offset = 0.5f;
        }
    }
}
