/*
 * Draws a gizmo sphere at the curve's projection of this object's position.
 */
using UnityEngine;

public class TestProjection : MonoBehaviour {

	public ComplexNURBS curve;

	private void OnDrawGizmos() {
		if (curve != null) {
			Gizmos.DrawSphere(curve.CalculateProjectionPoint(transform.position), 1f);
		}
	}

}
