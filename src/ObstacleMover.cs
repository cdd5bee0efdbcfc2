/*
 * Moves this object along a curve. The time curve maps elapsed seconds to a fraction of the
 * curve's length, which gives the point to place it at.
 */
using UnityEngine;

public class ObstacleMover : MonoBehaviour {
	public AnimationCurve movementTimeCurve;

	public ComplexNURBS movementCurve;

	float timer;

	void Update() {
		timer += Time.deltaTime;
		transform.position = movementCurve.CalculatePointByDistance(movementTimeCurve.Evaluate(timer) * movementCurve.length);
	}
}
