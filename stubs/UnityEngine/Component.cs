// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (engine core): a component belongs to one GameObject
// and answers its queries; Behaviour.enabled sends OnEnable/OnDisable while the object is active.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public Transform transform => go?.transform;
		public GameObject gameObject => go;
		/// <summary>Unity 4 shortcut for GetComponent&lt;Renderer&gt;().</summary>
		public Renderer renderer => go.renderer;

		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

		internal virtual void OnAttached() { }
		internal virtual void OnDetached() { }
		internal override void DestroyNow() => go.RemoveComponent(this);
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get => enabledValue;
			set { if (enabledValue != value) { enabledValue = value; EnabledChanged(); } }
		}
		public bool isActiveAndEnabled => enabledValue && go != null && go.activeInHierarchy;
		internal virtual void EnabledChanged() { }
	}
}
