// Stand-in for UnityEngine.GameObject (engine core): the scene is every live GameObject. Components, activation
// (Awake once when first active in hierarchy, OnEnable/OnDisable), component queries and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeValue = true;

		public GameObject(string name)
		{
			this.name = name;
			Attach(transform = new Transform());
			all.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => activeValue;
		public bool activeInHierarchy => activeValue && (transform.parentT == null || transform.parentT.go.activeInHierarchy);
		/// <summary>Unity 4 shortcut for GetComponent&lt;Renderer&gt;().</summary>
		public Renderer renderer => GetComponent<Renderer>();

		public void SetActive(bool value)
		{
			if (activeValue == value) return;
			bool was = activeInHierarchy;
			activeValue = value;
			HierarchyChanged(was);
		}

		internal void HierarchyChanged(bool was)
		{
			if (destroyed) return;
			bool now = activeInHierarchy;
			if (now && !was) Activate();
			else if (was && !now) Deactivate();
		}

		/// <summary>This object just became active in hierarchy: Awake (first time) and OnEnable, parents before children.</summary>
		internal void Activate()
		{
			foreach (var c in components.ToArray())
			{
				if (destroyed || !activeInHierarchy) return;
				if (c is MonoBehaviour mb && !mb.destroyed) mb.Wake();
			}
			foreach (var t in transform.children.ToArray())
				if (t.go.activeValue && activeInHierarchy) t.go.Activate();
		}

		internal void Deactivate()
		{
			foreach (var c in components.ToArray()) if (c is MonoBehaviour mb) mb.Sleep();
			foreach (var t in transform.children.ToArray()) if (t.go.activeValue) t.go.Deactivate();
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			c.OnAttached();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>Adds the [RequireComponent] types first; on an active object Awake and OnEnable run before it returns.</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + componentType + " to '" + name + "'");
				return null;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.requiredComponent != null && GetComponent(r.requiredComponent) == null) AddComponent(r.requiredComponent);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.Wake();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		/// <summary>This object and its descendants, depth first; inactive ones only with includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			Collect(r, includeInactive);
			return r.ToArray();
		}
		void Collect<T>(List<T> r, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in components) if (c is T t) r.Add(t);
			foreach (var child in transform.children) child.go.Collect(r, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parentT)
				foreach (var c in t.go.components) if (c is T found) return found;
			return default(T);
		}

		/// <summary>Calls the method of that name on every MonoBehaviour here (with value when it takes one parameter);
		/// nothing when the object is inactive.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, methodName, true, value);
		}

		/// <summary>OnDisable for the active ones, then OnDestroy for every component that woke, parents first.</summary>
		internal override void DestroyNow()
		{
			var tree = new List<GameObject>();
			CollectTree(tree);
			foreach (var g in tree) g.dying = true;
			if (activeInHierarchy) Deactivate();
			foreach (var g in tree)
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) { mb.StopAllCoroutines(); if (mb.awoken) Messages.Send(mb, "OnDestroy"); }
			foreach (var g in tree)
			{
				g.destroyed = true;
				all.Remove(g);
				foreach (var c in g.components) { c.destroyed = true; c.OnDetached(); }
			}
			transform.parentT?.children.Remove(transform);
		}
		void CollectTree(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (var child in transform.children) child.go.CollectTree(tree);
		}

		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb) { mb.Sleep(); if (mb.awoken) Messages.Send(mb, "OnDestroy"); }
			c.destroyed = true;
			components.Remove(c);
			c.OnDetached();
		}

		/// <summary>Copies this hierarchy for Instantiate: new objects, fresh components (no messages yet), same parenting.</summary>
		internal GameObject CopyTree(Dictionary<Object, Object> map)
		{
			var g = new GameObject(name) { tag = tag, activeValue = activeValue };
			map[this] = g;
			map[transform] = g.transform;
			g.transform.CopyLocal(transform);
			foreach (var c in components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)NewInstance(c.GetType());
				g.Attach(n);
				map[c] = n;
			}
			foreach (var child in transform.children)
			{
				var cg = child.go.CopyTree(map);
				cg.transform.parentT = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}
	}
}
