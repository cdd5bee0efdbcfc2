/*
 * Level data for puzzle levels that adds only a ball skin.
 */
using UnityEngine;

public class PuzzleLevelInfo : LevelInfo 
{
  public BallSkinInfo ballSkinInfo;	
}
