using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Friends of SocialNetwork.current to pick from, with search, select all and invited marks.
/// </summary>
public class UIFriendList : MonoBehaviour {
	public UIFriendListEntry entryPrefab;
	public dfControl container;

	public void Setup(List<string> invitedUserIds) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public IEnumerable<UIFriendListEntry> GetSelectedEntries() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetEntriesInvited(List<string> invitedUserIds) {
		throw new NotImplementedException(); // TODO(impl)
	}
}
