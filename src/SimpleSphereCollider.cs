using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sphere around the transform's position; userData is the component that owns it.
/// IntersectsContinuous sweeps the sphere from last frame's position.
/// </summary>
public class SimpleSphereCollider : MonoBehaviour {
	public float radius = 0.5f;
	public Component userData;

	public IEnumerable<SimpleSphereCollider> IntersectsMany(IEnumerable<SimpleSphereCollider> others) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public SimpleSphereCollider IntersectsContinuous(IEnumerable<SimpleSphereCollider> others) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public SimpleCapsuleCollider IntersectsContinuous(IEnumerable<SimpleCapsuleCollider> others) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
