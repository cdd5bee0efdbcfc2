using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The score bar of the game screen: fill shows the progress (1 = the last marker value) and each star marker sits
/// along the fill at its value. The markers are siblings of the fill.
/// </summary>
public class UIScoreProgressBar : MonoBehaviour {
	public dfSprite fill;
	public dfControl[] markers;

	public void SetProgress(float progress) {
		fill.FillAmount = Mathf.Clamp01(progress);
	}

	public void SetMarkerValues(List<int> values) {
		float max = values.Last();
		for (int i = 0; i < markers.Length && i < values.Count; i++) {
			var position = markers[i].RelativePosition;
			position.x = fill.RelativePosition.x + fill.Width * (max > 0 ? values[i] / max : 1f) - markers[i].Width * 0.5f;
			markers[i].RelativePosition = position;
		}
	}
}
