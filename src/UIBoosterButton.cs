/*
 * Drives one booster slot: it shows the player's stock, activates the booster on click and opens a
 * purchase popup when stock is empty. Setup binds the entry and player data, and UpdateData copies
 * the count from PlayerData. Update polls that count every frame and refreshes when it differs. It
 * also sets icon visibility and the recovery fill, and re-enables an unlocked button once the
 * booster is no longer active.
 */
using UnityEngine;
using System;
using System.Monads;

public class UIBoosterButton : AObject {

	public dfButton button;
	public dfSprite timerFill;
	public dfLabel countLabel;
	public dfControl countControl;
	public dfControl addBoostIcon;
	public dfTweenComponentBase highlightObject;

	public WindowType boosterPopup = WindowType.Boosters;
	public bool canShowPurchaseWindow = true;
	public float tweenDisplayDuration = 4.0f;

	private Booster booster;
	private BoosterInfo.BoosterEntry boosterEntry;

	private int count;

	private PlayerData playerData;

	private bool isEnabled;

	public void Setup(BoosterInfo.BoosterEntry boosterEntry, PlayerData playerData, bool isUnlocked) {
		this.playerData    = playerData;
		this.boosterEntry  = boosterEntry;
		this.isEnabled     = isUnlocked;
		// Recover keeps an existing booster and instantiates one from the entry only while the
		// field is still null.
		booster = booster.Recover(() => UnityEngine.Object.Instantiate(boosterEntry.booster) as Booster);
		button.BackgroundSprite = isUnlocked ? boosterEntry.icon : boosterEntry.lockedIcon;
		timerFill.SpriteName    = boosterEntry.icon;
		UpdateData();
	}

	public bool ContainsBoosterType(BoosterType boosterType) {
		return boosterEntry.booster.boosterType == boosterType;
	}

	public bool ContainsBooster(BoosterInfo.BoosterEntry boosterEntry) {
		return boosterEntry.booster == this.boosterEntry.booster;
	}

	public void Highlight() {
		highlightObject.gameObject.SetActive(true);
		highlightObject.Play();
		new PMonad()
			.AddDelay(tweenDisplayDuration)
			.Add(() => highlightObject.gameObject.SetActive(false))
			.Execute();
	}

	public void OnClick() {
		if (!button.IsEnabled) {
			return;
		}
		// Update re-enables an unlocked button even with zero stock, so a click here opens the
		// purchase popup rather than activating a booster.
		if (count == 0) {
			if (canShowPurchaseWindow) {
				WindowManager.GetWindow(boosterPopup)
					.Do(a => a.userData.OfType<UIPurchaseBooster>().Setup(boosterEntry))
					.Show(UpdateData);
			}
		} else {
			booster.Activate(() => {});
			count--;
			if (count > 0)
				button.Disable();
			countLabel.Text = count.ToString();
			playerData.UseBooster(booster.boosterType);
		}
	}

	void Update() {
		if (count != playerData.GetBoosterCount(booster.boosterType)) {
			UpdateData();
		}
		addBoostIcon.IsVisible = count <= 0 && isEnabled;
		countControl.IsVisible = isEnabled && !addBoostIcon.IsVisible;
		// Locked or stocked slots show no fill; otherwise the fill is one minus the recovery rate,
		// e.g. a rate of 0.25 gives 0.75.
		timerFill.FillAmount   = (count > 0 || !isEnabled) ? 0f : (1f - playerData.GetBoosterRecoveryRate(booster.boosterType));
		if (isEnabled && !booster.isActive && !button.IsEnabled) {
			button.Enable();
		}
	}

	private void UpdateData() {
		count = playerData.GetBoosterCount(booster.boosterType);
		countLabel.Text         = count.ToString();
		countControl.IsVisible  = isEnabled;
		button.IsEnabled        = isEnabled && count > 0 && !booster.isActive;
	}

}
