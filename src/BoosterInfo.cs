/*
 * A ScriptableObject holding booster entries, each with icon names, a display name, price, booster
 * reference and index.
 */
using System;
using UnityEngine;

public class BoosterInfo : ScriptableObject
{
  [Serializable]
  public struct BoosterEntry
  {
    public string icon;
    public string lockedIcon;
    public string name;
    public int price;
    public Booster booster;
    public int index;
  }

  public BoosterEntry[] boosters;
}
