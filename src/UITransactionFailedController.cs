/*
 * Configures the billing error window for one error code by showing the matching icon and header
 * text. If the error arrives while the start window is active, the map window is shown as well.
 */
using UnityEngine;

public class UITransactionFailedController : MonoBehaviour
{
	public dfControl simCardErrorIcon;
	public dfControl wifiErrorIcon;
	public dfControl transactionFailedIcon;
	public dfLabel header;
	public string transactionFailedString;
	public string transactionCancelledString;
	public string noInternetString;

	public void Setup(BillingErrorCode errorCode)
	{
		// Icons are set from plain comparisons, so at most one is visible; TransactionCancelled
		// and TransactionFailed share one icon.
		simCardErrorIcon.IsVisible = errorCode == BillingErrorCode.NoSim;
		wifiErrorIcon.IsVisible = errorCode == BillingErrorCode.NoWifi;
		transactionFailedIcon.IsVisible = errorCode == BillingErrorCode.TransactionFailed ||
			errorCode == BillingErrorCode.TransactionCancelled;

		// NoSim and any other unlisted code leave the header with its previous text.
		switch(errorCode)
		{
			case BillingErrorCode.TransactionCancelled:
				header.Text = transactionCancelledString;
				break;
			case BillingErrorCode.TransactionFailed:
				header.Text = transactionFailedString;
				break;
			case BillingErrorCode.NoWifi:
				header.Text = noInternetString;
				break;
		}

		if(WindowManager.GetActive(false).windowType == WindowType.Start)
		{
			WindowManager.GetWindow(WindowType.Map).Show();
		}
	}
}
