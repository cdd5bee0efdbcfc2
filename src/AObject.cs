using UnityEngine;

/// <summary>
/// Base of most game scripts: shorthands for the transform and an out-form GetComponent.
/// </summary>
public class AObject : MonoBehaviour {
	public Vector3 position {
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Vector3 localScale {
		set { transform.localScale = value; }
	}

	public void GetComponent<T>(out T component) {
		component = GetComponent<T>();
	}
}
