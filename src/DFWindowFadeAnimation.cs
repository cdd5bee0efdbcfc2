/*
 * Fades a control's opacity from 0 to 1, or from 1 to 0 when inverted, over a duration counted in
 * unscaled time.
 */
using UnityEngine;
using System;
using System.Collections;

public class DFWindowFadeAnimation : DFWindowAnimation
{
    public dfControl control;
    public bool invert;
    public float duration = 0.4f;

    private IEnumerable LerpValue(Action<float> Setter, float from, float to, float duration)
    {
        var timer = 0f;
        // The start value shows for one frame before timing starts.
        Setter(from);
        yield return null;
        while (timer < duration)
        {
            Setter(Mathf.Lerp(from, to, timer / duration));
            timer += Time.unscaledDeltaTime;
            yield return null;
        }

        // The loop stops before reaching the end value, so the exact end value is set here.
        Setter(to);
    }

    public override IEnumerable GetAnimation(float? newDuration)
    {
        var duration = newDuration ?? this.duration;
        dfControl targetControl = control ?? window.windowControl;

        return new PMonad()
            .Add(LerpValue(value => targetControl.Opacity = value, (invert ? 1.0f : 0.0f), (invert ? 0.0f : 1.0f), duration))
            .ToEnumerable();
    }
}
