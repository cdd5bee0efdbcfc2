/*
 * Fills a tutorial popup from a TutorialInfo and can lock its OK button behind a countdown. Setup
 * enables the component, which subscribes the click handler and lets Update drain the timer
 * sprite. Awake disables it, so nothing runs before Setup.
 */
using UnityEngine;

public class UITutorialWindow : MonoBehaviour {
	public dfLabel header;
	public dfTextureSprite picture;
	public dfLabel caption;
	public dfLabel description;
	public dfControl okButton;
	public dfSprite okButtonTimer;
	public float timerDuration = 3f;
	public bool showDelayOnlyOnce = true;

	public void Setup(TutorialInfo info, bool withDelay=true) {
		header.Text = info.header;
		picture.Texture = info.picture;
		caption.Text = info.caption;
		description.Text = info.description;

		var showDelay = withDelay;
		// When this is set, withDelay is ignored: the delay applies only when no PlayerPrefs key
		// named after the info exists yet, and the key is stored then.
		if(showDelayOnlyOnce) {
			showDelay = !PlayerPrefs.HasKey(info.name);
			if(showDelay) {
				PlayerPrefs.SetInt(info.name, 1);
			}
		}

		okButtonTimer.FillAmount = showDelay ? 1f : 0f;

		enabled = true;
	}

	private void Awake ()
	{
		enabled = false;
	}

	private void OnEnable ()
	{
		okButton.Click += OkButtonOnClick;
	}

	private void OnDisable ()
	{
		okButton.Click -= OkButtonOnClick;
	}

	private void Update()
	{
		// With timerDuration 3, the fill falls from 1 to 0 over three unscaled seconds, so it
		// keeps running when time scale is zero.
		okButtonTimer.FillAmount -= Time.unscaledDeltaTime / timerDuration;
	}

	private void OkButtonOnClick (dfControl control, dfMouseEventArgs mouseEvent)
	{
		// Clicks are ignored until the countdown has emptied the timer sprite.
		if(okButtonTimer.FillAmount > 0)
		{
			return;
		}

		WindowManager.Back();
		enabled = false;
	}
}
