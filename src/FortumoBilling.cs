using System;

/// <summary>
/// Billing by SMS through Fortumo.
/// </summary>
public class FortumoBilling : Billing {
	public static event Action<FortumoBilling> SmsSent;
}
