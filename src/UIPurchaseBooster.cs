using System;
using UnityEngine;

/// <summary>
/// Controller of the Boosters window: buys the booster set up here with coins.
/// </summary>
public class UIPurchaseBooster : MonoBehaviour {
	public PlayerData playerData;

	public void Setup(BoosterInfo.BoosterEntry boosterEntry) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
