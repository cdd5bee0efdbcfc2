using System;
using UnityEngine;

/// <summary>
/// A booster: Activate runs the GameAction on its object (Activated) and, when that completes,
/// raises Deactivated and calls back. Activating it again while active restarts the action; every
/// caller is called back once it completes.
/// </summary>
public class Booster : MonoBehaviour {
	public static event Action<Booster> Activated;
	public static event Action<Booster> Deactivated;

	public BoosterType boosterType;

	public bool isActive { get; private set; }

	Action onComplete;

	public void Activate(Action onComplete) {
		this.onComplete += onComplete;
		isActive = true;
		if (Activated != null)
			Activated(this);
		GetComponent<GameAction>().Activate(OnActionComplete);
	}

	void OnActionComplete() {
		isActive = false;
		var callback = onComplete;
		onComplete = null;
		if (Deactivated != null)
			Deactivated(this);
		if (callback != null)
			callback();
	}
}
