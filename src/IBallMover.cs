using UnityEngine;

/// <summary>
/// Moves a shot ball; Gun adds the mover component the ball asks for and sets it up.
/// </summary>
public interface IBallMover {
	void Setup(BallSequenceElement newOwner, Vector3 newDestination, Vector3 newMoveDirection, float newMoveSpeed);
}
