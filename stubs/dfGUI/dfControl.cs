// Stand-in for dfGUI (Daikon Forge): the control base, its events, event args and delegates. No drawing: the control
// tree is the transform tree, positions are GUI pixels (origin top-left, y down) kept in transform.localPosition (y negated).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public delegate void MouseEventHandler(dfControl control, dfMouseEventArgs mouseEvent);
public delegate void PropertyChangedEventHandler<T>(dfControl control, T value);

public enum dfDragDropState { None, Dragging, Dropped, Denied, Cancelled }

public class dfControlEventArgs {
	/// <summary>Events do not bubble here (see dfInputHost), so there is nothing to stop.</summary>
	public void Use() { }
}

public class dfMouseEventArgs : dfControlEventArgs {
	/// <summary>Screen point (origin bottom-left, as Input.mousePosition).</summary>
	public Vector2 Position { get; internal set; }
}

public class dfDragEventArgs : dfControlEventArgs {
	public object Data { get; set; }
	public dfDragDropState State { get; set; }
}

public class dfControl : MonoBehaviour {
	[SerializeField] private bool isVisible = true;
	[SerializeField] private bool isEnabled = true;
	[SerializeField] private float opacity = 1f;
	[SerializeField] private Vector2 size;
	private bool awoken, shown; // shown: the effective visibility last reported through IsVisibleChanged

	public event MouseEventHandler Click, MouseDown, MouseUp, MouseMove;
	public event PropertyChangedEventHandler<bool> IsVisibleChanged;
	public event PropertyChangedEventHandler<Vector2> SizeChanged;
	public event PropertyChangedEventHandler<float> OpacityChanged;

	/// <summary>The control's own flag; see GetIsVisibleInHierarchy for what a player sees.</summary>
	public bool IsVisible {
		get { return isVisible; }
		set {
			if (isVisible == value) return;
			isVisible = value;
			foreach (var c in GetComponentsInChildren<dfControl>(true)) c.RefreshVisibility();
		}
	}

	/// <summary>Own flag, every ancestor control's flag and gameObject.activeInHierarchy.</summary>
	public bool GetIsVisibleInHierarchy() {
		if (!gameObject.activeInHierarchy) return false;
		for (var t = transform; t != null; t = t.parent) {
			var c = t.GetComponent<dfControl>();
			if (c != null && !c.isVisible) return false;
		}
		return true;
	}

	public bool IsEnabled { get { return isEnabled; } set { isEnabled = value; } }
	public void Enable() { IsEnabled = true; }
	public void Disable() { IsEnabled = false; }

	/// <summary>Own flag and every ancestor control's flag.</summary>
	public bool GetIsEnabledInHierarchy() {
		for (var c = this; c != null; c = c.Parent) if (!c.isEnabled) return false;
		return true;
	}

	public float Opacity {
		get { return opacity; }
		set {
			value = Mathf.Clamp01(value);
			if (opacity == value) return;
			opacity = value;
			Raise("OpacityChanged", OpacityChanged, value);
		}
	}

	public Vector2 Size {
		get { return size; }
		set {
			if (size == value) return;
			size = value;
			Raise("SizeChanged", SizeChanged, value);
		}
	}
	public float Width { get { return size.x; } }
	public float Height { get { return size.y; } }

	/// <summary>Offset from the parent's top-left corner, y down.</summary>
	public Vector3 RelativePosition {
		get { var p = transform.localPosition; return new Vector3(p.x, -p.y, p.z); }
		set { transform.localPosition = new Vector3(value.x, -value.y, value.z); }
	}

	/// <summary>Absolute GUI position: from the screen's top-left corner, y down.</summary>
	public Vector3 Position {
		get { var p = Parent; return p == null ? RelativePosition : p.Position + RelativePosition; }
		set { var p = Parent; RelativePosition = p == null ? value : value - p.Position; }
	}

	public dfControl Parent { get { return transform.parent == null ? null : transform.parent.GetComponent<dfControl>(); } }

	/// <summary>The controls on the child transforms, in child order (a snapshot).</summary>
	public IList<dfControl> Controls {
		get {
			var list = new List<dfControl>();
			for (int i = 0; i < transform.childCount; i++) {
				var c = transform.GetChild(i).GetComponent<dfControl>();
				if (c != null) list.Add(c);
			}
			return list;
		}
	}

	/// <summary>Re-parents child under this control; its place on screen is kept.</summary>
	public void AddControl(dfControl child) {
		if (child != null && child != this) child.transform.parent = transform;
	}

	public T AddControl<T>() where T : dfControl {
		var go = new GameObject(typeof(T).Name);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		return go.AddComponent<T>();
	}

	public dfControl GetRootContainer() {
		var c = this;
		while (c.Parent != null) c = c.Parent;
		return c;
	}

	public dfGUIManager GetManager() {
		for (var t = transform; t != null; t = t.parent) {
			var m = t.GetComponent<dfGUIManager>();
			if (m != null) return m;
		}
		return FindObjectOfType<dfGUIManager>();
	}

	public Camera GetCamera() {
		var m = GetManager();
		return m != null && m.RenderCamera != null ? m.RenderCamera : Camera.main;
	}

	void Awake() { awoken = true; shown = GetIsVisibleInHierarchy(); }
	void OnEnable() { RefreshVisibility(); }
	void OnDisable() { if (!gameObject.activeInHierarchy) RefreshVisibility(); } // deactivation, not destruction

	/// <summary>Raises IsVisibleChanged (and signals OnIsVisibleChanged) when the effective visibility changed.</summary>
	private void RefreshVisibility() {
		if (!awoken) return;
		var now = GetIsVisibleInHierarchy();
		if (now == shown) return;
		shown = now;
		Raise("IsVisibleChanged", IsVisibleChanged, now);
	}

	private void Raise<T>(string name, PropertyChangedEventHandler<T> handler, T value) {
		Signal("On" + name, value);
		if (handler != null) handler(this, value);
	}

	internal void RaiseMouse(string name, dfMouseEventArgs args) {
		Signal("On" + name, args);
		var h = name == "Click" ? Click : name == "MouseDown" ? MouseDown : name == "MouseUp" ? MouseUp : MouseMove;
		if (h != null) h(this, args);
	}

	/// <summary>
	/// dfGUI's Signal: calls the method of that name on every component of this GameObject (most-derived declaration,
	/// any visibility) that takes (dfControl, args), (args) or nothing.
	/// </summary>
	internal void Signal(string method, object arg) {
		foreach (var component in GetComponents<MonoBehaviour>()) {
			if (component == null) continue;
			for (var t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				object[] args = null;
				MethodInfo found = null;
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != method) continue;
					var p = m.GetParameters();
					if (p.Length == 0) args = new object[0];
					else if (p.Length == 1 && Fits(p[0], arg)) args = new[] { arg };
					else if (p.Length == 2 && p[0].ParameterType.IsInstanceOfType(this) && Fits(p[1], arg)) args = new[] { this, arg };
					else continue;
					found = m;
					break;
				}
				if (found == null) continue;
				found.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
				break;
			}
		}
	}

	private static bool Fits(ParameterInfo p, object arg) {
		return arg == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(arg);
	}
}
