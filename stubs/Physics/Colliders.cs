// Stand-in for the Unity engine (not Unity's code): Collider, BoxCollider, MeshCollider, Collider2D, BoxCollider2D
// and Rigidbody. Shapes are oriented boxes (a mesh collider is tested by its triangles in raycasts).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>World axis-aligned box around the collider.</summary>
		public Bounds bounds
		{
			get
			{
				Physics.Affine affine = new Physics.Affine(transform);
				Bounds box = LocalBox();
				Vector3 e = box.extents;
				Vector3[] corners = new Vector3[8];
				for (int i = 0; i < 8; i++)
					corners[i] = affine.Point(box.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
				return Bounds.Around(corners);
			}
		}

		/// <summary>The shape as a box in the object's local space.</summary>
		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.zero); }

		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class MeshCollider : Collider
	{
		private Mesh colliderMesh;

		/// <summary>Defaults to the mesh of the object's MeshFilter.</summary>
		public Mesh sharedMesh
		{
			get
			{
				if (colliderMesh == null)
				{
					MeshFilter filter = GetComponent<MeshFilter>();
					return filter != null ? filter.sharedMesh : null;
				}
				return colliderMesh;
			}
			set { colliderMesh = value; }
		}

		internal override Bounds LocalBox()
		{
			Mesh mesh = sharedMesh;
			return mesh != null ? mesh.LocalBounds() : base.LocalBox();
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	public class Rigidbody : Component
	{
		public void MovePosition(Vector3 position) { transform.position = position; }
	}
}
