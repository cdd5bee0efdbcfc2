// Stand-in for UnityEngine.Transform (engine core): the hierarchy (parent, children) and local/world position,
// rotation and scale. Re-parenting keeps the world pose unless told otherwise and activates or deactivates the
// moved subtree when its activeInHierarchy changes. Enumerating a transform gives its children (a snapshot).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position
		{
			get => parentT == null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		/// <summary>World scale, ignoring the skew that rotated parents would add.</summary>
		public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		public Vector3 up => rotation * Vector3.up;
		/// <summary>From the world pose, without skew (as lossyScale).</summary>
		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lr * Vector3.Scale(ls, p) + lp;
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(lr) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - lp);
			return Div(v, ls);
		}
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		/// <summary>Setting it is SetParent(value, true).</summary>
		public Transform parent { get => parentT; set => SetParent(value, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			var p = IsNull(parent) ? null : parent;
			if (ReferenceEquals(p, parentT)) return;
			for (var a = p; a != null; a = a.parentT)
				if (a == this) { Debug.LogError("SetParent: '" + name + "' cannot become a child of itself or of its own child"); return; }
			bool was = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				rotation = wr;
				position = wp;
				ls = Div(ws, p == null ? Vector3.one : p.lossyScale);
			}
			go.HierarchyChanged(was);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		internal void CopyLocal(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }
		internal override void DestroyNow()
		{
			destroyPending = dying = false;
			Debug.LogError("Can't destroy the Transform of '" + name + "'; destroy the GameObject instead");
		}
	}
}
