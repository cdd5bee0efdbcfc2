/*
 * When its control turns visible, raises Displayed and fills the control once with one item per
 * powerup. It then shows only the items whose type the current level allows.
 */
using UnityEngine;
using System.Linq;
using System;

public class UIDescriptionListBuilder : MonoBehaviour {

	public UIDescriptionListItem descriptionItem;

	[SerializeField]
	private PowerupInfo powerupInfo;

	public static Action<UIDescriptionListBuilder> Displayed = self => {};

	public void OnIsVisibleChanged(dfControl control, bool isVisible) {
		if (isVisible) Displayed(this);
		else return;
		// Items are built only while the control has no children, so later showings just refilter.
		if (!control.Controls.Any()) {
			foreach (var powerupEntry in powerupInfo.powerups) {
				control.AddPrefabUnsafe(descriptionItem).Setup(powerupEntry);
			}
		}
		var allowedTypes = LevelLoader.currentLevelInfo.allowedPowerupTypes;
		foreach (dfControl item in control.Controls) {
			UIDescriptionListItem descriptionListItem = item.GetComponent<UIDescriptionListItem>();
			item.IsVisible = allowedTypes.Contains(descriptionListItem.GetPowerupType());
		}
	}

}
