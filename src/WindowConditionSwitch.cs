/// <summary>
/// Shows windowIfTrue or windowIfFalse by CheckCondition, and hides the one it showed.
/// </summary>
public abstract class WindowConditionSwitch : Window {
	public Window windowIfTrue;
	public Window windowIfFalse;

	Window chosen;

	public abstract bool CheckCondition();

	public override void Show() {
		chosen = CheckCondition() ? windowIfTrue : windowIfFalse;
		if (chosen != null)
			chosen.Show();
	}

	public override void Hide() {
		if (chosen != null)
			chosen.Hide();
	}

	public override void HideForced() {
		if (chosen != null)
			chosen.HideForced();
	}
}
