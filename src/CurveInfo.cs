/*
 * A ScriptableObject holding the curve animation speed curves, the rollback count and the
 * reconnection delay.
 */
using UnityEngine;

public class CurveInfo : ScriptableObject
{
	public AnimationCurve rollbackCurveSpeed;
	public AnimationCurve pushAwaySpeedCurve;
  public AnimationCurve reconnectionSpeedCurve;
  

  [Header("Curve gap settings")]
  public int rollbackCount = 5;
  public float reconnectionDelay = 0.07f;	
}
