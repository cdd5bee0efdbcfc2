using UnityEngine;

/// <summary>
/// Builds the level buttons at the map points and the friends' progress markers.
/// </summary>
public class MapViewBuilder : MonoBehaviour {
	public Map map;

	/// <summary>
	/// The world bounds of the built map.
	/// </summary>
	public Bounds bounds {
		get { return new Bounds(); } // TODO(impl)
	}
}
