/*
 * Sweeps a texture-offset highlight across the renderer once each time Activate is called. The
 * loop runs through a PMonad started in OnEnable and stopped in OnDisable. The renderer stays
 * hidden while the loop is idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Monads;

public class SpecularScroll : MonoBehaviour {

	public float delay = 1;
	public AnimationCurve timeCurve;
	public float speed = 4;
	public float startingOffset = 0.5f;

	public Ball ball;

	private bool shouldScroll;

	private PMonad pMonad;

	void OnEnable()
	{
		pMonad = new PMonad().Add(DoSpecularScroll());
		pMonad.Execute();
	}

	void OnDisable()
	{
		pMonad.Stop();
	}

	public void Activate()
	{
		shouldScroll = true;
	}

	IEnumerable DoSpecularScroll()
	{
		while(true)
		{
			renderer.enabled = shouldScroll;

			if(shouldScroll)
			{
				var timer = 0f;

				while(timer <= 1f)
				{
					// The sweep lasts about 1/speed seconds; speed 4 finishes it in roughly 0.25
					// s.
					timer += Time.deltaTime * speed;

					var offset = renderer.material.mainTextureOffset;
					offset.x = timeCurve.Evaluate(timer) + startingOffset;
					renderer.material.mainTextureOffset = offset;

					yield return null;
				}

				var delayTimer = delay;

				while(shouldScroll && (delayTimer -= Time.deltaTime) > 0)
				{
					yield return null;
				}
			}

			// Clearing the flag means one Activate call produces one sweep, and calls made during
			// a sweep are absorbed by it.
			shouldScroll = false;

			yield return null;
		}
	}
}
