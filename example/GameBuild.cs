using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builder helpers of the pup select and game scenes and their prefabs (see Build for the shared ones).
/// </summary>
public static class GameBuild
{
	/// <summary>The pups in Puppy order: the order of every per-pup array the code indexes with (int)CurrentPup.</summary>
	public static readonly Puppy[] Pups = { Puppy.Chase, Puppy.Marshall, Puppy.Rocky, Puppy.Rubble, Puppy.Skye, Puppy.Zuma };
	public static readonly BadgeCollectableType[] BadgeTypes = { BadgeCollectableType.BarrelRoll, BadgeCollectableType.Boost, BadgeCollectableType.Loop, BadgeCollectableType.Spin, BadgeCollectableType.ForwardRoll };

	/// <summary>A prefab asset built by build and registered under its Resources path.</summary>
	public static GameObject Prefab(string path, Action<GameObject> build, int layer = 0)
	{
		GameObject go = Asset(path.Substring(path.LastIndexOf('/') + 1), build, layer);
		Host.RegisterAsset(path, go);
		return go;
	}

	/// <summary>A prefab asset that no code loads by path (referenced directly by other assets).</summary>
	public static GameObject Asset(string name, Action<GameObject> build, int layer = 0)
	{
		GameObject go = Host.Prefab(name);
		go.layer = layer;
		build(go);
		return go;
	}

	public static ResourceGameObject Res(string path)
	{
		return new ResourceGameObject { path = path };
	}

	public static T Data<T>(string path) where T : ScriptableObject
	{
		return Resources.Load<T>(path);
	}

	/// <summary>A BoxCollider on go (a trigger unless solid).</summary>
	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = true)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A tk2dSprite object showing spriteName.</summary>
	public static tk2dSprite Sprite(string name, Transform parent, Vector3 position, string spriteName)
	{
		tk2dSprite sprite = Build.Add<tk2dSprite>(name, parent, position);
		sprite.SetSprite(spriteName);
		return sprite;
	}

	/// <summary>A ProgressIndicator with a full sprite and a scene-set empty one (T: ProgressIndicator or EndOfLevelProgressItem).</summary>
	public static T Progress<T>(string name, Transform parent, Vector3 position, string spriteName) where T : ProgressIndicator
	{
		T item = Build.Add<T>(name, parent, position);
		item.fullSprite = Sprite("Full", item.transform, Vector3.zero, spriteName);
		item.emptySprite = Sprite("Empty", item.transform, new Vector3(0, 0, 0.05f), spriteName + "_empty");
		return item;
	}

	/// <summary>A slot whose empty and full objects carry sprites.</summary>
	public static T Slot<T>(string name, Transform parent, Vector3 position, string spriteName) where T : ToggleEmptyFullSlot
	{
		T slot = Build.Add<T>(name, parent, position);
		slot.empty = Sprite("Empty", slot.transform, Vector3.zero, spriteName + "_empty").gameObject;
		slot.full = Sprite("Full", slot.transform, Vector3.zero, spriteName).gameObject;
		return slot;
	}

	/// <summary>A tk2dSpriteSwitcher with one sprite per pup.</summary>
	public static tk2dSpriteSwitcher PupSwitcher(string name, Transform parent, Vector3 position, string format)
	{
		tk2dSpriteSwitcher switcher = Sprite(name, parent, position, string.Format(format, "chase")).gameObject.AddComponent<tk2dSpriteSwitcher>();
		switcher.spriteIDs = new List<string>();
		foreach (Puppy pup in Pups)
			switcher.spriteIDs.Add(string.Format(format, pup.ToString().ToLower()));
		return switcher;
	}

	/// <summary>A UI button (UISendMessageOnClick) that pops in and out with ButtonAnimation.</summary>
	public static GameObject AnimatedButton(string name, Action onClick, Transform parent, Vector3 position)
	{
		UISendMessageOnClick button = Build.Button(name, onClick, parent, position, 2, 1.2f);
		button.gameObject.AddComponent<ButtonAnimation>();
		return button.gameObject;
	}

	/// <summary>
	/// The pup pad: a container that slides from a hidden pose to its scene pose, a wipe transition, and the content
	/// prefabs (by Resources path) it shows by index.
	/// </summary>
	public static PupPadController PupPad(Transform parent, params string[] contentPaths)
	{
		PupPadController pad = Build.Add<PupPadController>("PupPad", parent);
		pad.container = Build.Object("Container", pad.transform);
		pad.hiddenTransform = Build.Object("PadHidden", pad.transform, new Vector3(0, -10, 0)).transform;
		pad.hiddenTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		pad.transition = Build.Add<Transition>("Transition", pad.transform);
		pad.transition.wipe = Build.Object("Wipe", pad.transition.transform, new Vector3(0, 0, -3));
		pad.transition.wipe.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/wipe");
		pad.contentObjects = Array.ConvertAll(contentPaths, Res);
		return pad;
	}

	/// <summary>Content paths of the end-of-level (level intro) screens, in Puppy order.</summary>
	public static string[] EndOfLevelPaths()
	{
		return Array.ConvertAll(Pups, pup => "PupPad/EndOfLevel_" + pup);
	}

	/// <summary>The UI: an orthographic camera and a root at offset, both on the UI layer.</summary>
	public static Transform UI(Vector3 offset, out Camera camera, bool main = false)
	{
		camera = Build.UICamera(main: main);
		camera.transform.position = offset + new Vector3(0, 0, -10);
		GameObject root = Build.UIObject("UI", null, offset);
		return root.transform;
	}

	/// <summary>
	/// A flat strip along a line (vertex pairs left/right of each point, U rising from 0 to 1 along it), as the
	/// gesture shapes and the trace command expect.
	/// </summary>
	public static Mesh Strip(Vector3[] line, float width)
	{
		Vector3[] vertices = new Vector3[line.Length * 2];
		Vector2[] uv = new Vector2[line.Length * 2];
		List<int> triangles = new List<int>();
		for (int i = 0; i < line.Length; i++)
		{
			Vector3 along = line[Math.Min(i + 1, line.Length - 1)] - line[Math.Max(i - 1, 0)];
			Vector3 side = new Vector3(-along.y, along.x, 0).normalized * (width / 2);
			float u = (float)i / (line.Length - 1);
			vertices[2 * i] = line[i] + side;
			vertices[2 * i + 1] = line[i] - side;
			uv[2 * i] = new Vector2(u, 0);
			uv[2 * i + 1] = new Vector2(u, 1);
			if (i < line.Length - 1)
				triangles.AddRange(new[] { 2 * i, 2 * i + 2, 2 * i + 1, 2 * i + 1, 2 * i + 2, 2 * i + 3 });
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
