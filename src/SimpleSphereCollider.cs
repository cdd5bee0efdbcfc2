using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A sphere around the transform's position; userData is the component that owns it (by default
/// the ICollisionListener on this object or a parent). Tests are made in the XY plane, the view
/// plane, and only between enabled colliders. IntersectsContinuous sweeps the sphere from last
/// frame's position (or from where it was enabled).
/// </summary>
public class SimpleSphereCollider : MonoBehaviour {
	public float radius = 0.5f;
	public Component userData;

	private Vector3 lastPosition;

	/// <summary>
	/// The radius in world units (the larger of the x and y scales).
	/// </summary>
	public float worldRadius {
		get { Vector3 scale = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)); }
	}

	void Awake() {
		if (userData == null)
			userData = GetComponentInParent<ICollisionListener<BallSequenceElement>>() as Component;
	}

	void OnEnable() {
		lastPosition = transform.position;
	}

	void LateUpdate() {
		lastPosition = transform.position;
	}

	public IEnumerable<SimpleSphereCollider> IntersectsMany(IEnumerable<SimpleSphereCollider> others) {
		return others.Where(other => Live(other) && other.Gap(transform.position, transform.position) <= worldRadius);
	}

	public SimpleSphereCollider IntersectsContinuous(IEnumerable<SimpleSphereCollider> others) {
		return Nearest(others.Where(other => Live(other) && other.Gap(lastPosition, transform.position) <= worldRadius));
	}

	public SimpleCapsuleCollider IntersectsContinuous(IEnumerable<SimpleCapsuleCollider> others) {
		return Nearest(others.Where(other => Live(other) && other.Gap(lastPosition, transform.position) <= worldRadius));
	}

	/// <summary>
	/// Distance from the segment from-to to this sphere's surface.
	/// </summary>
	public float Gap(Vector2 from, Vector2 to) {
		return SegmentDistance(transform.position, transform.position, from, to) - worldRadius;
	}

	bool Live(Behaviour other) {
		return other != null && other != this && other.isActiveAndEnabled && isActiveAndEnabled;
	}

	/// <summary>
	/// The first one met on the way: nearest last frame's position.
	/// </summary>
	T Nearest<T>(IEnumerable<T> hits) where T : Component {
		return hits.OrderBy(each => (each.transform.position - lastPosition).sqrMagnitude).FirstOrDefault();
	}

	/// <summary>
	/// Distance between the segments a-b and c-d (either may be a point).
	/// </summary>
	public static float SegmentDistance(Vector2 a, Vector2 b, Vector2 c, Vector2 d) {
		if (Cross(b - a, c - a) * Cross(b - a, d - a) < 0 && Cross(d - c, a - c) * Cross(d - c, b - c) < 0)
			return 0;
		return Mathf.Min(Mathf.Min(PointDistance(a, c, d), PointDistance(b, c, d)), Mathf.Min(PointDistance(c, a, b), PointDistance(d, a, b)));
	}

	static float PointDistance(Vector2 point, Vector2 a, Vector2 b) {
		Vector2 ab = b - a;
		float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(point - a, ab) / ab.sqrMagnitude) : 0;
		return Vector2.Distance(point, a + ab * t);
	}

	static float Cross(Vector2 u, Vector2 v) {
		return u.x * v.y - u.y * v.x;
	}
}
