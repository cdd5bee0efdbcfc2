using System.Linq;
using UnityEngine;

/// <summary>
/// While enabled, destroys the owned chain elements under its sphere (the electric finger); they
/// go to OnSequenceElementsDestroyedByPowerup first.
/// </summary>
public class BallSensor : MonoBehaviour {
	public SimpleSphereCollider sphereCollider;

	private void Update() {
		BallSequenceElement.DestroyByPowerup(sphereCollider.IntersectsMany(Level.current.collisionChannels.projectileListeners.Where(each => each != null))
			.Select(each => each.userData as BallSequenceElement));
	}
}
