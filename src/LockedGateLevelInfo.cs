/*
 * A LevelInfo subtype that adds no fields and serves as a distinct type.
 */
using UnityEngine;

public class LockedGateLevelInfo : LevelInfo
{
	
}
