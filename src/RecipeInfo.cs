/*
 * A ScriptableObject holding a recipe as an array of ball sequence elements.
 */
using UnityEngine;

public class RecipeInfo : ScriptableObject
{
  public BallSequenceElement[] recipe;
}
