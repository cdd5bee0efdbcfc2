/// <summary>
/// Why a purchase or a network request failed; UITransactionFailedController shows it.
/// </summary>
public enum BillingErrorCode {
	NoWifi,
	NoSim,
	TransactionFailed,
	TransactionCancelled
}
