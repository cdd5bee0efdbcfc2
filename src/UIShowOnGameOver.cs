/*
 * When the game is lost, shows the window selected by the windowManager field.
 */
using UnityEngine;


public class UIShowOnGameOver : AObject
{
	public WindowType windowManager = WindowType.None;
	
	void Awake()
	{
		GlobalEvents.OnGameLost.Register(this, OnGameLost);	
	}
	
	void OnGameLost()
	{
		WindowManager.GetWindow(windowManager).Show();
	}
}
