using System;
using UnityEngine;

/// <summary>
/// Runs its actions one after another: the next starts when the previous completes.
/// </summary>
public class GameActionExecutionChain : MonoBehaviour {
	public GameAction[] actions;

	public void Activate() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
