// Stand-in for UnityEngine.Camera and GeometryUtility (engine core): an orthographic camera that looks along +Z from
// its transform's position (rotation ignored); screen coordinates in pixels, origin bottom-left; viewport 0..1.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		internal static readonly List<Camera> all = new List<Camera>();
		internal const float near = 0.3f, far = 1000f;
		/// <summary>Half the visible height in world units.</summary>
		public float orthographicSize { get; set; } = 5;
		/// <summary>Viewport rectangle (normalized) on the screen: the whole screen.</summary>
		public Rect rect { get; } = new Rect(0, 0, 1, 1);
		internal float aspect => (float)Screen.width / Screen.height;

		/// <summary>The first enabled camera of an active object tagged "MainCamera", else the first enabled one.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in all)
					if (c.isActiveAndEnabled)
					{
						if (c.go.tag == "MainCamera") return c;
						first ??= c;
					}
				return first;
			}
		}

		internal override void OnAttached() => all.Add(this);
		internal override void OnDetached() => all.Remove(this);

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			float h = orthographicSize;
			return new Vector3(c.x + (p.x - 0.5f) * 2 * h * aspect, c.y + (p.y - 0.5f) * 2 * h, c.z + p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var c = transform.position;
			float h = orthographicSize;
			return new Vector3((p.x - c.x) / (2 * h * aspect) + 0.5f, (p.y - c.y) / (2 * h) + 0.5f, p.z - c.z);
		}
		/// <summary>z of the result is the camera's z plus the given z.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public static class GeometryUtility
	{
		/// <summary>The orthographic view box: left, right, bottom, top, near, far, normals pointing inward (Unity's order).</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			var c = camera.transform.position;
			float h = camera.orthographicSize, w = h * camera.aspect;
			return new[] {
				new Plane(Vector3.right, c - Vector3.right * w), new Plane(Vector3.right * -1, c + Vector3.right * w),
				new Plane(Vector3.up, c - Vector3.up * h), new Plane(Vector3.down, c + Vector3.up * h),
				new Plane(Vector3.forward, c + Vector3.forward * Camera.near), new Plane(Vector3.back, c + Vector3.forward * Camera.far),
			};
		}
	}
}
