using UnityEngine;

/// <summary>
/// Runs its actions one after another: the next starts when the previous completes. Without a
/// list set, the GameActions of its object and children run in their order there.
/// </summary>
public class GameActionExecutionChain : MonoBehaviour {
	public GameAction[] actions;

	public void Activate() {
		if (actions == null || actions.Length == 0)
			actions = GetComponentsInChildren<GameAction>();
		Run(0);
	}

	void Run(int index) {
		if (this != null && index < actions.Length)
			actions[index].Activate(() => Run(index + 1));
	}
}
