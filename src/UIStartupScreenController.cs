/*
 * Hides the full-version unlock button once the player's data says it is unlocked.
 */
using UnityEngine;

public class UIStartupScreenController : MonoBehaviour
{
	public PlayerData playerData;
	public dfControl fullVersionUnlockButton;

	private void OnEnable()
	{
		fullVersionUnlockButton.IsVisible = !playerData.IsFullVersionUnlocked();
	}
}
