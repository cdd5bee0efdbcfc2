/*
 * Ball variant reporting HomingBallMover as the type that moves it.
 */
using System;
using UnityEngine;

public class HomingBall : Ball
{
    public override Type GetMoverType()
    {
        return typeof(HomingBallMover);
    }
}
