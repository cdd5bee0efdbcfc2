/*
 * Instantiates the view prefab under this object each time it is enabled, keeping the prefab's
 * local transform values.
 */
using UnityEngine;

public class GunViewSpawner : MonoBehaviour
{
	public GameObject viewPrefab;
	
	void OnEnable()
	{
		GameObject view = Instantiate(viewPrefab) as GameObject;
		view.transform.SetParent(transform, false);

	}
}
