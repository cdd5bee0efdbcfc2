/*
 * Listens to game, billing, UI, session and social events and turns each one into a call on
 * Statistics.instance, adding the current level index where the report takes one. Register and
 * Unregister attach and detach all listeners together. They run at Awake and OnDestroy, and also
 * whenever statistics are enabled or disabled through GlobalEvents. The latest powerup list is
 * cached, and its types are reported at each level load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StatisticsEventAggregator : MonoBehaviour
{
	public PlayerData playerData;

	/// <summary>
	/// Holds the list from the latest OnPowerupListChange. It stays null until the first change
	/// arrives.
	/// </summary>
	private IEnumerable<PowerupInfo.PowerupEntry> powerupEntries;
	/// <summary>
	/// Read on every report rather than cached, so whichever Statistics.instance exists at that
	/// moment receives the call.
	/// </summary>
	private Statistics statistics { get { return Statistics.instance; } }

	/// <summary>
	/// Set only in LevelWasLoaded, so any report before the first level load carries 0. A restart
	/// reuses the index of the last loaded level.
	/// </summary>
	private int levelIndex;

	private void Awake()
	{
		GlobalEvents.OnStatisticsEnable.Register(this, Register);
		GlobalEvents.OnStatisticsDisable.Register(this, Unregister);

		Register();
	}

	private void OnDestroy()
	{
		GlobalEvents.OnStatisticsEnable.Unregister(Register);
		GlobalEvents.OnStatisticsDisable.Unregister(Unregister);

		Unregister();
	}

	private void Register()
	{
		GlobalEvents.OnPowerupListChange.Register(this, OnPowerupListChange);
		GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
		GlobalEvents.OnGameWon.Register(this, OnGameWon);
		GlobalEvents.OnGameLost.Register(this, OnGameLost);
		GlobalEvents.OnGameStarted.Register(this, OnGameStart);
		GlobalEvents.OnGameRestart.Register(this, OnGameRestart);
		PlayerData.KeyPurchased += OnKeyPurchased;
		PlayerData.BoosterAdded += PlayerDataOnBoosterAdded;
		Booster.Activated += OnActivated;
		UIDescriptionListBuilder.Displayed += OnPowerupDescriptionDisplayed;
		UIRecipeTutorial.Shown += OnUIRecipeTutorialShow;
		FortumoBilling.SmsSent += OnFortumoSmsSent;
		Billing.CoinPackPurchased += BillingOnCoinPackPurchased;
		Billing.InfiniteLivesPurchased += BillingOnInfiniteLivesPurchased;
		Billing.FullVersionPurchased += BillingOnFullVersionPurchased;
		SessionTimeLogger.SessionFinished += OnSessionFinished;
		SocialNetwork.LoggedIn += OnLoggedIn;
	}

	private void Unregister()
	{
		GlobalEvents.OnPowerupListChange.Unregister(OnPowerupListChange);
		GlobalEvents.OnLevelWasLoaded.Unregister(LevelWasLoaded);
		GlobalEvents.OnGameWon.Unregister(OnGameWon);
		GlobalEvents.OnGameLost.Unregister(OnGameLost);
		GlobalEvents.OnGameStarted.Unregister(OnGameStart);
		GlobalEvents.OnGameRestart.Unregister(OnGameRestart);
		PlayerData.KeyPurchased -= OnKeyPurchased;
		PlayerData.BoosterAdded -= PlayerDataOnBoosterAdded;
		Booster.Activated -= OnActivated;
		UIDescriptionListBuilder.Displayed -= OnPowerupDescriptionDisplayed;
		UIRecipeTutorial.Shown -= OnUIRecipeTutorialShow;
		FortumoBilling.SmsSent -= OnFortumoSmsSent;
		Billing.CoinPackPurchased -= BillingOnCoinPackPurchased;
		Billing.InfiniteLivesPurchased -= BillingOnInfiniteLivesPurchased;
		Billing.FullVersionPurchased -= BillingOnFullVersionPurchased;
		SessionTimeLogger.SessionFinished -= OnSessionFinished;
		SocialNetwork.LoggedIn -= OnLoggedIn;
	}

	private void BillingOnFullVersionPurchased(Billing billing)
	{
		statistics.ReportInAppPurchaseEvent(Statistics.InAppPurchaseEventType.FullVersion);
	}

	/// <summary>
	/// An unlock key bought through PlayerData is reported as a level pack unlock.
	/// </summary>
	private void OnKeyPurchased(PlayerData playerData)
	{
		statistics.ReportInAppPurchaseEvent(Statistics.InAppPurchaseEventType.UnlockPack);
	}

	private void BillingOnInfiniteLivesPurchased(Billing billing)
	{
		statistics.ReportInAppPurchaseEvent(Statistics.InAppPurchaseEventType.InfiniteLives);
	}

	/// <summary>
	/// The pack size is passed on so the statistics side can tell pack sizes apart.
	/// </summary>
	private void BillingOnCoinPackPurchased(Billing billing, Billing.CoinPackSize coinPackSize)
	{
		statistics.ReportInAppPurchaseEvent(Statistics.InAppPurchaseEventType.CoinPack, coinPackSize);
	}

	/// <summary>
	/// Showing the recipe tutorial is reported as the plates info popup tech event.
	/// </summary>
	private void OnUIRecipeTutorialShow()
	{
		statistics.ReportTechEvent(Statistics.TechEvent.PlatesInfoPopup);
	}

	private void OnFortumoSmsSent(FortumoBilling fortumoBilling)
	{
		statistics.ReportTechEvent(Statistics.TechEvent.SMS);
	}

	private void OnPowerupDescriptionDisplayed(UIDescriptionListBuilder uiDescriptionListBuilder)
	{
		statistics.ReportTechEvent(Statistics.TechEvent.PowerupInfoPopup);
	}

	private void OnGameRestart()
	{
		statistics.ReportProgressEvent(Statistics.ProgressEvent.Retry, levelIndex);
	}

	private void OnGameStart()
	{
		statistics.ReportProgressEvent(Statistics.ProgressEvent.Start, levelIndex);
	}

	private void OnGameLost()
	{
		statistics.ReportProgressEvent(Statistics.ProgressEvent.Lose, levelIndex);
	}

	private void OnGameWon()
	{
		statistics.ReportProgressEvent(Statistics.ProgressEvent.Win, levelIndex);
	}

	private void OnActivated(Booster booster)
	{
		// An activation with BoosterType.None is not counted as a use. Purchases reported through
		// PlayerDataOnBoosterAdded have no such filter.
		if (booster.boosterType != BoosterType.None)
		{
			statistics.ReportBoosterEvent(booster.boosterType, Statistics.BoosterEventType.Use, levelIndex);
		}
	}

	private void PlayerDataOnBoosterAdded(BoosterType boosterType)
	{
		statistics.ReportBoosterEvent(boosterType, Statistics.BoosterEventType.Purchase, levelIndex);
	}

	private void LevelWasLoaded(LevelInfo levelInfo)
	{
		// The index is updated before the powerup check, so an empty or missing list still records
		// the new level.
		levelIndex = LevelInfoManager.instance.GetLevelIndex(levelInfo);
		// This also covers the case where no powerup list has arrived yet.
		if (powerupEntries.IsNullOrEmpty())
		{
			return;
		}

		// Reports the types from the cached list, which is the one from the latest
		// OnPowerupListChange, not a list read at load time.
		powerupEntries
			.Select(each => each.powerupType)
			.MapImmediate(statistics.ReportPowerupEvent);
	}


	private void OnPowerupListChange(IEnumerable<PowerupInfo.PowerupEntry> powerupEntries)
	{
		this.powerupEntries = powerupEntries;
	}

	private void OnSessionFinished(int seconds)
	{
		statistics.ReportSessionTime(seconds);
	}

	private void OnLoggedIn()
	{
		// Only a first-time login is reported, tagged with the level index current at the moment
		// of login.
		if (SocialNetwork.current.isFirstTimeLogin)
		{
			this.statistics.ReportSocialNetworkFirstTimeLogin(levelIndex);
		}
	}
}
