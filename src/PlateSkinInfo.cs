/*
 * A ScriptableObject holding the plate sprites, returned as the same array instance.
 */
using UnityEngine;

public class PlateSkinInfo : ScriptableObject
{
	public Sprite[] sprites;

	public Sprite[] GetSprites()
  {
    return sprites;
  }
}
