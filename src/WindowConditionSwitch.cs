using System;

/// <summary>
/// Shows windowIfTrue or windowIfFalse by CheckCondition.
/// </summary>
public abstract class WindowConditionSwitch : Window {
	public Window windowIfTrue;
	public Window windowIfFalse;

	public abstract bool CheckCondition();

	public override void Show() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
