using UnityEngine;

/// <summary>
/// Recipe plate travelling in a chain: the level's RecipeInfo balls, shot in order, fill it; a
/// wrong ball spoils it. Shots that hit a plate are used up, never inserted.
/// </summary>
public class Plate : BallSequenceElement {
	private int filled;
	private bool spoiled;

	public bool isComplete { get; private set; }

	/// <summary>
	/// The next recipe ball fills the plate (the last one completes it: OnCorrectRecipeComplete,
	/// then the plate is destroyed); another ball spoils it (OnIncorrectRecipeComplete).
	/// </summary>
	protected override void OnShotHit(BallSequenceElement shot) {
		var levelInfo = ballSequence.levelInfo as RecipeLevelInfo;
		BallSequenceElement[] recipe = levelInfo != null && levelInfo.levelRecipeInfo != null ? levelInfo.levelRecipeInfo.recipe : new BallSequenceElement[0];
		shot.Destroy();
		if (spoiled || isComplete)
			return;

		if (filled < recipe.Length && shot.HasSameType(recipe[filled])) {
			if (++filled == recipe.Length) {
				isComplete = true;
				GlobalEvents.OnCorrectRecipeComplete.Call(this);
				Destroy();
			}
		} else {
			spoiled = true;
			skinnableSprite.color = Color.grey;
			GlobalEvents.OnIncorrectRecipeComplete.Call(this);
		}
	}
}
