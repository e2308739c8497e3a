using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The scenes' helper components where the example's scenes use them. KeyboardTextInput, Draggable and UIOpenUrlButton
/// are in no scene or prefab (nor added by any code), so nothing in the game reaches them.
/// </summary>
public class SceneComponentTests : GameTest
{
	[Fact]
	public void PupSelectsSpotlightFadesWithTheSelectionTheLevelSelectButtonsPopInAndTheAirPatrollerSoundFades()
	{
		Flight.ToPupSelect();
		AudioSource patroller = Object.FindObjectOfType<AirPatrollerSFX>().AudioSource;
		Renderer light = GameObject.Find("Light").GetComponent<Renderer>();
		Assert.Equal(1, light.material.color.a);
		Assert.Equal(0.25f, patroller.volume);
		// A touch on the pups deselects: the spotlight fades out, and in again on the pup the camera snaps to.
		Host.TouchDown(new Vector2(1000, 700));
		Host.Frame();
		Host.TouchMove(new Vector2(900, 700));
		Play.Run("wait 0.5");
		Assert.Equal(0, light.material.color.a);
		Host.TouchUp();
		Play.Run("wait 3");
		Assert.Equal(1, light.material.color.a);
		Play.Run("tap " + Object.FindObjectOfType<CameraSpotlight>().transform.parent.name);

		// The level select's buttons grow in, touchable once grown; the air patroller falls silent meanwhile.
		Assert.True(Host.RunUntil(() => GameObject.Find("LevelPlayButton") != null, 5));
		GameObject play = GameObject.Find("LevelPlayButton");
		Assert.InRange(play.transform.localScale.x, 0, 0.99f);
		Assert.False(play.GetComponent<Collider2D>().enabled);
		Play.Run("wait 1");
		Assert.Equal(Vector3.one, play.transform.localScale);
		Assert.True(play.GetComponent<Collider2D>().enabled);
		Assert.Equal(0, patroller.volume);
		// Back: it fades in again over half a second.
		Play.Run("back", "wait 0.2");
		Assert.InRange(patroller.volume, 0.05f, 0.2f);
		Play.Run("wait 0.5");
		Assert.Equal(0.25f, patroller.volume);
	}

	[Fact]
	public void GameScenesIntroDimsTheVignetteThenSlidesTheProgressUiInWhileTheSkyTurnsAndTheShapeIsPreloaded()
	{
		Flight.ToPupSelect();
		Play.Run("tap Chase", "wait 5", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameScene", 10));
		Host.Frame();
		// The gesture shape was rendered once through the force-load camera: a bare copy on the ForceLoad layer.
		ForceLoadController forceLoad = Object.FindObjectOfType<ForceLoadController>();
		Transform copy = forceLoad.transform.Cast<Transform>().Single();
		Assert.Equal(new[] { typeof(Transform) }, copy.GetComponents<Component>().Select(c => c.GetType()));
		Assert.Equal(LayerMask.NameToLayer("ForceLoad"), copy.gameObject.layer);
		Assert.False(forceLoad.enabled || forceLoad.GetComponent<Camera>().enabled);

		Transform progress = GameObject.Find("ProgressUI").transform, clouds = GameObject.Find("Clouds").transform;
		Material vignette = Object.FindObjectOfType<VignetteController>().GetComponent<MeshRenderer>().material;
		float turn = clouds.localEulerAngles.z;
		Play.Run("wait 2");
		Assert.Equal(10, clouds.localEulerAngles.z - turn, 0.5f);
		Assert.Equal(7, progress.localPosition.y);
		Assert.Equal(1, vignette.color.a);
		Assert.True(Host.RunUntil(() => GameObject.Find("PauseButton") != null, 20));
		Assert.Equal(0.5f, vignette.color.a);
		Play.Run("wait 1.1");
		Assert.Equal(4, progress.localPosition.y);

		// A shape prepared again is rendered through the force-load camera once more.
		Object.FindObjectOfType<GestureShapeSpawner>().InitGestureShape();
		Assert.True(forceLoad.GetComponent<Camera>().enabled);
		Play.Run("wait 0.1");
		Assert.Equal(2, forceLoad.transform.childCount);
		Assert.False(forceLoad.enabled || forceLoad.GetComponent<Camera>().enabled);
	}

	[Fact]
	public void AContinuousJiggleSpinsOnFromTheObjectsOwnStartingTurn()
	{
		TheJiggler2 clouds = null;
		Play.Scene(() =>
		{
			clouds = Build.Add<TheJiggler2>("Clouds");
			clouds.transform.localEulerAngles = new Vector3(0, 0, 30);
			clouds.rotation = clouds.continuous = true;
			clouds.RotSpeed = new Vector3(0, 0, 0.5f);
		});
		Play.Run("wait 2");
		// 0.5 x 10 degrees a second from 30, for the 2.2 s since the scene started.
		Assert.Equal(41, clouds.transform.localEulerAngles.z, 0.5f);
	}

	[Fact]
	public void TheBoostBlursAndNarrowsTheViewWithSpeedLinesBadgesTintTheContrailsAndTheDogLooksAtTheShape()
	{
		Flight.ToPupSelect();
		DogController dog = Flight.Start();
		Camera main = Camera.main;
		RadialBlur blur = main.GetComponent<RadialBlur>();
		StripSpawner lines = main.GetComponent<FollowCam>().goFasterLines;
		Assert.False(blur.enabled || blur.blurCam.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => dog.IsBoosting, 5));
		Play.Run("wait 0.3");
		Assert.True(blur.enabled && blur.mRenderer.gameObject.activeSelf && blur.blurCam.gameObject.activeSelf);
		Assert.True(main.fieldOfView < FollowCam.normalFOV - 1);
		Assert.Equal(main.fieldOfView, blur.blurCam.fieldOfView);
		Assert.True(lines.enabled);
		BoostStrip strip = lines.GetComponentInChildren<BoostStrip>();
		Vector3 from = strip.transform.localPosition;
		Host.Frame();
		Assert.Equal(strip.speed * Time.deltaTime, Vector3.Distance(from, strip.transform.localPosition), 3);
		// A badge's stunt tints the contrails; the boost over, blur and lines stop and the strips run out.
		Material contrail = dog.contrails[0].GetComponentInChildren<TrailRenderer>().material;
		Assert.True(Host.RunUntil(() => contrail.color.b < 0.7f, 3));
		Assert.True(Host.RunUntil(() => !blur.enabled && !blur.blurCam.gameObject.activeSelf, 5));
		Assert.False(lines.enabled);
		Assert.True(Host.RunUntil(() => strip == null, 5));

		// Tracing: full blur at the standstill, and the dog's head turns to the shape until it is traced.
		Flight.RoundTheWall(dog);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<GestureShape>() != null, 10));
		Play.Run("wait 1");
		Assert.Equal(FollowCam.maxBlurStrengthGesture, blur.blurStrength);
		HeadLookIK head = dog.GetComponentInChildren<HeadLookIK>();
		Assert.True(head.ikActive);
		Assert.NotEqual(Quaternion.identity, head.headBone.localRotation);
		Play.Run("trace", "wait 0.5");
		Assert.False(head.ikActive);
	}

	[Fact]
	public void TheVolcanoLevelsLayTheGradientBehindTheirSky()
	{
		Flight.ToPupSelect();
		Play.Run("drag 1000,700 400,700 0.3", "wait 3");
		Play.Run("tap Marshall", "wait 5", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameScene", 10));
		Camera main = Camera.main;
		Transform plane = main.transform.Cast<Transform>().Single(t => t.name == "GradientPlane");
		Mesh mesh = plane.GetComponent<MeshFilter>().sharedMesh;
		Gradient gradient = main.GetComponent<GradientClear>().gradient;
		Assert.Equal(gradient.colorKeys.Select(k => k.color).SelectMany(c => new[] { c, c }), mesh.colors);
		Assert.All(mesh.vertices, v => Assert.Equal(main.farClipPlane - 1, v.z));
	}

	[Fact]
	public void ThePrototypesCameraFadesTheWallItPasses()
	{
		Play.Reset();
		Host.LoadScene("TrackPrototypeScene");
		Material wall = GameObject.Find("Wall").GetComponent<MeshRenderer>().material;
		Play.Run("wait 2");
		Assert.Equal(1, wall.color.a);
		Play.Run("wait 3");
		Assert.Equal(0.4f, wall.color.a);
	}

	[Fact]
	public void TheLanguageModalSlidesAwayForTheDownloadModalAndBackWhenItIsCancelled()
	{
		Play.Start("wait 2", "tap LanguageButton", "wait 2");
		UIPopupPanel languages = GameObject.Find("LanguageModal").GetComponent<UIPopupPanel>();
		Assert.True(languages.isVisible);
		// Offline, so the download modal stays up.
		Play.Run("offline", "tap Language_fr", "wait 1.5");
		Assert.True(languages.isHidden);
		Assert.Equal(-8, languages.transform.localPosition.y);
		UIPopupPanel download = GameObject.Find("DownloadModal").GetComponent<UIPopupPanel>();
		Assert.True(download.isVisible);
		Play.Run("back", "wait 1.5");
		Assert.False(download.gameObject.activeSelf);
		Assert.True(languages.isVisible);
		Assert.Equal(0, languages.transform.localPosition.y);

		// Shown again in the second after an animated hide ends, the download modal stays on.
		download.Show(false);
		download.Hide(true);
		Play.Run("wait 1.1");
		download.Show(false);
		Play.Run("wait 1");
		Assert.True(download.gameObject.activeSelf);
		Assert.True(download.isVisible);
	}
}
