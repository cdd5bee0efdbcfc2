/*
 * Shows one powerup's icon in a slot and, when clicked, asks the owning slot collection to remove
 * that powerup.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCtrl;
using System.Collections.Generic;
using Runtime;

public class UIPowerupSlot : MonoBehaviour {
  public UIPowerupSlots powerupSlots;
  public dfSprite icon;

  private PowerupInfo.PowerupEntry powerupEntry;

  public void Setup(PowerupInfo.PowerupEntry powerupEntry)
  {
    this.powerupEntry = powerupEntry;
    icon.SpriteName = powerupEntry.icon;
  }

  public void Clear() {
    // A later click then passes this default entry to Remove.
    powerupEntry = new PowerupInfo.PowerupEntry();
    icon.SpriteName = null;
  }

  public void OnClick(dfControl control, dfMouseEventArgs args) {
    powerupSlots.Remove(powerupEntry);
  }
}
