/*
 * Holds per-level collider lists by role and resolves a ball element's hits against them.
 * Projectile listeners are tested either discretely or continuously. On a hit, the ball is told
 * about the other element, and the target's userData, if it is a collision listener, is told about
 * the ball, so both sides react. Obstacle hits notify the same way but return nothing. Bumpers are
 * only queried.
 */
using System.Linq;
using System.Monads;
using System.Collections.Generic;

public class LevelCollisionChannels {
	public LinkedList<SimpleSphereCollider> projectileListeners = new LinkedList<SimpleSphereCollider>();
	public LinkedList<SimpleCapsuleCollider> obstacles = new LinkedList<SimpleCapsuleCollider>();
	public LinkedList<SimpleCapsuleCollider> bumpers = new LinkedList<SimpleCapsuleCollider>();

	public BallSequenceElement Hit(BallSequenceElement hitElement) {
		// Null entries are filtered out and only the first intersecting listener is used. The
		// returned element is null when the target's userData is not a BallSequenceElement.
		var target = hitElement.sphereCollider.IntersectsMany(projectileListeners.Where(a => a != null)).FirstOrDefault();

		if(target != null) {
			hitElement.OnCollisionEntered(target.userData as BallSequenceElement);
			var other = target.userData as BallSequenceElement;
			(target.userData as ICollisionListener<BallSequenceElement>).Do(a => a.OnCollisionEntered(hitElement));
			return other;
		}

		return null;

	}

	public BallSequenceElement HitContinuous(BallSequenceElement hitElement) {
		var target = hitElement.sphereCollider.IntersectsContinuous(projectileListeners.Where(a => a != null));

		if(target != null) {
			hitElement.OnCollisionEntered(target.userData as BallSequenceElement);
			var other = target.userData as BallSequenceElement;
			(target.userData as ICollisionListener<BallSequenceElement>).Do(a => a.OnCollisionEntered(hitElement));
			return other;
		}

		return null;
	}

	public void HitObstacleContinuous(BallSequenceElement hitElement) {
		var target = hitElement.sphereCollider.IntersectsContinuous(obstacles.Where(each => each != null));

		if(target != null) {
			var other = target.userData as BallSequenceElement;
			hitElement.OnCollisionEntered(other);
			(target.userData as ICollisionListener<BallSequenceElement>).Do(a => a.OnCollisionEntered(hitElement));
		}

	}

	public SimpleCapsuleCollider GetIntersectingBumper(SimpleSphereCollider sphereCollider) {
		return sphereCollider.IntersectsContinuous(bumpers.Where(a => a != null));
	}
}
