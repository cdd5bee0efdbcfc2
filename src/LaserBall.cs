/*
 * Sequence element reporting LaserBallMover as its mover type, with editor-tunable beam width and
 * duration.
 */
using System;
using UnityEngine;

public class LaserBall : BallSequenceElement {
    [Header("Laser ball settings")]
    public float beamWidth = 1.0f;
    public float beamDuration = 1.0f;

    public override Type GetMoverType()
    {
        return typeof(LaserBallMover);
    }
}
