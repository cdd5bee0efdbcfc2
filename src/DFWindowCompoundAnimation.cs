/*
 * Plays several window animations together with one shared duration and ends when the last one
 * ends; Cleanup is passed on to each.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class DFWindowCompoundAnimation : DFWindowAnimation
{
    public DFWindowAnimation[] animations;
    public float duration = 0.5f;

    public override IEnumerable GetAnimation(float? newDuration = null)
    {
        var targetDuration = newDuration ?? duration;
        var animationBlocks = animations.Select(a => a.GetAnimation(targetDuration).GetEnumerator()).ToArray();

        // MoveNext sits left of the || so every block advances each frame.
        while (animationBlocks.Aggregate(false, (current, each) => each.MoveNext() || current))
            yield return null;
    }

    public override void Cleanup()
    {
        foreach (var a in animations)
            a.Cleanup();
    }
}
