/*
 * Drives the started game through typed commands and direct calls to check lives recovery, the
 * lives window, asking friends for lives, coin purchases through the store, price formatting,
 * failed purchases and ads with none ready. Saved swaps in a PlayerData storage built from JSON,
 * so lives and the next recovery deadline can be set relative to now. Results are read back
 * through data, the log and the screen text.
 */
using System;
using System.IO;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>Issue 9: lives (job 9), coins and purchases (job 10), ads (job 13).</summary>
public class LivesPurchasesAdsTests : GameTest
{
	/// <summary>
	/// Read through the session on each use, so it always follows the current scene's player data.
	/// </summary>
	PlayerData data { get { return session.scene.playerData; } }

	/// <summary>Loads a saved game with these lives and the next life due that many minutes from now.</summary>
	void Saved(int lives, double minutes)
	{
		var saved = new PlayerData.DataStorage();
		// The deadline is local time in round-trip "o" form; a negative minutes value puts it in
		// the past, e.g. Saved(4, -1) means 4 lives with the next one due a minute ago.
		saved.Deserialize("{\"lives\":" + lives + ",\"livesRecoveryTime\":\"" + DateTime.Now.AddMinutes(minutes).ToString("o") + "\"}");
		data.SetDataStorage(saved);
	}

	static void Near(DateTime expected, DateTime actual)
	{
		// Thirty seconds either way allows for the real time that passes while the commands run.
		Assert.InRange((actual - expected).TotalSeconds, -30, 30);
	}

	[Fact]
	public void StartSpendsALifeThatComesBackWhenItsTimeHasPassed()
	{
		Run("click PlayButton", "click Level1", "click StartLevelButton");
		// Starting from a full 5 spends one, and the deadline is set 15 minutes out.
		Assert.Equal(4, data.GetLives());
		Near(DateTime.Now.AddMinutes(15), data.GetLivesRecoveryTime());
		Saved(4, -1);
		Run("wait 0.1");
		Assert.Equal(5, data.GetLives());
		Near(DateTime.Now, data.GetLivesRecoveryTime());
	}

	[Theory]
	[InlineData(1, -20, 3, 10)]   // time away counts toward several lives; the next one stays due from the last deadline
	[InlineData(1, 5, 1, 5)]      // not due yet
	[InlineData(4, -20, 5, 0)]    // full: the clock is set to now
	public void LivesRecoverFromTheSavedDeadline(int lives, double dueIn, int expected, double nextIn)
	{
		Saved(lives, dueIn);
		Run("wait 0.1");
		Assert.Equal(expected, data.GetLives());
		// First case traced with the 15-minute interval: the deadline 20 minutes ago gives a 2nd
		// life, the one 5 minutes ago a 3rd, and the next falls 10 minutes from now.
		Near(DateTime.Now.AddMinutes(nextIn), data.GetLivesRecoveryTime());
	}

	[Fact]
	public void StartWhileRecoveringKeepsTheRunningClock()
	{
		Saved(3, 5);
		Run("click PlayButton", "click Level1", "click StartLevelButton");
		Assert.Equal(2, data.GetLives());
		// The deadline stays 5 minutes out rather than restarting at 15.
		Near(DateTime.Now.AddMinutes(5), data.GetLivesRecoveryTime());
	}

	[Fact]
	public void LivesWindowGivesALifeForTheVideoAndRefills()
	{
		Saved(2, 5);
		Run("click PlayButton", "click MoreLivesButton", "click LifeForVideoButton");
		Assert.Equal(3, data.GetLives());
		Run("click RefillLivesButton");
		Assert.Equal(5, data.GetLives());
		Run("click LifeForVideoButton");
		// At 5 lives the video gives nothing more.
		Assert.Equal(5, data.GetLives());
	}

	[Fact]
	public void AskingFriendsSendsThemALivesRequest()
	{
		// Each parent of the test binary's directory is tried in turn until the sample graph file
		// is found there.
		for (var dir = AppContext.BaseDirectory; FacebookHost.graphPath == null; dir = Path.GetDirectoryName(dir))
		{
			var path = Path.Combine(dir, "stubs", "Facebook", "sample-graph.json");
			FacebookHost.graphPath = File.Exists(path) ? path : null;
		}
		Run("click PlayButton", "click LoginButton", "wait 1", "click MoreLivesButton", "click AskFriendsButton", "click Friend100002", "click AskLivesButton");
		Assert.True(Logged("[facebook] AppRequest 100002"));
		Assert.Contains("label FriendInvitedMark", Screen());
	}

	[Fact]
	public void CoinPacksShowTheStorePricesAndAPurchaseEndsUnpaid()
	{
		Run("click PlayButton", "click MoreCoinsButton", "click BuyCoinsButton");
		var screen = Screen();
		Assert.Contains("label CoinPackMediumAmount: \"250 coins\"", screen);
		Assert.Contains("label CoinPackMediumPrice: \"$1.99\"", screen);
		Run("click BuyCoinPackMedium");
		Assert.Contains("label TransactionFailedHeader: \"Transaction failed\"", Screen());
		// The purchase fails, so the coins stay at the starting 100.
		Assert.Equal(100, data.GetCoins());
	}

	[Fact]
	public void CoinsOpenedAgainOverItsPackPopupClosesBackToTheMap()
	{
		Run("click PlayButton", "click MoreCoinsButton", "click BuyCoinsButton", "click MoreCoinsButton", "wait 1", "click CoinsClose", "wait 1");
		var screen = Screen();
		Assert.DoesNotContain("window CoinsWindow", screen);
		Assert.Contains("window MapWindow", screen);
	}

	[Fact]
	public void APaidCoinPackGivesItsCoins()
	{
		Run("click PlayButton", "click MoreCoinsButton", "click BuyCoinsButton");
		// The flag is static; finally turns it off again even if the click throws, so later tests
		// see failing purchases.
		OpenIABHost.testPurchasesSucceed = true;
		try
		{
			Run("click BuyCoinPackMedium");
		}
		finally
		{
			OpenIABHost.testPurchasesSucceed = false;
		}
		// The starting 100 plus the medium pack's 250.
		Assert.Equal(350, data.GetCoins());
		Assert.DoesNotContain("PurchaseCoinPackWindow", Screen());
	}

	[Theory]
	[InlineData("USD", "$1.99")]
	[InlineData("EUR", "€1.99")]
	[InlineData("GBP", "1.99 GBP")]
	public void PackPriceShowsTheCurrencySymbolOrItsCode(string currency, string shown)
	{
		var pack = Session.Find("CoinPackSmall").GetComponent<UICoinsPack>();
		// USD and EUR show their symbol before the price; GBP shows the price followed by its
		// code.
		pack.Setup(session.scene.coinPackInfo.entries[0], "1.99", currency, () => { });
		Assert.Equal(shown, pack.price.Text);
	}

	/// <summary>Every purchase and request ends in TransactionFailed, with NoWifi offline; nothing is given.</summary>
	[Theory]
	[InlineData("coins", false, "Transaction failed")]
	[InlineData("ads", false, "Transaction failed")]
	[InlineData("full", false, "Transaction failed")]
	[InlineData("full", true, "No internet connection")]
	[InlineData("pack", true, "No internet connection")]
	[InlineData("video", true, "No internet connection")]
	[InlineData("ask", true, "No internet connection")]
	public void PurchasesAndRequestsEndInTransactionFailed(string path, bool offline, string header)
	{
		// The deadline 5 minutes out means no life recovers during the wait, so the final count of
		// 2 shows that nothing was given.
		Saved(2, 5);
		Run(offline ? "offline" : "online");
		bool failed = false;
		switch (path)
		{
			// Only this path calls Billing with a failure callback; the others report through the
			// window, which is why failed is expected just for coins.
			case "coins": Billing.current.PurchaseCoins(() => { }, () => failed = true); break;
			case "ads": Session.Find("DisableAdsButton").GetComponent<UIDisableAdsButton>().OnClick(); break;
			case "full": Run("click FullVersionButton", "click UnlockFullVersionButton"); break;
			case "pack": Run("click PlayButton", "click MoreCoinsButton", "click BuyCoinsButton"); break;
			case "video": Run("click PlayButton", "click MoreLivesButton", "click LifeForVideoButton"); break;
			// The window is shown directly, without logging in, so no friend is picked; the
			// request still must not be logged.
			case "ask": session.scene.windows["AskLivesWindow"].Show(); Run("click AskLivesButton"); break;
		}
		Run("wait 0.1");
		var screen = Screen();
		Assert.Contains("window TransactionFailedWindow", screen);
		Assert.Contains("label TransactionFailedHeader: \"" + header + "\"", screen);
		Assert.Contains(offline ? "label NoWifiIcon" : "label TransactionFailedIcon", screen);
		Assert.Equal(path == "coins", failed);
		Assert.DoesNotContain("PurchaseCoinPackWindow", screen);
		Assert.DoesNotContain("LivesWindow", screen);
		Assert.DoesNotContain("FullVersionUnlockWindow", screen);
		Assert.False(data.IsFullVersionUnlocked());
		Assert.Equal(100, data.GetCoins());
		Assert.Equal(2, data.GetLives());
		Assert.False(Logged("AppRequest"));
	}

	[Fact]
	public void AdSdksStartWithNoAdReady()
	{
		// The SDKs log their start while the game starts, which the log captured from the GameTest
		// constructor on.
		Assert.True(Logged("[moneytapp] init") && Logged("[ads] Unity Ads initialized") && Logged("[revmob] start"));
		Assert.False(AdsSdkController.CanShowVideo());
		Assert.False(AdsSdkController.CanShowFullscreen());
		Assert.False(session.scene.adsController.canShowVideo);
	}

	/// <summary>With no ad, every ad request that holds the game calls it on at once.</summary>
	[Theory]
	[InlineData("banner")]
	[InlineData("video")]
	[InlineData("revmob")]
	[InlineData("fullscreenVideo")]
	public void EveryAdRequestContinuesTheGame(string request)
	{
		int continued = 0;
		Action next = () => continued++;
		switch (request)
		{
			case "banner": AdsSdkController.ShowBanner(next); break;
			case "video": AdsSdkController.ShowVideo(next, () => { }); break;
			case "revmob": RevMobSdk.ShowBanner(next); break;
			case "fullscreenVideo": session.scene.adsController.ShowFullscreenVideo(next); break;
		}
		Run("wait 0.1");
		// Exactly one call: the continuation runs once, not zero times or twice.
		Assert.Equal(1, continued);
	}
}
