using UnityEngine;

/// <summary>
/// A capsule through the transform's position along its `up` (height end to end, caps included);
/// userData is the component that owns it (by default the ICollisionListener on this object or a
/// parent: Obstacle registers its own). A capsule without one is a bumper: it sits in the level's
/// bumpers while enabled. Tests are made in the XY plane.
/// </summary>
public class SimpleCapsuleCollider : MonoBehaviour {
	public float radius = 0.5f;
	public float height = 2f;
	public Component userData;

	private LevelCollisionChannels channels;

	public float worldRadius {
		get { return radius * Mathf.Abs(transform.lossyScale.x); }
	}

	void Awake() {
		if (userData == null)
			userData = GetComponentInParent<ICollisionListener<BallSequenceElement>>() as Component;
	}

	void OnEnable() {
		if (userData == null && Level.current != null)
			(channels = Level.current.collisionChannels).bumpers.AddLast(this);
	}

	void OnDisable() {
		if (channels != null)
			channels.bumpers.Remove(this);
		channels = null;
	}

	public bool Intersects(SimpleSphereCollider sphere) {
		return isActiveAndEnabled && sphere.isActiveAndEnabled && Gap(sphere.transform.position, sphere.transform.position) <= sphere.worldRadius;
	}

	/// <summary>
	/// Distance from the segment from-to to this capsule's surface.
	/// </summary>
	public float Gap(Vector2 from, Vector2 to) {
		Vector3 half = transform.up * Mathf.Max(0, height / 2 * Mathf.Abs(transform.lossyScale.y) - worldRadius);
		return SimpleSphereCollider.SegmentDistance(transform.position + half, transform.position - half, from, to) - worldRadius;
	}
}
