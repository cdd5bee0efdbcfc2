using System;
using UnityEngine;

/// <summary>
/// Shows the praise effects of good shots; raises FeedbackDisplayed.
/// </summary>
public class FeedbackEffectController : MonoBehaviour {
	public static event Action FeedbackDisplayed;
}
