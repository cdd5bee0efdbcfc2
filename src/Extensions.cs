using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's helper extensions. They live in the global namespace, which extension lookup
/// searches before the imported ones.
/// </summary>
public static class MonoBehaviourExtensions {
	/// <summary>
	/// One Debug.Log line: the object's name, then the messages separated by spaces.
	/// </summary>
	public static void Log(this MonoBehaviour self, params object[] messages) {
		Debug.Log(self.name + ": " + string.Join(" ", messages.Select(each => each == null ? "null" : each.ToString()).ToArray()));
	}

	public static void GetComponent<T>(this Component self, out T component) {
		component = self.GetComponent<T>();
	}

	public static void GetComponentsInChildren<T>(this Component self, out T[] components, bool includeInactive) {
		components = self.GetComponentsInChildren<T>(includeInactive);
	}
}

public static class TransformExtensions {
	public static void ResetLocalTransform(this Transform transform) {
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
}

public static class NumberExtensions {
	public static float Clamped(this float value, float min = 0, float max = float.MaxValue) {
		return value < min ? min : value > max ? max : value;
	}

	public static int Clamped(this int value, int min, int max) {
		return value < min ? min : value > max ? max : value;
	}

	public static float Abs(this float value) {
		return Math.Abs(value);
	}

	public static int RoundToInt(this float value) {
		return (int)Math.Round(value);
	}

	/// <summary>
	/// A random int from 0 up to max, max excluded.
	/// </summary>
	public static int Random(this int max) {
		return UnityEngine.Random.Range(0, max);
	}

	public static float Random(this float max) {
		return UnityEngine.Random.Range(0f, max);
	}
}

public static class EnumerableExtensions {
	public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) {
		return source == null || !source.Any();
	}

	public static bool IsEmpty<T>(this IEnumerable<T> source) {
		return !source.Any();
	}

	/// <summary>
	/// A random element, or the default value for an empty sequence.
	/// </summary>
	public static T RandomElement<T>(this IEnumerable<T> source) {
		var list = source as IList<T> ?? source.ToList();
		return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Lazy: the action runs on each element as the result is enumerated.
	/// </summary>
	public static IEnumerable<T> Map<T>(this IEnumerable<T> source, Action<T> action) {
		foreach (var each in source) {
			action(each);
			yield return each;
		}
	}

	public static void MapImmediate<T>(this IEnumerable<T> source, Action<T> action) {
		foreach (var each in source)
			action(each);
	}

	public static string ContentsToString<T>(this IEnumerable<T> source) {
		return "[" + string.Join(", ", source.Select(each => each == null ? "null" : each.ToString()).ToArray()) + "]";
	}

	public static void SetBool(this IEnumerable<Animator> animators, string name, bool value) {
		foreach (var each in animators)
			each.SetBool(name, value);
	}
}

public static class DFExtensions {
	/// <summary>
	/// Instantiates the prefab (a GameObject or a component) and adds the copy's control as a child
	/// of parent. Returns the copy; "unsafe" because the prefab must carry a dfControl.
	/// </summary>
	public static T AddPrefabUnsafe<T>(this dfControl parent, T prefab) where T : UnityEngine.Object {
		var copy = (T)UnityEngine.Object.Instantiate(prefab);
		var gameObject = copy as GameObject;
		parent.AddControl(gameObject != null ? gameObject.GetComponent<dfControl>() : (copy as Component).GetComponent<dfControl>());
		return copy;
	}
}
