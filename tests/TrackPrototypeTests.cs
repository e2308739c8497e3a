using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The static-camera track prototype: TrackBuilder's meshes and the dog that steers to the touched point.</summary>
public class TrackPrototypeTests : GameTest
{
	[Fact]
	public void TheTrackMeshesAreBuiltAndTheDogSteersToWhereTheTouchMeshIsTouched()
	{
		Play.Reset();
		Host.LoadScene("TrackPrototypeScene");
		Host.Frame();
		// Five waypoints across the screen: the normal mesh with four samples each, the touch mesh twice as wide with one;
		// U runs along the track from 0 to 1, V across it.
		Mesh normal = GameObject.Find("Track").GetComponent<MeshFilter>().sharedMesh;
		Mesh touch = GameObject.Find("TouchTrack").GetComponent<MeshCollider>().sharedMesh;
		Assert.Equal(("TrackNormal", 42, 4f), (normal.name, normal.vertices.Length, normal.vertices.Max(v => v.y)));
		Assert.Equal(("TrackTouch", 12, 8f), (touch.name, touch.vertices.Length, touch.vertices.Max(v => v.y)));
		Assert.Equal(new[] { 0, 0.25f, 0.5f, 0.75f, 1, 1 }, touch.uv.Where((uv, i) => i % 2 == 0).Select(uv => (float)System.Math.Round(uv.x, 3)));

		// A touch held on the touch mesh's point (-4, 2): the dog goes there, the camera stays behind it.
		GameObject dog = GameObject.Find("Dog");
		Camera camera = Camera.main;
		Vector3 point = camera.WorldToScreenPoint(GameObject.Find("TouchTrack").transform.TransformPoint(new Vector3(-4, 2, 0)));
		Host.TouchDown(new Vector2(point.x, point.y));
		Play.Run("wait 1.5");
		Host.TouchUp();
		Assert.Equal(-4, dog.transform.position.x, 0.2f);
		Assert.Equal(2, dog.transform.position.y, 0.2f);
		Assert.Equal(new Vector3(0, 0, dog.transform.position.z - 15), camera.transform.position);
	}
}
