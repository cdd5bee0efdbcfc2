/*
 * Hides its control once ads are disabled, rechecking at start and after either purchase callback.
 */
using UnityEngine;

public class UIDisableAdsButton : MonoBehaviour {

	public dfControl control;

	private void Start() {
		UpdateState();
	}

	public void OnClick() {
		Billing.current.PurchaseAdsDisable(UpdateState, UpdateState);
	}

	private void UpdateState() {
		control.IsVisible = !AdsController.AdsDisabled;
	}

}
