using System;
using UnityEngine;

/// <summary>
/// The path a ball chain rolls along: a NURBS curve through local control points (weights,
/// degree), measured by arc length.
/// </summary>
public class ComplexNURBS : AObject {
	public Vector3[] controlPoints;
	public float[] weights;
	public int degree = 3;

	public NURBSCurve curve {
		get { return null; } // TODO(impl)
	}

	/// <summary>
	/// Arc length of the curve.
	/// </summary>
	public float length {
		get { return 0; } // TODO(impl)
	}

	public Vector3 CalculatePointByDistance(float distance) {
		throw new NotImplementedException(); // TODO(impl)
	}

	/// <summary>
	/// The point of the curve nearest the given point.
	/// </summary>
	public Vector3 CalculateProjectionPoint(Vector3 point) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
