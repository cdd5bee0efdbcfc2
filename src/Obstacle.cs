/*
 * When enabled, spawns its view as a child and registers its capsule collider in the current
 * level's obstacle channel. It unregisters when disabled. Any ball element that hits it is
 * destroyed.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour, ICollisionListener<BallSequenceElement> {
	public SimpleCapsuleCollider collider;

	public GameObject view;


	void OnEnable() {
		var obj = Instantiate(view) as GameObject;
		obj.transform.parent = transform;
		obj.transform.ResetLocalTransform();

		Level.current.collisionChannels.obstacles.AddLast(collider);
	}

	void OnDisable() {
		Level.current.collisionChannels.obstacles.Remove(collider);
	}

	public void OnCollisionEntered(BallSequenceElement other) {
		other.Destroy();
	}
}
