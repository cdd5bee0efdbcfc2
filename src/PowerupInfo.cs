using System;
using UnityEngine;

/// <summary>
/// The powerups a player can choose, with their names, descriptions and icons.
/// </summary>
public class PowerupInfo : ScriptableObject {
	public enum PowerupType {
		Bomb,
		ExplodeSimilar,
		SwitchType,
		Teleport,
		Universal
	}

	[Serializable]
	public class PowerupEntry {
		public PowerupType powerupType;
		public string name;
		public string description;
		public string descriptionIcon;
		public string icon;
	}

	public PowerupEntry[] powerups;
}
