/*
 * Closes the current window by going back when clicked.
 */
using UnityEngine;

public class UIBackButton : MonoBehaviour {

	public void OnClick()
	{
		WindowManager.Back();
	}
}
