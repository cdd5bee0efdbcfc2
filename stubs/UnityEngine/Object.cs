// Stand-in for UnityEngine.Object (engine core): name, Unity's rule that a destroyed object == null,
// Destroy (end of frame) and DestroyImmediate, Instantiate (a deep copy with Unity's serialization rules) and
// FindObject(s)OfType over the live objects of active GameObjects and the live ScriptableObjects;
// Resources.FindObjectsOfTypeAll over those of inactive GameObjects too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed, destroyPending, dying;
		internal static readonly List<Object> pendingDestroy = new List<Object>();

		/// <summary>A component's name is its GameObject's.</summary>
		public string name
		{
			get => this is Component c && c.go != null ? c.go.objectName : objectName;
			set { if (this is Component c && c.go != null) c.go.objectName = value; else objectName = value; }
		}
		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) { bool x = IsNull(a), y = IsNull(b); return x || y ? x && y : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>Destroyed at the end of the current frame (EngineHost.Step); until then it is still alive.</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyPending) return;
			obj.destroyPending = true;
			pendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj) || obj.dying) return;
			obj.dying = true;
			obj.DestroyNow();
		}
		/// <summary>There are no scenes to load: every object already survives.</summary>
		public static void DontDestroyOnLoad(Object target) { }
		internal virtual void DestroyNow() => destroyed = true;

		public static Object Instantiate(Object original) => Clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);

		public static T FindObjectOfType<T>() where T : Object => (T)FindAll(typeof(T)).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

		internal static IEnumerable<Object> FindAll(Type type, bool inactive = false)
		{
			foreach (var g in GameObject.all.ToArray())
			{
				if (g.destroyed || !inactive && !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
			}
			foreach (var s in ScriptableObject.live.ToArray()) if (type.IsInstanceOfType(s)) yield return s;
		}

		// ---- Instantiate: a new instance of each object (field initializers run), then its serialized fields copied.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			var src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				var copy = (Object)NewInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, original.GetType(), map, 0);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject so) so.Created();
				return copy;
			}
			var root = src.CopyTree(map);
			root.name = src.name + "(Clone)";
			var t = root.transform;
			t.localPosition = place ? position : src.transform.position;
			t.localRotation = place ? rotation : src.transform.rotation;
			t.localScale = src.transform.lossyScale;
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
			if (root.activeSelf) root.Activate();
			return map[original];
		}

		internal static object NewInstance(Type t) =>
			t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		/// <summary>The engine's own types (namespace UnityEngine of this assembly) keep all their non-[NonSerialized] fields,
		/// as Unity's native objects do; scripts keep public and [SerializeField] fields, not readonly ones.</summary>
		static bool IsNative(Type t) => t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly;
		static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		static readonly Dictionary<Type, bool> serializable = new Dictionary<Type, bool>();

		static bool Serializable(Type t)
		{
			if (serializable.TryGetValue(t, out var r)) return r;
			if (typeof(Delegate).IsAssignableFrom(t)) r = false;
			else if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsNative(t)) r = true;
			else if (t.IsArray) r = t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) r = Serializable(t.GetGenericArguments()[0]);
			else r = t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && t.Namespace?.StartsWith("System") != true;
			return serializable[t] = r;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (var t = type; t != null && t != typeof(object) && !IsCore(t); t = t.BaseType)
			{
				bool native = IsNative(t);
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !Serializable(f.FieldType)) continue;
					if (!native && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, depth + 1));
				}
			}
			if (src is Behaviour b) ((Behaviour)dst).enabledValue = b.enabledValue;
		}

		/// <summary>By value, except UnityEngine.Object references: re-pointed at the copy when inside the copied hierarchy.</summary>
		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType && IsNative(t)) return v;
			if (v is Array a)
			{
				var e = t.GetElementType();
				if (e.IsPrimitive || e.IsEnum || e == typeof(string)) return a.Clone();
				var r = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
				return r;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var x in l) r.Add(Copy(x, map, depth));
				return r;
			}
			if (depth > 10 || !Serializable(t)) return null; // Unity's depth limit for nested serializable classes
			var c = NewInstance(t);
			CopyFields(v, c, t, map, depth);
			return c;
		}
	}

	public static class Resources
	{
		/// <summary>Every live object of that type, in active or inactive GameObjects, and the live ScriptableObjects.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindAll(typeof(T), true).Cast<T>().ToArray();
	}
}
