using System;
using UnityEngine;

/// <summary>
/// A booster: Activate runs the GameAction on its object and calls back when it completes.
/// </summary>
public class Booster : MonoBehaviour {
	public static event Action<Booster> Activated;
	public static event Action<Booster> Deactivated;

	public BoosterType boosterType;

	public bool isActive { get; private set; }

	public void Activate(Action onComplete) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
