using System.Collections.Generic;
using UnityEngine;

public class FloorSegment
{
	public Vector3[] verts;
	public Vector2[] uvs;
	public int[] triangles;
}

public class FloorMeshGenerator : MonoBehaviour
{
	public float width;
	public float tileLength;

	public float entireFloorLength;
	public Material material;

	private List<FloorSegment> segments = new List<FloorSegment>();
	private Mesh mesh;
	private Material matInstance;

	private void Start()
	{
		MeshFilter sourceMeshFilter = gameObject.AddComponent<MeshFilter>();
		mesh = sourceMeshFilter.mesh;

		MeshRenderer sourceMeshRenderer = gameObject.AddComponent<MeshRenderer>();
		matInstance = new Material(material);
		sourceMeshRenderer.material = matInstance;

		CalculateSegments();
		RebuildMesh();

		// make chunk static so the mesh can get batched
		gameObject.isStatic = true;
	}
	
	/// <summary>
	/// Lays quads in the object's local space along +z from its origin for entireFloorLength, each
	/// tileLength long, and the last one shorter. Example: with length 25 and tile length 10, the
	/// quads are 10, 10 and 5 long. No segment is produced if the length is not positive.
	/// </summary>
	private void CalculateSegments()
	{
		float lastPos = 0;

		while(lastPos < entireFloorLength)
		{
			float remainingLength = entireFloorLength - lastPos;

			FloorSegment floor = new FloorSegment();
			floor.verts = new Vector3[4];
			
			Vector3 origin = Vector3.zero;
			
			origin.z += lastPos;
			
			floor.verts[0] = origin;
			floor.verts[0].x -= width / 2;
			
			floor.verts[1] = origin;
			floor.verts[1].x += width / 2;
			
			// The last tile is clipped to the remaining length instead of overrunning
			// entireFloorLength.
			origin.z += (remainingLength - tileLength) > 0 ? tileLength : remainingLength;
			
			floor.verts[2] = origin;
			floor.verts[2].x -= width / 2;
			
			floor.verts[3] = origin;
			floor.verts[3].x += width / 2;
			
			floor.uvs = new Vector2[4];
			// Every tile maps the full texture once, so the texture repeats per tile rather than
			// stretching.
			floor.uvs[0] = new Vector2(0, 0);
			floor.uvs[1] = new Vector2(1, 0);
			floor.uvs[2] = new Vector2(0, 1);
			floor.uvs[3] = new Vector2(1, 1);

			floor.triangles = new int[6];
			// The winding 0-2-1 and 1-2-3 faces upward, so the floor is visible from above.
			floor.triangles[0] = 0;
			floor.triangles[1] = 2;
			floor.triangles[2] = 1;
			
			floor.triangles[3] = 1;
			floor.triangles[4] = 2;
			floor.triangles[5] = 3;
			
			lastPos = origin.z;

			segments.Add(floor);
		}
	}

	private void RebuildMesh()
	{
		// create the list of all vertices to form segments
		List<Vector3> verts = new List<Vector3>();
		
		// create the list of UVs
		List<Vector2> uvs = new List<Vector2>();		
		
		// create index with triangles
		List<int> triangles = new List<int>();

		int startingIndex = 0;

		for(int i = 0; i < segments.Count; i++)
		{
			verts.AddRange(segments[i].verts);
			uvs.AddRange(segments[i].uvs);

			if (segments[i].triangles != null)
			{
				for (int j = 0; j < segments[i].triangles.Length; j++)
				{
					triangles.Add(startingIndex + segments[i].triangles[j]);
				}
			}

			// Indices are local to each segment, so they are offset by the number of vertices
			// already added.
			startingIndex += segments[i].verts.Length;
		}
		
		mesh.Clear();

		mesh.vertices = verts.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();

		mesh.RecalculateNormals();
	}
}
