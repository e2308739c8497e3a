// Stand-in for the Unity engine (not Unity's code): Ray, Bounds, Plane and GeometryUtility (frustum test).
using System;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 rayDirection;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; rayDirection = direction.normalized; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return rayDirection; } set { rayDirection = value.normalized; } }
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		/// <summary>The smallest box around the points (there is at least one).</summary>
		internal static Bounds Around(Vector3[] points)
		{
			Vector3 min = points[0], max = points[0];
			foreach (Vector3 p in points)
			{
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	/// <summary>
	/// In this stub, normal and distance are internal fields, and the only constructor takes three
	/// points plus a point on the inner side. Unity's Plane exposes normal and distance publicly
	/// and has public constructors.
	/// </summary>
	public struct Plane
	{
		internal Vector3 normal;
		internal float distance;

		internal Plane(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
		{
			normal = Vector3.Cross(b - a, c - a).normalized;
			distance = -Vector3.Dot(normal, a);
			if (Vector3.Dot(normal, inside) + distance < 0f) { normal = -normal; distance = -distance; }
		}
	}

	public static class GeometryUtility
	{
		/// <summary>Left, right, bottom, top, near, far; normals point into the frustum.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3[] c = new Vector3[8];
			for (int i = 0; i < 8; i++)
				c[i] = camera.ViewportToWorld((i & 1) == 0 ? 0f : 1f, (i & 2) == 0 ? 0f : 1f, (i & 4) == 0 ? camera.nearClipPlane : camera.farClipPlane);
			Vector3 inside = (c[0] + c[7]) * 0.5f;
			return new[]
			{
				new Plane(c[0], c[2], c[4], inside), new Plane(c[1], c[3], c[5], inside),
				new Plane(c[0], c[1], c[4], inside), new Plane(c[2], c[3], c[6], inside),
				new Plane(c[0], c[1], c[2], inside), new Plane(c[4], c[5], c[6], inside)
			};
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 center = bounds.center, extents = bounds.extents;
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal;
				float reach = Mathf.Abs(n.x) * extents.x + Mathf.Abs(n.y) * extents.y + Mathf.Abs(n.z) * extents.z;
				if (Vector3.Dot(n, center) + plane.distance + reach < 0f) return false;
			}
			return true;
		}
	}
}
