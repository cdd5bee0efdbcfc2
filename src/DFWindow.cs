using System.Collections;

/// <summary>
/// A window drawn by a dfGUI control: shown and hidden through windowControl.IsVisible (the GameObject stays active),
/// with showAnimation played after it becomes visible and hideAnimation before it is hidden (through PMonad); the
/// Did* hooks come after the animation. A window whose control is visible when the scene starts opens itself then.
/// </summary>
public class DFWindow : Window {
	public dfControl windowControl;
	public DFWindowAnimation showAnimation;
	public DFWindowAnimation hideAnimation;

	void Start() {
		if (windowControl.IsVisible && !isShown)
			Show();
	}

	protected override void SetVisible(bool visible) {
		windowControl.IsVisible = visible;
		if (!visible)
			foreach (var each in new[] { showAnimation, hideAnimation })
				if (each != null)
					each.Cleanup();
	}

	protected override IEnumerable Animate(bool show) {
		var animation = show ? showAnimation : hideAnimation;
		if (animation == null)
			return base.Animate(show);
		if (animation.window == null)
			animation.window = this;
		return animation;
	}
}
