/*
 * While its window is on screen, shows the queued windows in LateUpdate whenever the queue has
 * changed and is not already showing. Freezing stops appear and disappear events from switching
 * this on or off.
 */
using UnityEngine;

public class UIMapWindowQueueLauncher : WindowEventListener
{
	public WindowConditionalQueue windowQueue;

	private bool isFrozen;

	private void Awake()
	{
		enabled = false;
	}

	private void LateUpdate()
	{
		if ( !windowQueue.isShowing && windowQueue.HasChanged() )
			windowQueue.Show();
	}

	public override void OnWillDisappear()
	{
		if ( isFrozen )
			return;

		enabled = false;
	}

	public override void OnDidAppear()
	{
		if ( isFrozen )
			return;

		enabled = true;
	}

	public void SetFrozen( bool value )
	{
		isFrozen = value;
	}
}
