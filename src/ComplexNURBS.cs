using UnityEngine;

/// <summary>
/// The path a ball chain rolls along: a NURBS curve through local control points (weights,
/// degree), measured by arc length. Distances are world units along the curve (the transform's
/// uniform scale applied); they are sampled once, on first use.
/// </summary>
public class ComplexNURBS : AObject {
	public Vector3[] controlPoints;
	public float[] weights;
	public int degree = 3;

	private NURBSCurve nurbs;
	private Vector3[] samples;
	private float[] arcLengths;

	public NURBSCurve curve {
		get {
			if (nurbs == null)
				Sample();
			return nurbs;
		}
	}

	/// <summary>
	/// Arc length of the curve.
	/// </summary>
	public float length {
		get { return localLength * transform.lossyScale.x; }
	}

	/// <summary>
	/// The point `distance` along the curve from its start (clamped to the curve).
	/// </summary>
	public Vector3 CalculatePointByDistance(float distance) {
		float local = Mathf.Clamp(distance / transform.lossyScale.x, 0, localLength);
		int low = 0, high = arcLengths.Length - 1;
		while (high - low > 1) {
			int middle = (low + high) / 2;
			if (arcLengths[middle] < local) low = middle; else high = middle;
		}
		float span = arcLengths[high] - arcLengths[low];
		float t = (low + (span > 0 ? (local - arcLengths[low]) / span : 0)) / (arcLengths.Length - 1);
		return transform.TransformPoint(curve.Evaluate(t));
	}

	/// <summary>
	/// The point of the curve nearest the given point.
	/// </summary>
	public Vector3 CalculateProjectionPoint(Vector3 point) {
		NURBSCurve shape = curve;
		Vector3 local = transform.InverseTransformPoint(point);

		// The nearest sample, then a ternary search between its neighbours.
		int nearest = 0;
		for (int i = 1; i < samples.Length; i++)
			if ((samples[i] - local).sqrMagnitude < (samples[nearest] - local).sqrMagnitude)
				nearest = i;
		float last = samples.Length - 1, low = Mathf.Max(0, nearest - 1) / last, high = Mathf.Min(last, nearest + 1) / last;
		for (int i = 0; i < 30; i++) {
			float a = low + (high - low) / 3, b = high - (high - low) / 3;
			if ((shape.Evaluate(a) - local).sqrMagnitude < (shape.Evaluate(b) - local).sqrMagnitude) high = b; else low = a;
		}
		return transform.TransformPoint(shape.Evaluate((low + high) / 2));
	}

	float localLength {
		get { return curve == null ? 0 : arcLengths[arcLengths.Length - 1]; }
	}

	void Sample() {
		nurbs = new NURBSCurve(controlPoints, weights, degree);
		int count = Mathf.Max(64, controlPoints.Length * 32);
		samples = new Vector3[count + 1];
		arcLengths = new float[count + 1];
		for (int i = 0; i <= count; i++) {
			samples[i] = nurbs.Evaluate((float)i / count);
			if (i > 0)
				arcLengths[i] = arcLengths[i - 1] + Vector3.Distance(samples[i], samples[i - 1]);
		}
	}
}
