/*
 * Level data for the default mode. It adds a finishing condition (timer or ball count), a ball
 * skin, time and ball limits, and score thresholds for one to three stars.
 */
using UnityEngine;

public class DefaultLevelInfo : LevelInfo
{
	[Header( "Level settings" )]
	public FinishingCondition finishingCondition;

  [Header( "Skin settings" )]
  public BallSkinInfo ballSkinInfo;	

  public float timeLimit = 10f;
  public int ballLimit = 10;

  [Header( "Scoring settings" )]
	public int oneStar = 1000;
	public int twoStars = 2000;
	public int threeStars = 3000;

  public enum FinishingCondition
	{
		Timer,
		Count
	}
}
