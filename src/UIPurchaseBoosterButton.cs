/*
 * Holds a button's price label and root control, filled from this object.
 */
using UnityEngine;
using Zenject;

public class UIPurchaseBoosterButton : AObject {
  public dfControl root;
  public dfLabel price;

  void Reset()
  {
    GetComponent(out root);
  }
}
