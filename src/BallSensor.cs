using System;
using UnityEngine;

/// <summary>
/// While enabled, destroys the owned chain elements under its sphere (the electric finger).
/// </summary>
public class BallSensor : MonoBehaviour {
	public SimpleSphereCollider sphereCollider;

	private void Update() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
