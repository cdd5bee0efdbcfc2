using System;
using UnityEngine;

/// <summary>
/// The chosen powerups; raises GlobalEvents.OnPowerupListChange when they change.
/// </summary>
public class UIPowerupSlots : MonoBehaviour {
	public UIPowerupSlot[] slots;

	public void Remove(PowerupInfo.PowerupEntry entry) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
