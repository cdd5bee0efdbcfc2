using System;
using UnityEngine;

/// <summary>
/// A capsule through the transform's position along its `up`; userData is the component that owns
/// it.
/// </summary>
public class SimpleCapsuleCollider : MonoBehaviour {
	public float radius = 0.5f;
	public float height = 2f;
	public Component userData;

	public bool Intersects(SimpleSphereCollider sphere) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
