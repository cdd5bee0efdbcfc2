using UnityEngine;

/// <summary>
/// One friend of UIFriendList, built from its prefab: a click on its control toggles the selection (dfGUI signals
/// OnClick); a friend already asked (invited) cannot be selected.
/// </summary>
public class UIFriendListEntry : MonoBehaviour {
	public dfLabel nameLabel;
	public dfTextureSprite avatar;
	public dfControl selectedMark;
	public dfControl invitedMark;

	bool selected;
	bool invited;

	public string userId { get; private set; }

	public bool isSelected {
		get { return selected; }
		set {
			selected = value && !invited;
			if (selectedMark != null)
				selectedMark.IsVisible = selected;
		}
	}

	public bool isInvited {
		get { return invited; }
		set {
			invited = value;
			isSelected = selected;
			if (invitedMark != null)
				invitedMark.IsVisible = invited;
		}
	}

	public void Setup(string userId, UserData userData) {
		this.userId = userId;
		name = "Friend" + userId;
		nameLabel.Text = userData.name;
		isInvited = false;
		if (avatar != null && !string.IsNullOrEmpty(userData.avatarUrl))
			userData.GetAvatarTexture(texture => {
				if (avatar != null)
					avatar.Texture = texture;
			});
	}

	void OnClick() {
		isSelected = !selected;
	}
}
