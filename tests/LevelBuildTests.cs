using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level GameScene builds for Chase (desert skin): which badge segments it lays and how odd levels are mirrored.</summary>
public class LevelBuildTests
{
	/// <summary>Gives that level (0-based) these segments of the example's levels (by prefab name), loads GameScene, returns the built segments.</summary>
	static Transform[] Build(int level, params string[] segmentNames)
	{
		GameObject[] all = Resources.Load<LevelDefinition>("Levels/Level1").levelSegments;
		Resources.Load<LevelDefinition>("Levels/Level" + (level + 1)).levelSegments = segmentNames.Select(n => all.First(s => s.name == n)).ToArray();
		ApplicationModel.currentLevel = level;
		Host.LoadScene("GameScene");
		Host.Frame();
		return Object.FindObjectOfType<LevelManager>().levelSegmentParent.Cast<Transform>().ToArray();
	}

	static BadgeCollectableType[] BadgeSegments(Transform[] segments)
	{
		return segments.Select(s => s.GetComponent<BadgeLevelSegment>()).Where(b => b != null).Select(b => b.badgeType).ToArray();
	}

	static Transform Child(Transform segment, string name)
	{
		return segment.Cast<Transform>().Single(c => c.name == name);
	}

	[Fact]
	public void BadgeSegmentsTakeThePupsUnlockedTypesInTurnWithoutBoost()
	{
		FreshGame.Start(1, Puppy.Chase);
		const string chooser = "Segment_BadgeChooser";
		// Chase's badges: BarrelRoll, Boost, Loop, Spin, ForwardRoll; level n unlocks the first n + 1.
		Assert.Equal(new[] { BadgeCollectableType.BarrelRoll, BadgeCollectableType.BarrelRoll }, BadgeSegments(Build(0, "Segment_Start", chooser, chooser, "Segment_End")));
		Assert.Equal(new[] { BadgeCollectableType.BarrelRoll, BadgeCollectableType.Loop, BadgeCollectableType.Spin, BadgeCollectableType.BarrelRoll, BadgeCollectableType.Loop },
			BadgeSegments(Build(3, "Segment_Start", chooser, chooser, chooser, chooser, chooser, "Segment_End")));
	}

	[Fact]
	public void OddLevelsMirrorEverySegmentButTheLast()
	{
		FreshGame.Start(1, Puppy.Chase);
		// The wall variant for the other side, so the Vertical1/Vertical3 swap shows.
		Resources.Load<LevelSkin>("Levels/Skins/DesertSkin").levelObjects.Single(d => d.type.name == "Vertical3").prefabs = new[] { Host.Prefab("OtherWall") };

		// The start segment's scenery stands at x 15 (unflipped) and the wall segment's wall is a Vertical1.
		Transform[] odd = Build(1, "Segment_Start", "Segment_Wall", "Segment_Start");
		Transform rock = Child(odd[0], "Rock_desert(Clone)");
		Assert.Equal(new Vector3(-15, -2, 30), rock.position);
		Assert.Equal(-1, rock.localScale.x);
		Assert.NotNull(Child(odd[1], "OtherWall(Clone)"));
		Assert.Equal(new Vector3(15, -2, odd[2].position.z + 30), Child(odd[2], "Rock_desert(Clone)").position);
		Assert.Equal(1, Child(odd[2], "Rock_desert(Clone)").localScale.x);

		Transform[] even = Build(2, "Segment_Start", "Segment_Wall", "Segment_End");
		rock = Child(even[0], "Rock_desert(Clone)");
		Assert.Equal(new Vector3(15, -2, 30), rock.position);
		Assert.Equal(1, rock.localScale.x);
		Assert.NotNull(Child(even[1], "Wall_desert(Clone)"));
	}

	/// <summary>The floor's vertices in the world: the lowest and highest y and z.</summary>
	static (float, float, float, float) Floor(FloorMeshGenerator floor)
	{
		Vector3[] world = floor.GetComponent<MeshFilter>().mesh.vertices.Select(floor.transform.TransformPoint).ToArray();
		return (world.Min(v => v.y), world.Max(v => v.y), world.Min(v => v.z), world.Max(v => v.z));
	}

	[Fact]
	public void TheFloorLiesFourBelowTheFirstSegmentFromItsStartToTheEndOfTheLast()
	{
		FreshGame.Start(1, Puppy.Chase);
		Build(2, "Segment_Start", "Segment_Wall", "Segment_End");
		Assert.Equal((-4, -4, 0, 200), Floor(Object.FindObjectOfType<FloorMeshGenerator>()));

		// Placed further along (as under a level that starts at z 10), it runs its length from there.
		GameObject prefab = Resources.Load<LevelSkin>("Levels/Skins/DesertSkin").floorGeneratorPrefab;
		FloorMeshGenerator floor = ((GameObject)Object.Instantiate(prefab, new Vector3(0, -4, 10), Quaternion.identity)).GetComponent<FloorMeshGenerator>();
		floor.entireFloorLength = 50;
		Host.Frame();
		Assert.Equal((-4, -4, 10, 60), Floor(floor));
	}

	[Fact]
	public void AGoldenBoneLevelWithoutBonesAndAPathOfOneBoneAreBuilt()
	{
		FreshGame.Start(1, Puppy.Chase);
		// One bone on the start segment's path: at the path's start.
		Resources.Load<LevelDefinition>("Levels/Level1").levelSegments.First(s => s.name == "Segment_Start").GetComponentInChildren<PickupPath>().pickupCount = 1;
		Build(2, "Segment_Start", "Segment_End");
		Assert.Equal(new Vector3(0, 0, 20), Assert.Single(Object.FindObjectsOfType<ScoreCollectable>()).transform.position);

		// Chase's golden bone is on level 1 (index 0); these segments have no pickup paths.
		Assert.Equal(2, Build(0, "Segment_Wall", "Segment_End").Length);
		Assert.Null(Object.FindObjectOfType<GoldBoneCollectable>());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ALevelWhoseSkinIsMissingIsBuiltWithItsPlaceholders()
	{
		FreshGame.Start(1, Puppy.Chase);
		Resources.Load<LevelSkinCollection>(PrefabsLevel.LevelSkinCollectionPath).levelSkins.Single(s => s.name == "DesertSkin").path = "Levels/Skins/Missing";
		Transform[] segments = Build(2, "Segment_Start", "Segment_Wall", "Segment_End");
		Assert.Empty(Host.Exceptions);
		Assert.Equal(3, segments.Length);
		Assert.NotNull(Child(segments[0], "Placeholder_Environment"));
		Assert.NotNull(Child(segments[1], "Placeholder_Vertical1"));
		Assert.Null(Object.FindObjectOfType<FloorMeshGenerator>());
	}
}
