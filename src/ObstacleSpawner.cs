/*
 * Each enable instantiates another copy of the prefab as a child with a reset local transform.
 */
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour {
	public GameObject prefab;
	void OnEnable() {
		var obj = Instantiate(prefab) as GameObject;
		obj.transform.parent = transform;
		obj.transform.ResetLocalTransform();
	}
}
