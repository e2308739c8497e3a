/*
 * Holds a track's waypoints and draws its centre, left and right lines as gizmos when selected in
 * the editor. With wrapPaths, each line gets one extra point back to the first node, closing the
 * loop. useCurvedPaths switches from straight segments to iTween curves.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TrackPath : MonoBehaviour
{
	/// <summary>
	/// Starts with three zero waypoints.
	/// </summary>
	public List<TrackWaypoint> nodes = new List<TrackWaypoint>() { TrackWaypoint.zero, TrackWaypoint.zero, TrackWaypoint.zero};
	public int nodeCount;
	public bool useCurvedPaths;

	public Color pathColor = Color.cyan;

	public bool pathVisible = true;
	public bool onlyDrawLast = true;
	public bool wrapPaths = true;
	public bool drawBalls = true;

	public TrackPathData GetPathData(Vector3 point)
	{
		return new TrackPathData();
	}

	private static void DrawPath(Vector3[] line, Color color)
	{
		Gizmos.color = color;
		// Draws Length - 1 lines joining consecutive points, so arrays of fewer than two points
		// draw nothing.
		for (int i = 0; i < line.Length - 1; i++)
		{
			Gizmos.DrawLine(line[i], line[i + 1]);
		}
	}

	void OnDrawGizmosSelected()
	{
		if (nodes.Count > 0)
		{
			// With wrapping, 4 nodes give 5 points, the last a copy of node 0.
			Vector3[] path = new Vector3[wrapPaths ? nodes.Count + 1 : nodes.Count];
			Vector3[] leftPath = new Vector3[wrapPaths ? nodes.Count + 1 : nodes.Count];
			Vector3[] rightPath = new Vector3[wrapPaths ? nodes.Count + 1 : nodes.Count];

			for (int i = 0; i < nodes.Count; i++)
			{
				path[i] = nodes[i].origin;
				leftPath[i] = nodes[i].LeftPoint;
				rightPath[i] = nodes[i].RightPoint;

				if (drawBalls)
				{
					// Blue spheres mark left points and red spheres mark right points, matching
					// the line colours.
					Gizmos.color = Color.blue;
					Gizmos.DrawSphere(nodes[i].LeftPoint, 0.05f);
					Gizmos.color = Color.red;
					Gizmos.DrawSphere(nodes[i].RightPoint, 0.05f);
				}
			}

			if (wrapPaths)
			{
				path[path.Length - 1] = nodes[0].origin;
				leftPath[path.Length - 1] = nodes[0].LeftPoint;
				rightPath[path.Length - 1] = nodes[0].RightPoint;
			}

			if (useCurvedPaths)
			{
				iTween.DrawPath(path, pathColor);
				iTween.DrawPath(leftPath, Color.blue);
				iTween.DrawPath(rightPath, Color.red);
			}
			else
			{
				DrawPath(path, pathColor);
				DrawPath(leftPath, Color.blue);
				DrawPath(rightPath, Color.red);
			}
		}
	}
}
