/*
 * Level configuration. It covers the level prefab, ball generators, curve settings, tutorials,
 * background, rewards, allowed powerups and boosters, curve speeds and gun options. Curve gap
 * values are not stored here; read-only properties forward them to the referenced CurveInfo.
 * GetReward gives the full reward on a first completion and a reduced one afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values are powers of two so they combine. For example, Time | Price is 5.
/// </summary>
[Flags]
public enum AdditionalProgressBarElements
{
  None   = 0,
  Time   = 1,
  Ads    = 2,
  Price  = 4,
  Magnet = 8	
}

public class LevelInfo : ScriptableObject
{
  public bool skip;

	[Header( "Level data" )]
	public Level levelPrefab;
  /// <summary>
  /// Hidden from the inspector, so it is only set from code.
  /// </summary>
  [HideInInspector] public Level levelInstance;
	public RandomBallGeneratorInfo ballGeneratorInfo;
	public RandomBallGeneratorInfo gunBallGeneratorInfo;
	public CurveInfo curveInfo;

  [Header( "Tutorial settings" )]
	public TutorialInfo[] tutorialInfos;

  [Header( "Visual settings" )]
	public GameObject backgroundPrefab;
	
	[Header( "Reward settings" )]
  public int firstCompletionReward;
  [HideInInspector] public string guid;

  [Header("Powerup settings")]
  public List<PowerupInfo.PowerupType> allowedPowerupTypes = new List<PowerupInfo.PowerupType> {
  	PowerupInfo.PowerupType.Bomb,
  	PowerupInfo.PowerupType.ExplodeSimilar,
  	PowerupInfo.PowerupType.SwitchType,
  	PowerupInfo.PowerupType.Teleport, 
  	PowerupInfo.PowerupType.Universal
  };

  [Header("Booster settings")]
  public List<BoosterType> allowedBoosterTypes = new List<BoosterType> {
    BoosterType.ElectricFinger,
    BoosterType.Freeze,
    BoosterType.HomingBall,
    BoosterType.Rollback,
    BoosterType.ExplosiveBall,
  	BoosterType.Laser
  };

  [Header("Curve settings")]
  public float ballSpeed = 5f;
	public int startBatchSize = 10;
	public float startBatchDuration = 10f;
	public float spawnInterval = 2f;
	public bool moveLastBatchOnly = true;

	[Header("Gun settings")]
  public bool showNextBallPreview = true;

  public float subsequentCompletionRewardMultiplier = 0.1f;

	/// <summary>
	/// These forward to curveInfo, so reading them with no CurveInfo assigned throws
	/// NullReferenceException.
	/// </summary>
	public int rollbackCount{ get { return curveInfo.rollbackCount; } }
	public AnimationCurve	rollbackCurveSpeed{ get { return curveInfo.rollbackCurveSpeed; } }
	public AnimationCurve pushAwaySpeedCurve{ get { return curveInfo.pushAwaySpeedCurve; } }
  public AnimationCurve reconnectionSpeedCurve{ get { return curveInfo.reconnectionSpeedCurve; } }
  public float reconnectionDelay{ get { return curveInfo.reconnectionDelay; } }


  /// <summary>
  /// Reachable from the inspector's context menu. Each value goes through the forwarding properties
  /// above.
  /// </summary>
  [ContextMenu("Copy to curve info")]
  public void CopyToCurveInfo ()
  {
    curveInfo.rollbackCount = rollbackCount;
    curveInfo.rollbackCurveSpeed = rollbackCurveSpeed;
    curveInfo.pushAwaySpeedCurve = pushAwaySpeedCurve;
    curveInfo.reconnectionSpeedCurve = reconnectionSpeedCurve;
    curveInfo.reconnectionDelay = reconnectionDelay;
  }

  /// <summary>
  /// Later completions pay firstCompletionReward times the multiplier, rounded to an int. For
  /// example, 123 with 0.1 gives 12.3, which rounds to 12.
  /// </summary>
  public int GetReward ( bool isFirstCompletion )
  {
    return isFirstCompletion
      ? firstCompletionReward
      : ( firstCompletionReward * subsequentCompletionRewardMultiplier ).RoundToInt();
  }
}
