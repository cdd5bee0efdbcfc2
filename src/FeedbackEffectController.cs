using System;
using UnityEngine;

/// <summary>
/// Praises good shots: a chain of at least minChainLength balls, or a chain formed by reconnection, shows a text of
/// texts (the longer the chain, the later the text) on label for displayDuration seconds and raises
/// FeedbackDisplayed.
/// </summary>
public class FeedbackEffectController : MonoBehaviour {
	public static event Action FeedbackDisplayed;

	public dfLabel label;
	public string[] texts = { "Good!", "Great!", "Excellent!" };
	public int minChainLength = 5;
	public float displayDuration = 1f;

	PMonad hiding;

	void Awake() {
		GlobalEvents.OnBallChainComplete.Register(this, (balls, pivot, formed) => {
			if (formed && balls.Length >= minChainLength)
				Display(balls.Length - minChainLength);
		});
		GlobalEvents.OnReconnectedBallChainComplete.Register(this, (balls, pivot, formed) => {
			if (formed)
				Display(texts.Length - 1);
		});
	}

	void Display(int strength) {
		if (label != null && texts.Length > 0) {
			label.Text = texts[Mathf.Min(strength, texts.Length - 1)];
			label.IsVisible = true;
			if (hiding != null)
				hiding.Stop();
			(hiding = new PMonad().AddDelay(displayDuration).Add(() => label.IsVisible = false)).Execute();
		}
		if (FeedbackDisplayed != null)
			FeedbackDisplayed();
	}
}
