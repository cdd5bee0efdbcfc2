using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The friends of SocialNetwork.current to pick from: one UIFriendListEntry a friend (copies of entryPrefab, stacked
/// in container by name), filtered by the search bar, all selected by the select-all button; invited friends are
/// marked and cannot be selected.
/// </summary>
public class UIFriendList : MonoBehaviour {
	public UIFriendListEntry entryPrefab;
	public dfControl container;
	public UIFriendListSearchBar searchBar;
	public UISelectAllButton selectAllButton;

	readonly List<UIFriendListEntry> entries = new List<UIFriendListEntry>();
	string query = "";
	int requests;

	void Awake() {
		if (searchBar != null)
			searchBar.SearchQueryChange += value => {
				query = value ?? "";
				Layout();
			};
		if (selectAllButton != null)
			selectAllButton.Click += () => {
				foreach (var each in entries.Where(each => each.GetComponent<dfControl>().IsVisible))
					each.isSelected = selectAllButton.isEnabled;
			};
	}

	/// <summary>
	/// Rebuilds the entries from the friends' data (when it arrives), marking invitedUserIds.
	/// </summary>
	public void Setup(List<string> invitedUserIds) {
		foreach (var each in entries)
			Destroy(each.gameObject);
		entries.Clear();
		if (selectAllButton != null)
			selectAllButton.SetUnchecked();
		int request = ++requests;
		if (SocialNetwork.current != null)
			SocialNetwork.current.GetFriendsData(friends => {
				if (this == null || request != requests)
					return;
				foreach (var each in friends.OrderBy(each => each.Value.name)) {
					var entry = container.AddPrefabUnsafe(entryPrefab);
					entry.Setup(each.Key, each.Value);
					entries.Add(entry);
				}
				SetEntriesInvited(invitedUserIds);
				Layout();
			});
	}

	public IEnumerable<UIFriendListEntry> GetSelectedEntries() {
		return entries.Where(each => each.isSelected);
	}

	public void SetEntriesInvited(List<string> invitedUserIds) {
		foreach (var each in entries)
			each.isInvited = invitedUserIds.Contains(each.userId);
	}

	/// <summary>
	/// Shows the entries whose name holds the search text, one under another.
	/// </summary>
	void Layout() {
		float y = 0;
		foreach (var each in entries) {
			var control = each.GetComponent<dfControl>();
			control.IsVisible = (each.nameLabel.Text ?? "").IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0;
			if (control.IsVisible) {
				control.RelativePosition = new Vector3(0, y);
				y += control.Height;
			}
		}
	}
}
