/*
 * Fills the title, description and background sprite from a powerup entry, and keeps that entry so
 * GetPowerupType can report it for filtering.
 */
using UnityEngine;

public class UIDescriptionListItem : MonoBehaviour {

	public dfLabel title;
	public dfLabel description;
	public dfSprite background;
	private PowerupInfo.PowerupEntry powerupEntry;

	public PowerupInfo.PowerupType GetPowerupType() {
		return powerupEntry.powerupType;    
	}

	public void Setup(PowerupInfo.PowerupEntry powerupEntry) {
		this.powerupEntry  = powerupEntry;
		title.Text         = powerupEntry.name;
		description.Text   = powerupEntry.description;
		background.SpriteName = powerupEntry.descriptionIcon;
	}

}
