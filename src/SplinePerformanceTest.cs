/*
 * Run from the component's context menu, this times two ways of evaluating the curve over 1000
 * parameters from 1.0f.Random(). The first loop makes separate Evaluate and EvaluateDerivative
 * calls. The second makes one call that returns both through out parameters. Each log line shows
 * the average Stopwatch ticks per iteration.
 */
using System;
using UnityEngine;

public class SplinePerformanceTest : MonoBehaviour 
{
	public ComplexNURBS curve;

	[ContextMenu("Run test")]
	private void Run()
	{
		int count = 1000;

		Vector3 position, direction;

		System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
		timer.Start();
		for (int i = 0; i < count; i++)
		{
			float random = 1.0f.Random();
			position = this.curve.curve.Evaluate(random);
			direction = this.curve.curve.EvaluateDerivative(random);
		}
		timer.Stop();
		Debug.Log("Timer: "+((float)timer.ElapsedTicks / count));

		// Reset clears the first loop's ticks, so the second average covers only its own loop.
		timer.Reset();
		timer.Start();
		for (int i = 0; i < count; i++)
		{
			this.curve.curve.Evaluate(1.0f.Random(), out position, out direction);
		}
		timer.Stop();
		Debug.Log("Timer: "+((float)timer.ElapsedTicks / count));
	}
}
