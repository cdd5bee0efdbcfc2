using UnityEngine;

/// <summary>
/// One friend of UIFriendList.
/// </summary>
public class UIFriendListEntry : MonoBehaviour {
	public dfLabel nameLabel;

	public string userId { get; private set; }
	public bool isSelected { get; set; }
	public bool isInvited { get; set; }
}
