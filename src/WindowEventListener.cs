using UnityEngine;

/// <summary>
/// Window life-cycle hooks; the Window on the same object calls them. They do nothing here:
/// subclasses override the ones they need.
/// </summary>
public class WindowEventListener : MonoBehaviour {
	public virtual void OnWillAppear() {}

	public virtual void OnDidAppear() {}

	public virtual void OnWillDisappear() {}

	public virtual void OnDidDisappear() {}
}
