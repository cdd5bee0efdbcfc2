using System;

/// <summary>
/// On the recipe (plates) explanation window: raises Shown each time that window has appeared.
/// </summary>
public class UIRecipeTutorial : WindowEventListener {
	public static event Action Shown;

	public override void OnDidAppear() {
		if (Shown != null)
			Shown();
	}
}
