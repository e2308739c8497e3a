using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a level is made of: the dogs, the level segments (pickup paths of bones, the boost badge, badge segments
/// chosen by type, the wall, the special object spawner, the end trigger and its curve), the level skins with
/// their floor generators and placeholder prefabs, the level definitions and the two collections, the special
/// objects named by the special-object data and the gesture shapes. Also the static-camera track prototype.
/// </summary>
public static class PrefabsLevel
{
	public const string LevelCollectionPath = "Levels/LevelCollection";
	public const string LevelSkinCollectionPath = "Levels/LevelSkinCollection";
	public static readonly string[] GestureShapePaths = { "GestureShapes/Circle", "GestureShapes/Triangle" };
	static readonly string[] Skins = { "SnowSkin", "DesertSkin", "JungleSkin" };

	public static GameObject BoostStrip;
	static GameObject goldenBone;

	public static void Register()
	{
		BoostStrip = GameBuild.Asset("BoostStrip", go => go.AddComponent<BoostStrip>());
		goldenBone = GameBuild.Asset("GoldenBone", go => { go.AddComponent<GoldBoneCollectable>(); GameBuild.Box(go, new Vector3(1.5f, 1.5f, 1.5f)); });
		GameObject contrail = GameBuild.Asset("Contrail", go => go.AddComponent<TrailRenderer>().material = Resources.Load<Material>("Materials/contrail"));
		foreach (Puppy pup in GameBuild.Pups)
			GameBuild.Prefab("Dogs/" + pup, go => Dog(go, pup, contrail));
		foreach (Puppy pup in GameBuild.Pups)
			for (int level = 1; level <= 5; level++)
				GameBuild.Prefab("SpecialObjects/" + pup.ToString().ToLower() + "_special_" + level, SpecialObject);
		GameBuild.Prefab(GestureShapePaths[0], go => GestureShape(go, Circle(), "shape_circle"), LayerMask.NameToLayer("TouchCollider"));
		GameBuild.Prefab(GestureShapePaths[1], go => GestureShape(go, Triangle(), "shape_triangle"), LayerMask.NameToLayer("TouchCollider"));

		// The level and skin collections (src/Resources/Levels) name these skins and level definitions by path.
		for (int i = 0; i < Skins.Length; i++)
		{
			Host.RegisterAsset("Levels/Skins/" + Skins[i], Skin(Skins[i]));
			GameBuild.Prefab("bone_" + Skins[i], go => { go.AddComponent<ScoreCollectable>(); GameBuild.Box(go, new Vector3(1.5f, 1.5f, 1.5f)); });
		}

		// Every level: bones and the boost badge, four badge segments (chosen by the level's badge types), the wall,
		// the special object and the end. Odd levels are mirrored by LevelManager.
		GameObject chooser = BadgeChooser();
		GameObject[] segments = { StartSegment(), chooser, chooser, chooser, chooser, WallSegment(), SpecialSegment(), EndSegment() };
		for (int i = 0; i < 5; i++)
		{
			LevelDefinition definition = ScriptableObject.CreateInstance<LevelDefinition>();
			definition.name = "Level" + (i + 1);
			definition.levelSegments = segments;
			Host.RegisterAsset("Levels/" + definition.name, definition);
		}
	}

	/// <summary>
	/// A dog: DogController on the root; the model with its animator states, time control and head IK; the physics
	/// body (Player-tagged collider, wing colliders) that DogPhysicsController detaches; contrails and wing sparks.
	/// </summary>
	static void Dog(GameObject go, Puppy pup, GameObject contrail)
	{
		go.tag = "Player";
		DogController dog = go.AddComponent<DogController>();
		dog.specialMoveContrailColour = new Color(1, 0.9f, 0.2f);
		GameObject model = Build.Object("Model", go.transform);
		dog.anim = Build.Animate(model, (null, "fly", 1), ("Roll", "Roll", 1), ("Spin", "full_turn", 1), ("LoopTheLoop", "loopTheLoop", 1.2f),
			("Boost", "boost", 1), ("Flip", "front_flip", 1), ("TurnToCamera", "turn_to_camera", 0.5f), ("TurnBack", "turn_back", 0.5f), ("Collide", "collide", 0.5f));
		model.AddComponent<AnimatorTimeController>();
		model.AddComponent<HeadLookIK>().headBone = Build.Object("Head", model.transform, new Vector3(0, 0.5f, 0.8f)).transform;
		GameObject body = Build.Object("Physics", go.transform);
		body.tag = "Player";
		body.AddComponent<Rigidbody>();
		GameBuild.Box(body, new Vector3(1.2f, 1, 2), false);
		body.AddComponent<DogPhysicsController>();
		foreach (string side in new[] { "LeftWing", "RightWing" })
		{
			GameObject wing = Build.Object(side, body.transform, new Vector3(side == "LeftWing" ? -1.1f : 1.1f, 0, 0));
			wing.tag = side;
			GameBuild.Box(wing, new Vector3(1, 0.3f, 1), false);
		}
		dog.contrails = new ContrailController[2];
		dog.sparks = new ParticleSystem[2];
		for (int i = 0; i < 2; i++)
		{
			dog.contrails[i] = Build.Add<ContrailController>(i == 0 ? "ContrailLeft" : "ContrailRight", go.transform, new Vector3(i == 0 ? -1.6f : 1.6f, 0, -0.5f));
			dog.contrails[i].contrailPrefab = contrail;
			dog.sparks[i] = Build.Add<ParticleSystem>(i == 0 ? "SparksLeft" : "SparksRight", go.transform, new Vector3(i == 0 ? -1.6f : 1.6f, 0, 0));
			dog.sparks[i].gameObject.AddComponent<ParticleSystemTimeController>();
			dog.sparks[i].gameObject.SetActive(false);
		}
	}

	/// <summary>The special object: flying into it starts the tracing event; its model spins.</summary>
	static void SpecialObject(GameObject go)
	{
		SpecialLevelObject special = go.AddComponent<SpecialLevelObject>();
		GameBuild.Box(go, new Vector3(6, 6, 2));
		special.model = Build.Object("Model", go.transform);
		special.model.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/special");
	}

	/// <summary>A shape to trace: the touch mesh (its U is the progress), the display mesh it draws, a follow sprite.</summary>
	static void GestureShape(GameObject go, Vector3[] line, string voKey)
	{
		GestureShape shape = go.AddComponent<GestureShape>();
		Mesh mesh = GameBuild.Strip(line, 0.8f);
		shape.voKey = voKey;
		shape.completeDrawMesh = mesh;
		shape.layerMask = 1 << go.layer;
		shape.drawMat = Resources.Load<Material>("Materials/trace");
		shape.shapeParentTransform = Build.Object("Shape", go.transform).transform;
		MeshCollider touch = Build.Add<MeshCollider>("Touch", shape.shapeParentTransform);
		touch.sharedMesh = mesh;
		shape.touchCollider = touch;
		shape.displayMesh = Build.Object("Display", shape.shapeParentTransform, new Vector3(0, 0, -0.1f));
		shape.touchFollowSprite = Build.Add<SpriteRenderer>("Follow", shape.shapeParentTransform, new Vector3(0, 0, -0.2f)).gameObject;
		Build.Add<SpriteRenderer>("Outline", shape.shapeParentTransform, new Vector3(0, 0, 0.1f));
	}

	/// <summary>Most of a circle, clockwise from the top.</summary>
	static Vector3[] Circle()
	{
		Vector3[] line = new Vector3[31];
		for (int i = 0; i < line.Length; i++)
		{
			float angle = (90 - 330f * i / (line.Length - 1)) * Mathf.Deg2Rad;
			line[i] = new Vector3(2.8f * Mathf.Cos(angle), 2.8f * Mathf.Sin(angle), 0);
		}
		return line;
	}

	/// <summary>A triangle from its top corner, clockwise, nearly closed.</summary>
	static Vector3[] Triangle()
	{
		Vector3[] corners = { new Vector3(0, 3, 0), new Vector3(3, -2, 0), new Vector3(-3, -2, 0), new Vector3(-0.4f, 2.4f, 0) };
		List<Vector3> line = new List<Vector3>();
		for (int c = 0; c < corners.Length - 1; c++)
			for (int i = 0; i < 10; i++)
				line.Add(Vector3.Lerp(corners[c], corners[c + 1], i / 10f));
		line.Add(corners[corners.Length - 1]);
		return line.ToArray();
	}

	/// <summary>A skin: its placeholder prefabs, floor generator, camera sky object, skybox and fog.</summary>
	static LevelSkin Skin(string name)
	{
		LevelSkin skin = ScriptableObject.CreateInstance<LevelSkin>();
		skin.name = name;
		string art = name.Replace("Skin", string.Empty).ToLower();
		skin.skybox = Resources.Load<Material>("Materials/skybox_" + art);
		skin.fogColour = name == "SnowSkin" ? Color.white : name == "DesertSkin" ? new Color(1, 0.9f, 0.2f) : new Color(0.3f, 0.8f, 0.3f);
		skin.floorGeneratorPrefab = GameBuild.Asset("FloorGenerator_" + art, go =>
		{
			FloorMeshGenerator floor = go.AddComponent<FloorMeshGenerator>();
			floor.width = 80;
			floor.tileLength = 20;
			floor.material = Resources.Load<Material>("Materials/floor_" + art);
		});
		skin.cameraLevelObjectPrefab = GameBuild.Asset("Sky_" + art, go =>
		{
			TheJiggler2 clouds = Build.Add<TheJiggler2>("Clouds", go.transform, new Vector3(0, 20, 200));
			clouds.rotation = clouds.continuous = true;
			clouds.RotSpeed = new Vector3(0, 0, 0.5f);
		});
		GameObject wall = GameBuild.Asset("Wall_" + art, go =>
		{
			go.layer = LayerMask.NameToLayer("Obstacle");
			go.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/rock_" + art);
			GameBuild.Box(go, new Vector3(8, 20, 2), false);
		});
		GameObject rock = GameBuild.Asset("Rock_" + art, go => go.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/rock_" + art));
		skin.levelObjects = new[]
		{
			Definition("Environment", rock), Definition("Vertical1", wall), Definition("Vertical3", wall)
		};
		return skin;
	}

	static LevelObjectDefinition Definition(string type, GameObject prefab)
	{
		return new LevelObjectDefinition { name = type, type = Type(type), prefabs = new[] { prefab } };
	}

	static LevelObjectType Type(string name)
	{
		return new LevelObjectType { name = name, id = name.ToLower() };
	}

	/// <summary>A level segment of the given length whose contents build adds.</summary>
	static GameObject Segment<T>(string name, float length, Action<T> build) where T : LevelSegment
	{
		return GameBuild.Asset(name, go =>
		{
			T segment = go.AddComponent<T>();
			segment.length = length;
			segment.goldenBonePrefab = goldenBone;
			build(segment);
		});
	}

	/// <summary>A placeholder that the skin replaces with a prefab of its type.</summary>
	static void Placeholder(Transform segment, string type, Vector3 position)
	{
		Build.Add<LevelObject>("Placeholder_" + type, segment, position).type = Type(type);
	}

	/// <summary>A straight pickup path of bones.</summary>
	static void Bones(Transform segment, string name, float from, float to, int count)
	{
		PickupPath path = Build.Add<PickupPath>(name, segment);
		path.pickupCount = count;
		for (int i = 0; i < 3; i++)
			path.nodeTransforms.Add(Build.Object("Node" + i, path.transform, new Vector3(0, 0, from + (to - from) * i / 2)).transform);
		path.nodeCount = path.nodeTransforms.Count;
	}

	static GameObject StartSegment()
	{
		return Segment<LevelSegment>("Segment_Start", 70, segment =>
		{
			Bones(segment.transform, "Bones", 20, 56, 10);
			Badge<BoostBadgeCollectable>("BoostBadge", segment.transform, BadgeCollectableType.Boost, 64);
			Placeholder(segment.transform, "Environment", new Vector3(15, -2, 30));
			Placeholder(segment.transform, "Floating1", new Vector3(-15, 5, 30));
		});
	}

	/// <summary>A badge of the given type on the segment's centre line at distance z, with its model and trigger box.</summary>
	static void Badge<T>(string name, Transform segment, BadgeCollectableType type, float z) where T : BadgeCollectable
	{
		T badge = Build.Add<T>(name, segment, new Vector3(0, 0, z));
		badge.badgeType = type;
		badge.model = Build.Object("Model", badge.transform);
		GameBuild.Box(badge.gameObject, new Vector3(3, 3, 1));
	}

	/// <summary>Chooses, by badge type, one of the badge segments (a badge in the middle of the path).</summary>
	static GameObject BadgeChooser()
	{
		return GameBuild.Asset("Segment_BadgeChooser", go =>
		{
			BadgeLevelSegmentChooser chooser = go.AddComponent<BadgeLevelSegmentChooser>();
			chooser.badgeSegmentsData = Array.ConvertAll(GameBuild.BadgeTypes, type => new BadgeSegmentsData
			{
				badgeType = type,
				segments = new[] { Segment<BadgeLevelSegment>("Segment_Badge_" + type, 40, segment =>
				{
					segment.badgeType = type;
					Badge<BadgeCollectable>("Badge_" + type, segment.transform, type, 20);
				}).GetComponent<BadgeLevelSegment>() }
			});
		});
	}

	static GameObject WallSegment()
	{
		return Segment<LevelSegment>("Segment_Wall", 70, segment => Placeholder(segment.transform, "Vertical1", new Vector3(0, 0, 30)));
	}

	static GameObject SpecialSegment()
	{
		return Segment<LevelSegment>("Segment_Special", 180, segment =>
		{
			Bones(segment.transform, "Bones", 5, 23, 10);
			SpecialLevelObjectSpawner spawner = Build.Add<SpecialLevelObjectSpawner>("SpecialObjectSpawner", segment.transform, new Vector3(0, 0, 40));
			spawner.pupSpecialObjectLevelDataAsset = GameBuild.Data<PupSpecialObjectLevelDataAsset>(GameScenes.SpecialObjectDataPath);
			spawner.sparkles = Build.Object("Sparkles", spawner.transform);
			spawner.sparkles.AddComponent<ParticleSystem>();
			spawner.sparkles.AddComponent<ParticleSystemTimeController>();
		});
	}

	/// <summary>The end: the air patroller flies by, and the end trigger carries the dog up its curve.</summary>
	static GameObject EndSegment()
	{
		return Segment<LevelSegment>("Segment_End", 60, segment =>
		{
			AirPatrollerTrigger patroller = Build.Add<AirPatrollerTrigger>("AirPatrollerTrigger", segment.transform, new Vector3(0, 0, 2));
			GameBuild.Box(patroller.gameObject, new Vector3(60, 40, 1));
			patroller.airPatroller = Build.Animate(Build.Object("AirPatroller", patroller.transform, new Vector3(0, 10, 30)), ("airPatrollerFly", "airPatrollerFly", 3));
			LevelEndTrigger end = Build.Add<LevelEndTrigger>("LevelEndTrigger", segment.transform, new Vector3(0, 0, 10));
			GameBuild.Box(end.gameObject, new Vector3(60, 40, 2));
			end.bezierCurve = Build.Add<BezierCurve>("Curve", end.transform);
			end.startPoint = Build.Add<BezierPoint>("Start", end.bezierCurve.transform);
			Build.Add<BezierPoint>("Rise", end.bezierCurve.transform, new Vector3(0, 4, 20));
			Build.Add<BezierPoint>("Away", end.bezierCurve.transform, new Vector3(0, 10, 45));
		});
	}

	/// <summary>
	/// The static-camera prototype (no game scene uses it): on the camera, TrackBuilder makes the normal mesh and the
	/// wider touch mesh (a MeshCollider on the TouchCollider layer) from a TrackPath running left to right, as its
	/// editor tool did; the dog with DogControllerStaticCamera steers to where the touch mesh is touched (U: x,
	/// V: y); FollowCamStatic keeps the camera behind it and FadeObstructors fades the wall between them.
	/// </summary>
	public static void TrackPrototypeScene()
	{
		GameObject dog = Build.Object("Dog", null, new Vector3(0, 0, 10));
		dog.AddComponent<Rigidbody>();
		GameBuild.Box(dog, new Vector3(1.2f, 1, 2), false);
		DogControllerStaticCamera controller = dog.AddComponent<DogControllerStaticCamera>();
		controller.anim = Build.Animate(Build.Object("Model", dog.transform), (null, "fly", 1), ("LoopTheLoop", "LoopTheLoop", 1.2f));
		controller.contrails = new[] { Build.Add<ParticleSystem>("Contrail", dog.transform) };
		controller.sparks = new[] { Build.Inactive(Build.Object("SparksLeft", dog.transform)), Build.Inactive(Build.Object("SparksRight", dog.transform)) };
		GameObject wall = Build.Object("Wall", null, new Vector3(-5, 0, 120));
		wall.layer = LayerMask.NameToLayer("Obstacle");
		wall.AddComponent<MeshRenderer>();
		GameBuild.Box(wall, new Vector3(6, 10, 2), false);

		Camera main = Build.MainCamera("Main Camera", new Vector3(0, 0, -5));
		main.gameObject.AddComponent<FollowCamStatic>().dog = dog;
		FadeObstructors fade = main.gameObject.AddComponent<FadeObstructors>();
		fade.dog = dog;
		fade.radius = 2;
		TrackPath path = Build.Add<TrackPath>("TrackPath", main.transform);
		path.nodes = new List<TrackWaypoint>();
		for (int i = 0; i < 5; i++)
			path.nodes.Add(new TrackWaypoint { origin = new Vector3(-8 + 4 * i, 0, 0), angleRoll = 90, distanceLeft = 4, distanceRight = 4 });
		path.wrapPaths = false;
		TrackBuilder track = Build.Add<TrackBuilder>("Track", main.transform, new Vector3(0, 0, 12));
		track.pathEditor = path;
		track.normalMeshName = "TrackNormal";
		track.samplesPerPoint = 4;
		track.CreateNormalMesh();
		TrackBuilder touch = Build.Add<TrackBuilder>("TouchTrack", main.transform, new Vector3(0, 0, 12));
		touch.pathEditor = path;
		touch.touchMeshName = "TrackTouch";
		touch.touchMeshSizeIncrease = 2;
		touch.CreateTouchMesh();
		touch.gameObject.layer = LayerMask.NameToLayer("TouchCollider");
		touch.gameObject.AddComponent<MeshCollider>();
	}
}
