using System;
using System.Linq;
using OnePF;
using UnityEngine;

/// <summary>
/// The shop part of the scene: the player's data and its keepers (saving, level unlocks, lives, booster
/// recovery, lose help), the Google Play store with the coin packs and the store's prices, the ads components
/// (they never have an ad) and the shop windows: Boosters, Coins, PurchaseCoinPack, TransactionFailed,
/// TransactionSuccessful, Lives, FullVersionUnlock, AdsDisable. WireShop puts the coins and lives on the map.
/// </summary>
public partial class GameScene
{
	static readonly int[] PackCoins = { 100, 250, 600, 1300, 3000, 7000 };
	static readonly string[] PackPrices = { "0.99", "1.99", "4.99", "9.99", "19.99", "49.99" };

	public LivesController livesController;
	public AdsController adsController;
	BoosterRecoveryController boosterRecovery;
	LoseHelpController loseHelp;

	partial void BuildShop()
	{
		var keeper = Object("PlayerData");
		playerData = Add<PlayerData>(keeper);
		localDataStorage = Add<LocalDataStorage>(keeper, each => each.playerData = playerData);
		Add<LevelUnlockController>(keeper, each => each.playerData = playerData);
		livesController = Add<LivesController>(keeper, each => each.playerData = playerData);
		boosterRecovery = Add<BoosterRecoveryController>(keeper, each => each.playerData = playerData);
		loseHelp = Add<LoseHelpController>(keeper, each => each.playerData = playerData);
		BuildStore();
		BuildAds();
		BuildShopWindows();
		BuildLivesWindow();
	}

	partial void WireShop()
	{
		boosterRecovery.boosterInfo = boosterInfo;
		loseHelp.boosterInfo = boosterInfo;
		ShopBar(((DFWindow)windows["MapWindow"]).windowControl);
	}

	/// <summary>
	/// The coin packs, the store console's product list (what OpenIAB answers price queries with) and the
	/// Google Play billing.
	/// </summary>
	void BuildStore()
	{
		var sizes = (Billing.CoinPackSize[])Enum.GetValues(typeof(Billing.CoinPackSize));
		coinPackInfo = Asset<CoinPackInfo>("CoinPackInfo", info => info.entries = sizes.Select(size => new CoinPackInfo.CoinPackEntry
		{
			packSize = size,
			amount = PackCoins[(int)size],
			icon = new Texture2D(64, 64)
		}).ToArray());
		OpenIABHost.catalog.Clear();
		OpenIABHost.catalog.AddRange(sizes.Select(size => Sku(Billing.ProductId(size), PackPrices[(int)size])));
		OpenIABHost.catalog.Add(Sku("coins", "0.99"));
		OpenIABHost.catalog.Add(Sku("full_version", "2.99"));
		OpenIABHost.catalog.Add(Sku("ads_disable", "1.99"));
		billing = Add<GooglePlayBilling>(Object("Billing"), each =>
		{
			each.playerData = playerData;
			each.coinPackInfo = coinPackInfo;
			each.publicKey = "placeholder-google-play-key";
		});
	}

	static SkuDetails Sku(string sku, string price)
	{
		return new SkuDetails { Sku = sku, PriceValue = price, CurrencyCode = "USD" };
	}

	/// <summary>The ad networks: MoneyTapp through AdsSdk, Unity Ads, Chartboost and RevMob, none with an ad.</summary>
	void BuildAds()
	{
		var ads = Object("Ads");
		adsController = Add<AdsController>(ads);
		Add<AdsDisplayController>(ads);
		var sdk = Add<AdsSdk>(ads);
		Add<AdsSdkController>(ads, each => each.sdk = sdk);
		// RevMob answers the listener on the object it is started with: "RevMobSdk".
		Add<RevMobSdk>(Object("RevMobSdk"));
	}

	void BuildShopWindows()
	{
		// Boosters: buys the booster a booster button or the lose help set up, with coins.
		var boosters = NewWindow("BoostersWindow", WindowType.Boosters, true);
		var panel = boosters.windowControl;
		var icon = Control<dfSprite>(panel, "BoosterIcon");
		var name = Label(panel, "BoosterName");
		var buy = Button(panel, "BuyBoosterButton", "Buy");
		var buyButton = Add<UIPurchaseBoosterButton>(buy.gameObject, each =>
		{
			each.root = buy;
			each.price = Label(buy, "BoosterPrice");
		});
		boosters.userData = Add<UIPurchaseBooster>(boosters.gameObject, each =>
		{
			each.playerData = playerData;
			each.window = boosters;
			each.icon = icon;
			each.nameLabel = name;
			each.purchaseButton = buyButton;
			each.priceFormat = "{0} coins";
		});
		BackButton(panel, "BoostersClose");

		// Coins: opens the coin packs (Google Play).
		var coins = NewWindow("CoinsWindow", WindowType.Coins, true);
		Label(coins.windowControl, "CoinsTitle", "Get more coins");
		var buyCoins = Button(coins.windowControl, "BuyCoinsButton", "Buy coins");
		coins.userData = Add<UIPurchaseCoinsScreenController>(coins.gameObject, each => each.purchaseButton = buyCoins);
		BackButton(coins.windowControl, "CoinsClose");

		// PurchaseCoinPack: the packs with the store's prices.
		var packs = NewWindow("PurchaseCoinPackWindow", WindowType.PurchaseCoinPack, true);
		var entries = coinPackInfo.entries.Select(entry => CoinPack(packs.windowControl, entry.packSize.ToString())).ToArray();
		packs.userData = Add<UICoinsPackScreenController>(packs.gameObject, each =>
		{
			each.coinPackInfo = coinPackInfo;
			each.coinPacks = entries;
		});
		BackButton(packs.windowControl, "PurchaseCoinPackClose");

		// TransactionFailed: the error's icon (a placeholder label) and header.
		var failed = NewWindow("TransactionFailedWindow", WindowType.TransactionFailed, true);
		panel = failed.windowControl;
		var noSim = Label(panel, "NoSimIcon", "[no SIM card]");
		var noWifi = Label(panel, "NoWifiIcon", "[no Wi-Fi]");
		var failedIcon = Label(panel, "TransactionFailedIcon", "[failed]");
		var header = Label(panel, "TransactionFailedHeader");
		failed.userData = Add<UITransactionFailedController>(failed.gameObject, each =>
		{
			each.simCardErrorIcon = noSim;
			each.wifiErrorIcon = noWifi;
			each.transactionFailedIcon = failedIcon;
			each.header = header;
			each.transactionFailedString = "Transaction failed";
			each.transactionCancelledString = "Transaction cancelled";
			each.noInternetString = "No internet connection";
		});
		BackButton(panel, "TransactionFailedOk", "OK");

		// TransactionSuccessful: the game's code names it (and its sound) but nothing in it opens it.
		var success = NewWindow("TransactionSuccessfulWindow", WindowType.TransactionSuccessful, true);
		Label(success.windowControl, "TransactionSuccessfulHeader", "Thank you for your purchase!");
		BackButton(success.windowControl, "TransactionSuccessfulOk", "OK");

		var full = NewWindow("FullVersionUnlockWindow", WindowType.FullVersionUnlock, true);
		Label(full.windowControl, "FullVersionText", "Unlock every level");
		var unlock = Button(full.windowControl, "UnlockFullVersionButton", "Unlock");
		full.userData = Add<UIFullVersionUnlock>(full.gameObject, each =>
		{
			each.playerData = playerData;
			each.button = unlock;
		});
		BackButton(full.windowControl, "FullVersionUnlockClose");

		// AdsDisable: the ads are always disabled, so it closes itself as it appears.
		var noAds = NewWindow("AdsDisableWindow", WindowType.AdsDisable, true);
		var adsLabel = Label(noAds.windowControl, "AdsDisableText");
		var purchase = Button(noAds.windowControl, "DisableAdsPurchaseButton", "Disable ads");
		noAds.userData = Add<UIAdsDisableScreenController>(noAds.gameObject, each =>
		{
			each.playerData = playerData;
			each.adsText = "Disable the ads and get {0} coins";
			// The text the editor's OnValidate makes.
			adsLabel.Text = string.Format(each.adsText, playerData.adsDisableReward);
			each.adsLabel = adsLabel;
			each.purchaseButton = purchase;
		});
		BackButton(noAds.windowControl, "AdsDisableClose");
	}

	/// <summary>Lives: refill, a life for a rewarded video (the social part adds the ask-friends button).</summary>
	void BuildLivesWindow()
	{
		var lives = NewWindow("LivesWindow", WindowType.Lives, true);
		var panel = lives.windowControl;
		Add<AdsWindowEventListener>(lives.gameObject);
		Bind(Label(panel, "LivesCount"), () => "Lives: " + playerData.GetLives() + "/" + livesController.maxLives);
		Bind(Label(panel, "NextLife"), NextLifeText);
		OnClick(Button(panel, "RefillLivesButton", "Refill"), livesController.RefillLives);
		OnClick(Button(panel, "LifeForVideoButton", "Watch a video for a life"), () => adsController.ShowFullscreenVideo(livesController.RewardForVideo));
		BackButton(panel, "LivesClose");
	}

	string NextLifeText()
	{
		if (!livesController.hasLivesToRecover)
		{
			return "Lives are full";
		}
		var left = livesController.livesRecoveryTime - DateTime.Now;
		return "Next life in " + (left > TimeSpan.Zero ? left : TimeSpan.Zero).ToString(@"mm\:ss");
	}

	/// <summary>The coins and lives on the map, each with a button to get more, and the ads-disable button.</summary>
	void ShopBar(dfControl map)
	{
		var bar = Control<dfPanel>(map, "ShopBar");
		Bind(Label(bar, "CoinsLabel"), () => "Coins: " + playerData.GetCoins());
		OnClick(Button(bar, "MoreCoinsButton", "+"), windows["CoinsWindow"].Show);
		Bind(Label(bar, "LivesLabel"), () => "Lives: " + playerData.GetLives());
		OnClick(Button(bar, "MoreLivesButton", "+"), windows["LivesWindow"].Show);
		var noAds = Button(bar, "DisableAdsButton", "No ads");
		Add<UIDisableAdsButton>(noAds.gameObject, each => each.control = noAds);
	}

	/// <summary>One coin pack: icon, amount, price and its buy button (BuyCoinPackSmall, ...).</summary>
	UICoinsPack CoinPack(dfControl parent, string size)
	{
		var panel = Control<dfPanel>(parent, "CoinPack" + size);
		var icon = Control<dfTextureSprite>(panel, "CoinPack" + size + "Icon");
		var amount = Label(panel, "CoinPack" + size + "Amount");
		var price = Label(panel, "CoinPack" + size + "Price");
		var button = Button(panel, "BuyCoinPack" + size, "Buy");
		return Add<UICoinsPack>(panel.gameObject, each =>
		{
			each.textureSprite = icon;
			each.amount = amount;
			each.price = price;
			each.button = button;
			each.amountFormat = "{0} coins";
			each.priceFormat = "{1}{0}";
			each.unknownCurrencyPriceFormat = "{0} {1}";
			each.checkCurrencySymbol = true;
		});
	}

	/// <summary>Keeps the label's text up to date with the player's data, as a dfPropertyBinding does.</summary>
	static void Bind(dfLabel label, Func<string> text)
	{
		PlayerData.DataStorageUpdated.Register(label, data => label.Text = text());
		label.IsVisibleChanged += (control, visible) => label.Text = text();
	}
}
