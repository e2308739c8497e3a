// Stand-in for the Bezier curve plug-in (not its code): a BezierCurve runs through the BezierPoint components
// of its children, in order; each point has two handles (offsets from the point: handle1 towards the previous
// point, handle2 towards the next). Each segment is a cubic curve and gets an equal share of t in 0..1.
using System;
using UnityEngine;

public class BezierPoint : MonoBehaviour
{
	public Vector3 handle1;
	public Vector3 handle2;
}

public class BezierCurve : MonoBehaviour
{
	public Vector3 GetPointAt(float t)
	{
		BezierPoint[] points = GetComponentsInChildren<BezierPoint>();
		if (points.Length < 2)
		{
			return points.Length == 1 ? points[0].transform.position : transform.position;
		}
		int segments = points.Length - 1;
		int i = Math.Clamp((int)Math.Floor(t * segments), 0, segments - 1);
		float u = t * segments - i;
		Vector3 a = points[i].transform.position, b = a + points[i].handle2;
		Vector3 d = points[i + 1].transform.position, c = d + points[i + 1].handle1;
		float v = 1f - u;
		return a * (v * v * v) + b * (3f * v * v * u) + c * (3f * v * u * u) + d * (u * u * u);
	}
}
