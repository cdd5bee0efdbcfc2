/*
 * Level data for recipe levels. It adds a recipe, a finishing condition (limited plates or limited
 * fails), ball and plate skins, a plate limit and star thresholds.
 */
using UnityEngine;

public class RecipeLevelInfo : LevelInfo
{
  [Header( "Recipe settings" )]
  public RecipeInfo levelRecipeInfo;

  [Header( "Level settings" )]
  public FinishingCondition finishingCondition;

  [Header( "Skin settings" )]
  public BallSkinInfo ballSkinInfo;	
  public PlateSkinInfo plateSkinInfo;	

	public int plateLimit = 10;

  [Header( "Scoring settings" )]
  public int oneStar = 12;
  public int twoStars = 17;
  public int threeStars = 21;

	public enum FinishingCondition
	{
		LimitedPlates,
    LimitedFails
  }
}
