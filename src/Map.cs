using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The level map: its child transforms, in order, are the level points (point i is where level i + 1 sits).
/// </summary>
public class Map : MonoBehaviour {
	public IEnumerable<Transform> GetMapPoints() {
		return transform.Cast<Transform>().ToArray();
	}
}
