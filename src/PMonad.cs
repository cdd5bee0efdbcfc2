using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chain of steps run one after another over frames. An action is a step of no frames; an
/// IEnumerable step takes one frame per element; a delay waits in scaled time. Execute runs the
/// chain as a coroutine of one hidden runner object (created on demand, again if it was
/// destroyed): the first step starts at once, as StartCoroutine does.
/// </summary>
public class PMonad {
	class Runner : MonoBehaviour {}

	static Runner runner;

	readonly List<IEnumerable> steps = new List<IEnumerable>();
	IEnumerator running;

	public PMonad Add(Action action) {
		steps.Add(Once(action));
		return this;
	}

	public PMonad Add(IEnumerable steps) {
		this.steps.Add(steps);
		return this;
	}

	public PMonad AddDelay(float seconds) {
		steps.Add(Delay(seconds));
		return this;
	}

	public void Execute() {
		Stop();
		if (runner == null) {
			var host = new GameObject("PMonadRunner");
			UnityEngine.Object.DontDestroyOnLoad(host);
			runner = host.AddComponent<Runner>();
		}
		running = ToEnumerable().GetEnumerator();
		runner.StartCoroutine(running);
	}

	public void Stop() {
		if (running != null && runner != null)
			runner.StopCoroutine(running);
		running = null;
	}

	/// <summary>
	/// The whole chain as one sequence, one element a frame (steps added later still run).
	/// </summary>
	public IEnumerable ToEnumerable() {
		for (int i = 0; i < steps.Count; i++)
			foreach (var frame in steps[i])
				yield return null;
	}

	static IEnumerable Once(Action action) {
		action();
		yield break;
	}

	static IEnumerable Delay(float seconds) {
		for (float timer = 0; timer < seconds; timer += Time.deltaTime)
			yield return null;
	}
}
