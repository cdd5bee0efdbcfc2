using System;
using UnityEngine;

/// <summary>
/// A NURBS curve (control points, weights, degree, clamped knots) over the parameter 0..1.
/// </summary>
public class NURBSCurve {
	public readonly Vector3[] controlPoints;
	public readonly float[] weights;
	public readonly float[] knots;
	public readonly int degree;

	public NURBSCurve(Vector3[] controlPoints, float[] weights, int degree) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public Vector3 Evaluate(float t) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public Vector3 EvaluateDerivative(float t) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void Evaluate(float t, out Vector3 position, out Vector3 derivative) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
