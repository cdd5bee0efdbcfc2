using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level map: one point per level, where MapViewBuilder puts the level buttons.
/// </summary>
public class Map : MonoBehaviour {
	public Transform[] mapPoints;

	public IEnumerable<Transform> GetMapPoints() {
		throw new NotImplementedException(); // TODO(impl)
	}
}
