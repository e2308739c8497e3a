// Stand-in for the Unity engine (not Unity's code): Physics (raycasts against box and mesh colliders, and a plain
// fixed-step overlap check that sends trigger and collision messages), Physics2D, RaycastHit(2D), Collision, ContactPoint.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Transform transform { get; internal set; }
		public float distance { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
	}

	public struct ContactPoint
	{
		public Collider thisCollider { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		internal Collision(ContactPoint[] contacts) { this.contacts = contacts; }

		public ContactPoint[] contacts { get; }
	}

	public static class Physics
	{
		/// <summary>A transform's local-to-world map (columns from TransformPoint) and its inverse.</summary>
		internal struct Affine
		{
			internal readonly Vector3 origin, axisX, axisY, axisZ;
			private readonly Vector3 inverseX, inverseY, inverseZ;
			internal readonly bool valid;

			internal Affine(Transform transform)
			{
				origin = transform.TransformPoint(Vector3.zero);
				axisX = transform.TransformPoint(Vector3.right) - origin;
				axisY = transform.TransformPoint(Vector3.up) - origin;
				axisZ = transform.TransformPoint(Vector3.forward) - origin;
				float determinant = Vector3.Dot(axisX, Vector3.Cross(axisY, axisZ));
				valid = Math.Abs(determinant) > 1E-12f;
				inverseX = valid ? Vector3.Cross(axisY, axisZ) / determinant : Vector3.zero;
				inverseY = valid ? Vector3.Cross(axisZ, axisX) / determinant : Vector3.zero;
				inverseZ = valid ? Vector3.Cross(axisX, axisY) / determinant : Vector3.zero;
			}

			internal Vector3 Point(Vector3 local) { return origin + axisX * local.x + axisY * local.y + axisZ * local.z; }
			internal Vector3 InverseVector(Vector3 world) { return new Vector3(Vector3.Dot(inverseX, world), Vector3.Dot(inverseY, world), Vector3.Dot(inverseZ, world)); }
			internal Vector3 InversePoint(Vector3 world) { return InverseVector(world - origin); }
			internal Vector3 Normal(Vector3 local) { return (inverseX * local.x + inverseY * local.y + inverseZ * local.z).normalized; }
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, false);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		/// <summary>
		/// Results come back sorted nearest first, unlike Unity's RaycastAll, whose result order is
		/// not defined.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, 0f, maxDistance, layerMask, false).ToArray();
		}

		/// <summary>Colliders are widened by the radius (a box around a mesh collider's vertices); colliders the sphere
		/// starts in are hit at distance 0.</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, radius, maxDistance, layerMask, true).ToArray();
		}

		/// <summary>Hits nearest first against enabled colliders on the mask's layers.</summary>
		private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, bool sweep)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0f)
				return hits;
			direction = direction.normalized;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				Affine affine = new Affine(collider.transform);
				RaycastHit hit = new RaycastHit();
				MeshCollider meshCollider = collider as MeshCollider;
				bool found = !affine.valid ? false : meshCollider != null && !sweep
					? meshCollider.sharedMesh != null && RayMesh(affine, meshCollider.sharedMesh, origin, direction, ref hit)
					: RayBox(affine, collider.LocalBox(), origin, direction, radius, sweep, ref hit);
				if (!found || hit.distance > maxDistance)
					continue;
				hit.collider = collider;
				Rigidbody body = collider.attachedRigidbody;
				hit.transform = body != null ? body.transform : collider.transform;
				hits.Add(hit);
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		/// <summary>Slab test in the box's local space; the box is widened by the radius in world units.</summary>
		private static bool RayBox(Affine affine, Bounds box, Vector3 origin, Vector3 direction, float radius, bool sweep, ref RaycastHit hit)
		{
			Vector3 localOrigin = affine.InversePoint(origin) - box.center, localDirection = affine.InverseVector(direction);
			// Widening every axis by the radius turns the swept sphere into a box with square
			// edges and corners, so near a box's edges or corners this reports hits that Unity's
			// true sphere sweep would miss.
			Vector3 extents = box.extents + new Vector3(radius / affine.axisX.magnitude, radius / affine.axisY.magnitude, radius / affine.axisZ.magnitude);
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			Vector3 enterNormal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(localDirection[i]) < 1E-12f)
				{
					if (Math.Abs(localOrigin[i]) > extents[i])
						return false;
					continue;
				}
				float near = (-Math.Sign(localDirection[i]) * extents[i] - localOrigin[i]) / localDirection[i];
				float far = (Math.Sign(localDirection[i]) * extents[i] - localOrigin[i]) / localDirection[i];
				if (near > enter)
				{
					enter = near;
					enterNormal = Axis(i, -Math.Sign(localDirection[i]));
				}
				exit = Math.Min(exit, far);
			}
			if (enter > exit || exit < 0f || (enter < 0f && !sweep))
				return false;
			if (enter < 0f)
			{
				hit.distance = 0f;
				hit.normal = -direction;
				return true;
			}
			hit.distance = enter;
			hit.normal = affine.Normal(enterNormal);
			hit.point = origin + direction * enter - hit.normal * radius;
			return true;
		}

		/// <summary>Nearest triangle, either side; textureCoord interpolated from the mesh UVs.</summary>
		private static bool RayMesh(Affine affine, Mesh mesh, Vector3 origin, Vector3 direction, ref RaycastHit hit)
		{
			Vector3[] vertices = mesh.meshVertices;
			Vector2[] uv = mesh.meshUV;
			int[] triangles = mesh.meshTriangles;
			float best = float.PositiveInfinity;
			for (int k = 0; k + 2 < triangles.Length; k += 3)
			{
				int i0 = triangles[k], i1 = triangles[k + 1], i2 = triangles[k + 2];
				if (Math.Max(i0, Math.Max(i1, i2)) >= vertices.Length)
					continue;
				Vector3 a = affine.Point(vertices[i0]), edge1 = affine.Point(vertices[i1]) - a, edge2 = affine.Point(vertices[i2]) - a;
				Vector3 p = Vector3.Cross(direction, edge2);
				float determinant = Vector3.Dot(edge1, p);
				if (Math.Abs(determinant) < 1E-12f)
					continue;
				Vector3 s = origin - a, q = Vector3.Cross(s, edge1);
				float u = Vector3.Dot(s, p) / determinant, v = Vector3.Dot(direction, q) / determinant, t = Vector3.Dot(edge2, q) / determinant;
				if (u < 0f || v < 0f || u + v > 1f || t < 0f || t >= best)
					continue;
				best = t;
				Vector3 normal = Vector3.Cross(edge1, edge2).normalized;
				hit.distance = t;
				hit.point = origin + direction * t;
				// A back-facing triangle counts as a hit, with its normal flipped to face the ray,
				// unlike Unity, which skips back faces of mesh colliders unless
				// Physics.queriesHitBackfaces is set.
				hit.normal = Vector3.Dot(normal, direction) > 0f ? -normal : normal;
				hit.textureCoord = Math.Max(i0, Math.Max(i1, i2)) < uv.Length
					? new Vector2(uv[i0].x * (1f - u - v) + uv[i1].x * u + uv[i2].x * v, uv[i0].y * (1f - u - v) + uv[i1].y * u + uv[i2].y * v)
					: Vector2.zero;
			}
			return best < float.PositiveInfinity;
		}

		#region Fixed step

		/// <summary>An unordered pair of colliders.</summary>
		private struct Pair : IEquatable<Pair>
		{
			private readonly Collider a, b;

			internal Pair(Collider a, Collider b) { this.a = a; this.b = b; }

			public bool Equals(Pair other) { return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a)); }
			public override bool Equals(object other) { return other is Pair pair && Equals(pair); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		/// <summary>A touching pair as seen in the last step, with the objects that get its messages.</summary>
		private class Contact
		{
			internal Collider first, second;
			internal GameObject firstReceiver, secondReceiver;
			internal bool trigger;
		}

		private static Dictionary<Pair, Contact> touching = new Dictionary<Pair, Contact>();

#pragma warning disable CA2255 // the engine stand-in hooks its reset in when the assembly loads
		[ModuleInitializer]
		internal static void RegisterReset()
		{
			Host.Resetting += () =>
			{
				touching.Clear();
				RenderSettings.Reset();
			};
		}
#pragma warning restore CA2255

		/// <summary>Called by the frame loop once per fixed step: each enabled collider of an object with a Rigidbody (on it
		/// or a parent) is checked against every other enabled collider by world-box overlap. Trigger pairs send
		/// OnTriggerEnter(other) once per entry to both colliders' objects (and their Rigidbody objects); solid pairs send
		/// OnCollisionEnter/Stay/Exit(Collision) to each side's Rigidbody object (or collider object).</summary>
		internal static void Simulate()
		{
			Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
			Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
			Dictionary<Pair, Contact> now = new Dictionary<Pair, Contact>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < colliders.Length; i++)
			{
				if (bodies[i] == null)
					continue;
				for (int j = 0; j < colliders.Length; j++)
				{
					Pair pair = new Pair(colliders[i], colliders[j]);
					// Contact is judged by the world axis-aligned boxes, so rotated or mesh
					// colliders touch whenever their boxes do, unlike Unity, which tests the real
					// shapes.
					if (ReferenceEquals(bodies[i], bodies[j]) || now.ContainsKey(pair) || !Overlap(bounds[i], bounds[j], out int axis, out float sign))
						continue;
					Contact contact = new Contact
					{
						first = colliders[i], second = colliders[j], trigger = colliders[i].isTrigger || colliders[j].isTrigger,
						firstReceiver = bodies[i].gameObject, secondReceiver = bodies[j] != null ? bodies[j].gameObject : colliders[j].gameObject
					};
					now[pair] = contact;
					bool entered = !touching.ContainsKey(pair);
					// Trigger pairs get no further messages while they stay or once they part,
					// unlike Unity, which also sends OnTriggerStay each step and OnTriggerExit on
					// separation.
					if (contact.trigger && entered)
						messages.Add(() => { Trigger(contact.first, contact.firstReceiver, contact.second); Trigger(contact.second, contact.secondReceiver, contact.first); });
					else if (!contact.trigger)
					{
						string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
						messages.Add(() => { Collide(contact.firstReceiver, message, contact.first, Axis(axis, sign)); Collide(contact.secondReceiver, message, contact.second, Axis(axis, -sign)); });
					}
				}
			}
			foreach (KeyValuePair<Pair, Contact> old in touching)
			{
				Contact contact = old.Value;
				if (!contact.trigger && !now.ContainsKey(old.Key))
					messages.Add(() => { contact.firstReceiver.SendMessage("OnCollisionExit", new Collision(new ContactPoint[0])); contact.secondReceiver.SendMessage("OnCollisionExit", new Collision(new ContactPoint[0])); });
			}
			touching = now;
			foreach (Action message in messages)
				message();
		}

		/// <summary>Overlap of two world boxes; the normal lies along the axis of least penetration, its sign points from b towards a.</summary>
		private static bool Overlap(Bounds a, Bounds b, out int axis, out float sign)
		{
			axis = 0;
			sign = 1f;
			float least = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float overlap = Math.Min(a.max[i] - b.min[i], b.max[i] - a.min[i]);
				if (overlap <= 0f)
					return false;
				if (overlap < least)
				{
					least = overlap;
					axis = i;
					sign = a.center[i] >= b.center[i] ? 1f : -1f;
				}
			}
			return true;
		}

		private static void Trigger(Collider self, GameObject receiver, Collider other)
		{
			self.gameObject.SendMessage("OnTriggerEnter", other);
			if (!ReferenceEquals(receiver, self.gameObject))
				receiver.SendMessage("OnTriggerEnter", other);
		}

		private static void Collide(GameObject receiver, string message, Collider self, Vector3 normal)
		{
			receiver.SendMessage(message, new Collision(new[] { new ContactPoint { thisCollider = self, normal = normal } }));
		}

		/// <summary>The world axis of that index (0 x, 1 y, 2 z), of that length.</summary>
		private static Vector3 Axis(int index, float length)
		{
			return new Vector3(index == 0 ? length : 0f, index == 1 ? length : 0f, index == 2 ? length : 0f);
		}

		#endregion
	}

	public static class Physics2D
	{
		/// <summary>Hits the enabled BoxCollider2D (on the mask's layers) whose box contains the origin's x,y at distance 0;
		/// of several, the one with the lowest z.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			// The distance argument is never read and the direction only sets the returned normal,
			// unlike Unity, which casts along the direction and stops at that distance.
			RaycastHit2D best = default(RaycastHit2D);
			float bestZ = float.PositiveInfinity;
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				BoxCollider2D box = collider as BoxCollider2D;
				if (box == null || !box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0 || box.transform.position.z >= bestZ)
					continue;
				Physics.Affine affine = new Physics.Affine(box.transform);
				Vector3 local = affine.InversePoint(new Vector3(origin.x, origin.y, box.transform.position.z));
				if (!affine.valid || Math.Abs(local.x - box.offset.x) > box.size.x * 0.5f || Math.Abs(local.y - box.offset.y) > box.size.y * 0.5f)
					continue;
				bestZ = box.transform.position.z;
				Vector3 back = -new Vector3(direction.x, direction.y).normalized;
				best = new RaycastHit2D { transform = box.transform, distance = 0f, point = origin, normal = back };
			}
			return best;
		}
	}
}
