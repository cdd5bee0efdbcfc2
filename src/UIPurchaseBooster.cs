using UnityEngine;

/// <summary>
/// Controller of the Boosters window (its userData): shows the booster set up here and buys one
/// with coins. Without enough coins the click opens the Coins window instead.
/// </summary>
public class UIPurchaseBooster : MonoBehaviour {
	public PlayerData playerData;
	public Window window;
	public dfSprite icon;
	public dfLabel nameLabel;
	public UIPurchaseBoosterButton purchaseButton;
	/// <summary>
	/// {0} is the price.
	/// </summary>
	public string priceFormat = "{0}";

	private BoosterInfo.BoosterEntry boosterEntry;

	private void Awake() {
		purchaseButton.root.Click += (control, eventArgs) => Purchase();
	}

	public void Setup(BoosterInfo.BoosterEntry boosterEntry) {
		this.boosterEntry = boosterEntry;
		icon.SpriteName = boosterEntry.icon;
		nameLabel.Text = boosterEntry.name;
		purchaseButton.price.Text = string.Format(priceFormat, boosterEntry.price);
	}

	private void Purchase() {
		if (boosterEntry.booster == null) {
			return;
		}
		if (!playerData.SpendCoins(boosterEntry.price)) {
			WindowManager.GetWindow(WindowType.Coins).Show();
			return;
		}
		playerData.AddBooster(boosterEntry.booster.boosterType, 1, true);
		window.Hide();
	}
}
