/*
 * When clicked, raises the global request to load a level.
 */
using UnityEngine;

public class UILoadLevel : MonoBehaviour {

	public void OnClick()
	{
		GlobalEvents.OnRequestLevelLoad.Call();
	}
}
