/// <summary>
/// Keys WindowManager.GetWindow matches against each Window's windowType field.
/// </summary>
public enum WindowType {
	None,
	Start,
	Map,
	Game,
	Lose,
	RestartConfirm,
	Boosters,
	Coins,
	PurchaseCoinPack,
	TransactionFailed,
	TransactionSuccessful,
	Lives,
	Key,
	FullVersionUnlock,
	AdsDisable
}
