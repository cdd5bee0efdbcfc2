using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the map's level buttons (copies of buttonPrefab in buttonsContainer, one a level of LevelInfoManager, each
/// pivot on its map point), keeps their lock and stars up to date with PlayerData, puts a friends' progress marker at
/// the level each friend of SocialNetwork.current has reached, then lets mapScroll know (NotifyLevelCurveBuilt).
/// Sits on the map object that MapScroll moves, with the map art (renderers) under it.
/// </summary>
public class MapViewBuilder : MonoBehaviour {
	public Map map;
	public MapScroll mapScroll;
	public PlayerData playerData;
	public dfControl buttonsContainer;
	public UIMapLevelButton buttonPrefab;
	/// <summary>
	/// Shown after a level button prepared its level (e.g. the level-start switch window).
	/// </summary>
	public Window levelWindow;
	public dfControl markersContainer;
	public UIFriendProgressMarker markerPrefab;

	readonly List<UIMapLevelButton> buttons = new List<UIMapLevelButton>();
	readonly List<UIFriendProgressMarker> markers = new List<UIFriendProgressMarker>();

	/// <summary>
	/// The world bounds of the map points and of the renderers under this object.
	/// </summary>
	public Bounds bounds {
		get {
			var points = map.GetMapPoints().Select(each => each.position).ToArray();
			var result = new Bounds(points.Length > 0 ? points[0] : transform.position, Vector3.zero);
			foreach (var each in points)
				result.Encapsulate(each);
			foreach (var each in GetComponentsInChildren<Renderer>())
				result.Encapsulate(each.bounds);
			return result;
		}
	}

	void Start() {
		var points = map.GetMapPoints().ToArray();
		var levels = LevelInfoManager.instance.GetLevelInfos().Take(points.Length).ToArray();
		var gui = buttonsContainer.GetManager();
		for (int i = 0; i < levels.Length; i++) {
			var button = buttonsContainer.AddPrefabUnsafe(buttonPrefab);
			// The button's pivot (its transform: the top-left corner here) on the point, as MapScroll pins them.
			button.button.Position = gui.ScreenToGui(Camera.main.WorldToScreenPoint(points[i].position));
			button.Setup(levels[i], i + 1, levelWindow);
			buttons.Add(button);
		}
		Refresh(playerData);
		PlayerData.DataStorageUpdated.Register(this, Refresh);
		SocialNetwork.LoggedIn += LoadFriends;
		SocialNetwork.LoggedOut += ClearMarkers;
		LoadFriends();
		if (mapScroll != null)
			mapScroll.NotifyLevelCurveBuilt();
	}

	void OnDestroy() {
		SocialNetwork.LoggedIn -= LoadFriends;
		SocialNetwork.LoggedOut -= ClearMarkers;
	}

	void Refresh(PlayerData playerData) {
		foreach (var each in buttons)
			each.Refresh(playerData);
	}

	/// <summary>
	/// One marker a level with friends on it (their currentLevel, 1-based), following that level's map point.
	/// </summary>
	void LoadFriends() {
		if (SocialNetwork.current == null || markerPrefab == null)
			return;
		SocialNetwork.current.GetFriendsData(friends => {
			if (this == null)
				return;
			ClearMarkers();
			var points = map.GetMapPoints().ToArray();
			foreach (var level in friends.Values.Where(each => each.currentLevel.HasValue && buttons.Count > 0).GroupBy(each => each.currentLevel.Value.Clamped(1, buttons.Count))) {
				var marker = markersContainer.AddPrefabUnsafe(markerPrefab);
				marker.Setup(level.ToList(), points[level.Key - 1].gameObject);
				markers.Add(marker);
			}
		});
	}

	void ClearMarkers() {
		foreach (var each in markers)
			if (each != null)
				Destroy(each.gameObject);
		markers.Clear();
	}
}
