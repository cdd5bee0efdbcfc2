using System.Linq;
using UnityEngine;

/// <summary>
/// Mover of a LaserBall: a beam from the ball along the shot for beamDuration that destroys the
/// owned elements within beamWidth of its line (OnLaserFire with the origin and direction; the
/// elements it destroys go to OnSequenceElementsDestroyedByPowerup first). Then the ball goes.
/// </summary>
public class LaserBallMover : MonoBehaviour, IBallMover {
	private LaserBall ball;
	private Vector3 origin, direction;
	private float timer;

	public void Setup(BallSequenceElement newOwner, Vector3 newDestination, Vector3 newMoveDirection, float newMoveSpeed) {
		ball = (LaserBall)newOwner;
		origin = ball.position;
		direction = newMoveDirection.normalized;
		GlobalEvents.OnLaserFire.Call(origin, direction);
	}

	void Update() {
		if (ball == null)
			return;
		Vector3 end = origin + direction * 1000f;
		BallSequenceElement.DestroyByPowerup(Level.current.collisionChannels.projectileListeners
			.Where(each => each != null && each.isActiveAndEnabled && each.Gap(origin, end) <= ball.beamWidth / 2)
			.Select(each => each.userData as BallSequenceElement));
		if ((timer += Time.deltaTime) >= ball.beamDuration)
			ball.Destroy();
	}
}
