/// <summary>
/// Billing through Google Play (the store the example uses).
/// </summary>
public class GooglePlayBilling : Billing {
}
