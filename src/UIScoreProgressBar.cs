using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The score bar of the game screen with its star markers.
/// </summary>
public class UIScoreProgressBar : MonoBehaviour {
	public dfSprite fill;
	public dfControl[] markers;

	public void SetProgress(float progress) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetMarkerValues(List<int> values) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
