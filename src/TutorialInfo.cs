using UnityEngine;

/// <summary>
/// One tutorial page; its asset name keys the "already shown" flag in PlayerPrefs.
/// </summary>
public class TutorialInfo : ScriptableObject {
	public string header;
	public Texture2D picture;
	public string caption;
	public string description;
}
