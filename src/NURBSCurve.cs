using UnityEngine;

/// <summary>
/// A NURBS curve (control points, weights, degree, clamped uniform knots) over the parameter 0..1,
/// evaluated with the Cox–de Boor recursion.
/// </summary>
public class NURBSCurve {
	public readonly Vector3[] controlPoints;
	public readonly float[] weights;
	public readonly float[] knots;
	public readonly int degree;

	/// <summary>
	/// Needs two control points or more; missing weights are 1 and the degree is kept below the
	/// point count.
	/// </summary>
	public NURBSCurve(Vector3[] controlPoints, float[] weights, int degree) {
		int count = controlPoints.Length;
		this.controlPoints = controlPoints;
		this.weights = new float[count];
		for (int i = 0; i < count; i++)
			this.weights[i] = weights != null && i < weights.Length ? weights[i] : 1f;
		this.degree = Mathf.Max(1, Mathf.Min(degree, count - 1));

		// Clamped: degree + 1 zeros and ones at the ends, the inner knots evenly spaced.
		knots = new float[count + this.degree + 1];
		for (int i = 0; i < knots.Length; i++)
			knots[i] = Mathf.Clamp01((float)(i - this.degree) / (count - this.degree));
	}

	public Vector3 Evaluate(float t) {
		Vector3 position, derivative;
		Evaluate(t, out position, out derivative);
		return position;
	}

	public Vector3 EvaluateDerivative(float t) {
		Vector3 position, derivative;
		Evaluate(t, out position, out derivative);
		return derivative;
	}

	/// <summary>
	/// The point at t and the derivative by t (quotient rule over the weighted sums).
	/// </summary>
	public void Evaluate(float t, out Vector3 position, out Vector3 derivative) {
		float[] lower, basis;
		Basis(Mathf.Clamp01(t), out lower, out basis);

		Vector3 sum = Vector3.zero, sumDerivative = Vector3.zero;
		float weight = 0, weightDerivative = 0;
		for (int i = 0; i < controlPoints.Length; i++) {
			float n = basis[i] * weights[i];
			float dn = degree * (Ratio(lower[i], knots[i + degree] - knots[i]) - Ratio(lower[i + 1], knots[i + degree + 1] - knots[i + 1])) * weights[i];
			sum += controlPoints[i] * n;
			weight += n;
			sumDerivative += controlPoints[i] * dn;
			weightDerivative += dn;
		}

		position = sum / weight;
		derivative = (sumDerivative - position * weightDerivative) / weight;
	}

	/// <summary>
	/// Every basis function of degree - 1 (lower) and of the curve's degree at t, built up from
	/// degree 0 by the Cox–de Boor recursion.
	/// </summary>
	void Basis(float t, out float[] lower, out float[] basis) {
		int count = knots.Length - 1;
		basis = new float[count];

		// Degree 0: the span holding t; t = 1 belongs to the last non-empty span.
		int span = count - 1;
		while (span > 0 && !(knots[span] <= t && knots[span] < knots[span + 1]))
			span--;
		basis[span] = 1;

		lower = basis;
		for (int k = 1; k <= degree; k++) {
			var next = new float[count];
			for (int i = 0; i < count - k; i++)
				next[i] = Ratio(t - knots[i], knots[i + k] - knots[i]) * basis[i] + Ratio(knots[i + k + 1] - t, knots[i + k + 1] - knots[i + 1]) * basis[i + 1];
			lower = basis;
			basis = next;
		}
	}

	static float Ratio(float a, float b) {
		return b == 0 ? 0 : a / b;
	}
}
