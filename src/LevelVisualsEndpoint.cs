/*
 * Each frame sets every child animator's "Can Play" flag to whether the ball sequence is slowed
 * down.
 */
using UnityEngine;

public class LevelVisualsEndpoint : LevelVisualElement {
	[SerializeField]
	Animator[] animators;

	void Reset() {
		animators = GetComponentsInChildren<Animator>(true);
	}

	void Update() {
		foreach (Animator each in animators) {
			each.SetBool("Can Play", ballSequence.isSlowedDown);
		}
	}
}
