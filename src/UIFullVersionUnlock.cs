/*
 * Starts a full version purchase on click and keeps the button disabled until either callback
 * re-enables it; the second callback also hides the full version window.
 */
using UnityEngine;

public class UIFullVersionUnlock : MonoBehaviour {

	public PlayerData playerData;
	public dfControl button;

	private void OnEnable() {
		button.Enable();
		button.Click += ButtonOnClick;
	}

	private void OnDisable() {
		button.Click -= ButtonOnClick;
	}

	private void ButtonOnClick(dfControl control, dfMouseEventArgs mouseEvent) {
		button.Disable();
		Billing.current.PurchaseFullVersion(() => {
			button.Enable();
		}, () => {
			button.Enable();
			WindowManager.GetWindow(WindowType.FullVersionUnlock).Hide();
		});
	}

}
