using UnityEngine;
using System.Monads;

public class UIAdsDisableScreenController : WindowEventListener {

	public PlayerData playerData;
	public dfButton purchaseButton;
	public dfLabel adsLabel;
	public string adsText;

	public static bool shouldShow = false;

	/// <summary>
	/// Refreshes the label in the editor whenever inspector values change; adsText must contain a
	/// {0} placeholder for the reward.
	/// </summary>
	void OnValidate() {
		adsLabel.Text = string.Format(adsText, playerData.adsDisableReward);
	}

	void Awake() {
		purchaseButton.Click += PurchaseButtonOnClick;
	}

	/// <summary>
	/// Unless shouldShow is set, this screen closes itself as soon as it is about to appear.
	/// </summary>
	public override void OnWillAppear() {
		if (!shouldShow)
			WindowManager.Back();
	}

	private void PurchaseButtonOnClick(dfControl control, dfMouseEventArgs mouseEvent) {
		// Only the success callback closes the window; on failure the screen stays open.
		Billing.current.PurchaseAdsDisable(
			() => {
				WindowManager.Back();
			},
			() => {}
		);
	}

}
