/*
 * Builds a flat strip mesh along pathEditor.nodes and puts it on this object's MeshFilter. Each
 * Create method copies the waypoints with scaled widths, then ConstructMesh samples the right,
 * left and centre lines into vertex pairs, UVs and triangles. CreateTouchMesh always samples once
 * per point. Each call assigns a new mesh in place of the previous one, and the shared lists are
 * emptied afterwards so builds do not mix.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackBuilder : MonoBehaviour
{
	public string touchMeshName;
	public string normalMeshName;
	public TrackPath pathEditor;

	public int samplesPerPoint = 1;

	public float normalMeshSizeMod = 1;
	public float touchMeshSizeIncrease = 2;

	private List<TrackWaypoint> points;
	private MeshFilter meshFilter;
	private Mesh mesh;

	private List<Vector3> vertices = new List<Vector3>();
	private List<int> triangles = new List<int>();
	private List<Vector2> uvs = new List<Vector2>();

	private int indexCount = 0;

	public void CreateNormalMesh()
	{
		SetupMesh(normalMeshName);

		List<TrackWaypoint> normalMeshNodes = new List<TrackWaypoint>();
		foreach (TrackWaypoint waypoint in pathEditor.nodes)
		{
			TrackWaypoint newNormalMeshPoint = new TrackWaypoint();
			newNormalMeshPoint.origin = waypoint.origin;
			newNormalMeshPoint.angleRoll = waypoint.angleRoll;
			newNormalMeshPoint.angleYaw = waypoint.angleYaw;

			newNormalMeshPoint.distanceLeft = waypoint.distanceLeft * normalMeshSizeMod;
			newNormalMeshPoint.distanceRight = waypoint.distanceRight * normalMeshSizeMod;

			normalMeshNodes.Add(newNormalMeshPoint);
		}

		ConstructMesh(normalMeshNodes);
	}

	public void CreateTouchMesh()
	{
		SetupMesh(touchMeshName);

		List<TrackWaypoint> touchMeshNodes = new List<TrackWaypoint>();
		foreach (TrackWaypoint waypoint in pathEditor.nodes)
		{
			TrackWaypoint newTouchMeshPoint = new TrackWaypoint();
			newTouchMeshPoint.origin = waypoint.origin;
			newTouchMeshPoint.angleRoll = waypoint.angleRoll;
			newTouchMeshPoint.angleYaw = waypoint.angleYaw;

			newTouchMeshPoint.distanceLeft = waypoint.distanceLeft * touchMeshSizeIncrease;
			newTouchMeshPoint.distanceRight = waypoint.distanceRight * touchMeshSizeIncrease;

			touchMeshNodes.Add(newTouchMeshPoint);
		}

		int savedSamplesPerPoint = samplesPerPoint;
		samplesPerPoint = 1;
		ConstructMesh(touchMeshNodes);
		// GetPointOnPath and TotalMagnitude read the field, so it is set to 1 only around this
		// build and then restored.
		samplesPerPoint = savedSamplesPerPoint;
	}

	private void ConstructMesh(List<TrackWaypoint> meshWaypoints)
	{
		// first store the points as vectors in an array
		points = meshWaypoints;

		Vector3[] leftPoints = new Vector3[points.Count];
		Vector3[] rightPoints = new Vector3[points.Count];
		Vector3[] centrePoints = new Vector3[points.Count];
		for (int i = 0; i < points.Count; i++)
		{
			leftPoints[i] = points[i].LeftPoint;
			rightPoints[i] = points[i].RightPoint;
			centrePoints[i] = points[i].origin;
		}

		// TotalMagnitude reads points.Count, so points must be set first. Its sampled centre-line
		// length spreads U from 0 to 1.
		float totalMagnitude = TotalMagnitude(ref centrePoints);

		// make the mesh by storing vertices and setting a triangle order
		float minUVX = 0.0f;
		Vector3 previousCentrePoint = iTween.PointOnPath(centrePoints, 0.0f);
		for (int i = 0; i < points.Count * samplesPerPoint + 1; i++)
		{
			// Each sample adds a right vertex then a left one, with U the distance covered so far
			// over the total, and V 0 on the right, 1 on the left. Four points at one sample each
			// give 5 samples and 10 vertices.
			vertices.Add(GetPointOnPath(ref rightPoints, (float)i / (points.Count * samplesPerPoint)));
			vertices.Add(GetPointOnPath(ref leftPoints, (float)i / (points.Count * samplesPerPoint)));

			if(i != 0)
			{
				Vector3 newCentrePoint = GetPointOnPath(ref centrePoints, (float)i / (points.Count * samplesPerPoint));
				minUVX += Vector3.Magnitude(newCentrePoint - previousCentrePoint) / totalMagnitude;

				previousCentrePoint = newCentrePoint;
			}

			uvs.Add(new Vector2(minUVX, 0.0f));
			uvs.Add(new Vector2(minUVX, 1.0f));
		}

		for(int j = 0; j < points.Count * samplesPerPoint + 1; j++)
		{
			if (j < points.Count * samplesPerPoint)
			{
				// Quad j joins pair j to pair j + 1. The final pair starts no quad unless
				// wrapPaths links it back to pair 0.
				triangles.Add(indexCount);
				triangles.Add(indexCount + 1);
				triangles.Add(indexCount + 2);
				triangles.Add(indexCount + 1);
				triangles.Add(indexCount + 3);
				triangles.Add(indexCount + 2);
			}
			else if (pathEditor.wrapPaths)
			{
				triangles.Add(indexCount);
				triangles.Add(indexCount + 1);
				triangles.Add(0);
				triangles.Add(indexCount + 1);
				triangles.Add(1);
				triangles.Add(0);
			}

			indexCount += 2;
		}

        mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uvs.ToArray();
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();

		// clear arrays
		vertices.Clear();
		triangles.Clear();
		uvs.Clear();

		indexCount = 0;
	}

	private Vector3 GetPointOnPath(ref Vector3[] path, float percentage)
	{
		if (samplesPerPoint == 1)
		{
			// With one sample per point, t maps straight to a clamped waypoint index: for 4 points
			// t = 1 gives index 3, so the last sample repeats the last waypoint and adds zero
			// length. Otherwise iTween interpolates a curve.
			return path[Mathf.Clamp(Mathf.FloorToInt(path.Length * percentage), 0, path.Length - 1)];
		}

		return iTween.PointOnPath(path, percentage);
	}

	private void SetupMesh(string name)
	{
		// Create a mesh component
		meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null)
		{
			// A renderer is added only when the MeshFilter is missing too.
			gameObject.AddComponent<MeshRenderer>();
			meshFilter = gameObject.AddComponent<MeshFilter>();
		}

		meshFilter.sharedMesh = new Mesh();

		mesh = meshFilter.sharedMesh;
		mesh.name = name;
	}

	private float TotalMagnitude(ref Vector3[] path)
	{
		Vector3 lastPoint = GetPointOnPath(ref path, 0.0f);
		float totalMagnitude = 0.0f;

		for (int i = 1; i < points.Count * samplesPerPoint + 1; i++)
		{
			Vector3 newPoint = GetPointOnPath(ref path, (float)i / (points.Count * samplesPerPoint));
			totalMagnitude += Vector3.Magnitude(newPoint - lastPoint);
			lastPoint = newPoint;
		}

		return totalMagnitude;
	}
}
