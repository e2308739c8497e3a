/*
 * Serializable track waypoints. Each stores a centre, two angles in degrees and two widths, and
 * LeftPoint and RightPoint place the strip's edges on opposite sides of the centre.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackPathData
{
	public TrackWaypoint[] waypoints;
}

[Serializable]
public class TrackWaypoint
{
	public Vector3 origin;
	public float angleYaw;
	public float angleRoll;

	public float distanceLeft = 2.0f;
	public float distanceRight = 2.0f;

	public bool autorotate = true;

	public static TrackWaypoint zero
	{
		get
		{
			return new TrackWaypoint();
		}
	}

	public Vector3 LeftPoint
	{
		get
		{
			// 0.01745329 converts degrees to radians. The direction below has length 1, so with
			// both angles 0 it is (0, 0, 1), and the default width 2 puts LeftPoint 2 units along
			// +Z.
			float pitchRadians = 0.01745329f * angleRoll;
			float yawRadians = 0.01745329f * angleYaw;

            Vector3 normalizedPosition = new Vector3(Mathf.Cos(pitchRadians) * Mathf.Sin(yawRadians),
                Mathf.Sin(pitchRadians),
                Mathf.Cos(pitchRadians) * Mathf.Cos(yawRadians));
            return origin + normalizedPosition * distanceLeft;
		}
	}

	public Vector3 RightPoint
	{
		get
		{
			float pitchRadians = 0.01745329f * angleRoll;
			float yawRadians = 0.01745329f * angleYaw;

			Vector3 normalizedPosition = new Vector3(Mathf.Cos(pitchRadians) * Mathf.Sin(yawRadians),
				Mathf.Sin(pitchRadians),
				Mathf.Cos(pitchRadians) * Mathf.Cos(yawRadians));
			return origin - normalizedPosition * distanceRight;
		}
	}
}
