/// <summary>
/// Recipe plate travelling in a chain: the level's RecipeInfo balls, shot in order, fill it; a
/// wrong ball spoils it.
/// </summary>
public class Plate : BallSequenceElement {
	public bool isComplete { get; private set; }
}
