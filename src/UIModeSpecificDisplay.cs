/*
 * On each level load, shows its control only if the level info type matches a mode whose flag is
 * set; any other level type hides it.
 */
using UnityEngine;

public class UIModeSpecificDisplay : MonoBehaviour {

	public bool showInDefaultMode;
	public bool showInRecipeMode;
	public bool showInPuzzleMode;
	[SerializeField]
	private dfControl control;

	private void Awake() {
		GlobalEvents.OnLevelWasLoaded.Register(this, LevelWasLoaded);
	}

	private void Reset() {
		// Editor reset fills control from this GameObject.
		this.GetComponent(out control);
	}

	private void LevelWasLoaded(LevelInfo levelInfo) {
		bool isDefaultMode = levelInfo is DefaultLevelInfo;
		bool isRecipeMode  = levelInfo is RecipeLevelInfo;
		bool isPuzzleMode  = levelInfo is PuzzleLevelInfo;
		control.IsVisible  = (isDefaultMode && showInDefaultMode) || (isRecipeMode && showInRecipeMode)
							 || (isPuzzleMode && showInPuzzleMode);
	}

}
