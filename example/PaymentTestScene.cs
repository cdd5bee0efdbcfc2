using UnityEngine;

/// <summary>
/// The payment test screen of src/mp: one object with mp.Test and a few service presets.
/// </summary>
public static class PaymentTestScene
{
	public static mp.Test Build()
	{
		var test = new GameObject("MpTest").AddComponent<mp.Test>();
		test.servicePresets = new[]
		{
			Preset("Coins100", "svc-coins", "secret-coins", "100 coins", true),
			Preset("FullVersion", "svc-full", "secret-full", "Full version", false),
			Preset("NoAds", "svc-noads", "secret-noads", "Remove ads", false),
		};
		return test;
	}

	static mp.Test.ServicePreset Preset(string productName, string serviceId, string inAppSecret, string displayString, bool consumable)
	{
		return new mp.Test.ServicePreset
		{
			productName = productName,
			serviceId = serviceId,
			inAppSecret = inAppSecret,
			displayString = displayString,
			consumable = consumable
		};
	}
}
