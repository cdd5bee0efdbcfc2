/*
 * A ScriptableObject that maps each SpriteType to a ball sprite and has a default sprite. Lookups
 * return the sprite of the first entry with a matching type.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Monads;

public class BallSkinInfo : ScriptableObject 
{
	[Serializable]
	public struct SkinEntry
	{
		public SpriteType spriteType;
		public Sprite sprite;
	}

	public List<SkinEntry> skinEntries;
	public Sprite defaultSprite;
	
	public Sprite GetSprite( SpriteType spriteType )
	{
    // When no entry matches, FirstOrDefault yields a default SkinEntry whose sprite is null, so
    // Recover substitutes defaultSprite.
    return skinEntries.FirstOrDefault( a => a.spriteType == spriteType ).sprite.Recover( () => defaultSprite );
  }

	public Sprite GetSpriteOrNull( SpriteType spriteType )
	{
		// Returns null when no entry matches, because the default SkinEntry's sprite is null.
		return skinEntries.FirstOrDefault( a => a.spriteType == spriteType ).sprite;
	}

	public IEnumerable<Sprite> GetSprites()
	{
		return skinEntries.Select( each => each.sprite );
	}
}
