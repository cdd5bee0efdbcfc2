/*
 * A ScriptableObject listing coin packs, each with an icon, a billing pack size and a coin amount.
 */
using System;
using UnityEngine;

public class CoinPackInfo : ScriptableObject 
{
  [Serializable] public struct CoinPackEntry
  {
    public Texture2D icon;
    public Billing.CoinPackSize packSize;
    public int amount;
    
  }

  public CoinPackEntry[] entries;
}
