// Stand-in for dfGUI (Daikon Forge): the GUI manager (screen <-> GUI coordinates, 1 GUI pixel = 1 screen pixel),
// the language manager, dfFollowObject and the tween base.
using System.Collections.Generic;
using UnityEngine;

public class dfGUIManager : MonoBehaviour {
	public Camera RenderCamera;

	public Vector2 GetScreenSize() { return new Vector2(Screen.width, Screen.height); }

	/// <summary>Screen point (origin bottom-left) to GUI point (origin top-left, y down).</summary>
	public Vector2 ScreenToGui(Vector2 position) { return new Vector2(position.x, Screen.height - position.y); }
}

public class dfLanguageManager : MonoBehaviour {
	public static dfLanguageManager instance { get; private set; }
	/// <summary>Localized strings by key; without an entry (or a table) GetValue answers the key itself.</summary>
	[System.NonSerialized] public Dictionary<string, string> table;

	void Awake() { instance = this; }
	void OnDestroy() { if (instance == this) instance = null; }

	public string GetValue(string key) {
		string value;
		return key != null && table != null && table.TryGetValue(key, out value) ? value : key;
	}
}

/// <summary>Each LateUpdate centres the control on its GameObject over the screen point of the attached object.</summary>
public class dfFollowObject : MonoBehaviour {
	public GameObject attach;
	public Camera mainCamera;

	public void Setup(GameObject attach, Camera mainCamera) {
		this.attach = attach;
		this.mainCamera = mainCamera;
		enabled = true;
	}

	void LateUpdate() {
		var control = GetComponent<dfControl>();
		var cam = mainCamera != null ? mainCamera : Camera.main;
		if (attach == null || control == null || cam == null) return;
		var v = cam.WorldToViewportPoint(attach.transform.position);
		var gui = new Vector2(v.x * Screen.width, (1f - v.y) * Screen.height);
		control.Position = gui - control.Size * 0.5f;
	}
}

/// <summary>Nothing is drawn, so playing shows nothing.</summary>
public class dfTweenComponentBase : MonoBehaviour {
	public void Play() { }
}
