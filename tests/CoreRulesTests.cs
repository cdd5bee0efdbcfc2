/*
 * Checks three engine rules without the start screen: AutoReleaseEvent calls tied to owner
 * components, PMonad step chains that wait in scaled time and can be stopped, and ComplexNURBS
 * measuring and projecting along its arc. Dispose restores the time scale and resets EngineHost,
 * so a test that zeroes the scale does not leak into the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules under every job: the game's events, its step chains and its curve.</summary>
public class CoreRulesTests : IDisposable
{
	public void Dispose()
	{
		Time.timeScale = 1;
		EngineHost.Reset();
	}

	static Component Owner(string name)
	{
		// Destroying the returned component's GameObject is how the event test removes every
		// handler registered with that owner.
		return new GameObject(name).AddComponent<Rotator>();
	}

	[Fact]
	public void EventsDropDestroyedOwnersAndTakeChangesMadeDuringACallFromTheNextCall()
	{
		var calls = new List<string>();
		var gameEvent = new AutoReleaseEvent();
		Action late = () => calls.Add("late");
		Action removed = () => calls.Add("removed");
		var first = Owner("first");
		gameEvent.Register(first, () => calls.Add("first"));
		gameEvent.Register(Owner("second"), () =>
		{
			calls.Add("second");
			gameEvent.Unregister(removed);
			gameEvent.Register(first, late);
		});
		gameEvent.Register(Owner("third"), removed);

		gameEvent.Call();
		Assert.Equal(new[] { "first", "second" }, calls);

		calls.Clear();
		// late was registered with first as its owner, so destroying first drops both of first's
		// handlers and the second call shows only second.
		UnityEngine.Object.DestroyImmediate(first.gameObject);
		gameEvent.Call();
		Assert.Equal(new[] { "second" }, calls);
	}

	[Fact]
	public void StepChainsRunInOrderWaitInScaledTimeAndStop()
	{
		var calls = new List<string>();
		var chain = new PMonad().Add(() => calls.Add("start")).AddDelay(1).Add(() => calls.Add("after delay"));
		var stopped = new PMonad().AddDelay(0.5f).Add(() => calls.Add("stopped"));
		chain.Execute();
		stopped.Execute();
		Assert.Equal(new[] { "start" }, calls);

		stopped.Stop();
		// Over 0.6 s at scale 1, the stopped chain's 0.5 s delay would have ended and chain has
		// 0.4 s left; the next second at scale 0 adds no scaled time.
		EngineHost.Step(0.6f);
		Time.timeScale = 0;
		EngineHost.Step(1);
		Assert.Equal(new[] { "start" }, calls);

		Time.timeScale = 1;
		// 0.5 s more covers the remaining 0.4 s, so the step after the delay runs once.
		EngineHost.Step(0.5f);
		Assert.Equal(new[] { "start", "after delay" }, calls);
	}

	[Fact]
	public void CurveIsMeasuredAndProjectedAlongItsArc()
	{
		// The rational quadratic quarter of the unit circle: exact only when the weights are used.
		var curve = new GameObject("Curve").AddComponent<ComplexNURBS>();
		curve.degree = 2;
		curve.controlPoints = new[] { new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) };
		curve.weights = new[] { 1, (float)Math.Sqrt(0.5), 1 };
		var diagonal = (float)Math.Sqrt(0.5);

		Assert.Equal(Mathf.PI / 2, curve.length, 2);
		// Half of the π/2 arc length lands at 45°, the point (√½, √½).
		AssertNear(new Vector3(diagonal, diagonal, 0), curve.CalculatePointByDistance(Mathf.PI / 4));
		AssertNear(new Vector3(0, 1, 0), curve.CalculatePointByDistance(curve.length));
		// (2, 2) lies on the 45° ray, so its nearest point on the arc is that same diagonal point.
		AssertNear(new Vector3(diagonal, diagonal, 0), curve.CalculateProjectionPoint(new Vector3(2, 2, 0)));
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}
}
