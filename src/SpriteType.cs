/// <summary>
/// Ball colours, indexed from 0 by Skin.balls; Custom marks a sprite set directly.
/// </summary>
public enum SpriteType {
	Red,
	Green,
	Blue,
	Yellow,
	Purple,
	Orange,
	Custom
}
