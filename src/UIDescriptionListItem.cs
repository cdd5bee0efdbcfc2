using UnityEngine;

public class UIDescriptionListItem : MonoBehaviour {

	public dfLabel title;
	public dfLabel description;
	public dfSprite background;
	private PowerupInfo.PowerupEntry powerupInfo;

	public PowerupInfo.PowerupType GetPowerupType() {
		return powerupInfo.powerupType;    
	}

	/// <summary>
	/// Must run before GetPowerupType, which reads the stored entry.
	/// </summary>
	public void Setup(PowerupInfo.PowerupEntry powerupInfo) {
		this.powerupInfo   = powerupInfo;
		title.Text         = powerupInfo.name;
		description.Text   = powerupInfo.description;
		background.SpriteName = powerupInfo.descriptionIcon;
	}

}
