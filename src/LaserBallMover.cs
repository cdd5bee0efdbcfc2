using System;
using UnityEngine;

/// <summary>
/// Mover of a LaserBall: a beam along the shot for beamDuration that destroys the owned elements
/// within beamWidth (raising OnLaserFire).
/// </summary>
public class LaserBallMover : MonoBehaviour, IBallMover {
	public void Setup(BallSequenceElement newOwner, Vector3 newDestination, Vector3 newMoveDirection, float newMoveSpeed) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
