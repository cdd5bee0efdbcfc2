/*
 * Slides a control between two points given as fractions of the screen size, with an
 * AnimationCurve shaping progress and the direction swapped when inverted.
 */
using UnityEngine;
using System;
using System.Collections;

public class DFWindowPositionAnimation : DFWindowAnimation
{
    public Vector2 from;
    public Vector2 to;

    public AnimationCurve timeCurve;
    public bool invert;

    public dfControl control;
    public float duration = 0.2f;

    private IEnumerable LerpValue(Action<Vector3> Setter, Vector3 from, Vector3 to, float duration)
    {
        var timer = 0f;
        Setter(from);
        yield return null;
        while (timer < duration)
        {
            // The curve maps elapsed fraction to blend amount, so it can ease in or out; blend
            // values outside 0..1 are clamped by Lerp.
            Setter(Vector3.Lerp(from, to, timeCurve.Evaluate(timer / duration)));
            timer += Time.unscaledDeltaTime;
            yield return null;
        }

        Setter(to);
    }

    public override IEnumerable GetAnimation(float? newDuration)
    {
        var duration = newDuration ?? this.duration;
        dfControl targetControl = control ?? window.windowControl;

        Vector2 screenBounds = targetControl.GetManager().GetScreenSize();
        Vector2 halfSize = targetControl.Size * 0.5f;

        // The fractions place the control's centre: on a 1000x600 screen, a 200x100 control with
        // from (0.5, 0.5) gets fromPos (500-100, 300-50) = (400, 250).
        Vector2 fromPos = Vector2.Scale(screenBounds, from) - halfSize;
        Vector2 toPos = Vector2.Scale(screenBounds, to) - halfSize;

        return LerpValue(value => targetControl.RelativePosition = value, (invert ? toPos : fromPos), (invert ? fromPos : toPos), duration);
    }
}
