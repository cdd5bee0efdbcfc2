/*
 * Shows the linked tutorial window controller each time its window has appeared.
 */
using UnityEngine;

public class WindowEventShowTutorialOnWindowAppear : WindowEventListener 
{
	public UITutorialWindowController tutorialWindowController;
	
	public override void OnDidAppear ()
	{
		tutorialWindowController.Show();
	}
}
