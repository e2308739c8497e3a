using System;
using UnityEngine;

/// <summary>
/// What the Unity editor's scene files hold, made in code: the small pieces every scene builder needs.
/// Objects are active; a given parent may be a scene object or part of a prefab asset (Host.Prefab).
/// </summary>
public static class Build
{
	public const int UILayer = 5;
	/// <summary>The menu music clip; every PersistentMenuMusic copy gets the same asset.</summary>
	public const string MenuMusicPath = "Audio/menu_music";

	/// <summary>Registers a scene builder; the load is printed as "[scene] name".</summary>
	public static void Scene(string name, Action builder)
	{
		Host.RegisterScene(name, delegate
		{
			Host.Print("[scene] " + name);
			builder();
		});
	}

	/// <summary>The menu music object of a menu scene (PersistentMenuMusic keeps one copy across scenes).</summary>
	public static PersistentMenuMusic MenuMusic()
	{
		PersistentMenuMusic music = Add<PersistentMenuMusic>("PersistentMenuMusic");
		music.audioClip = Resources.Load<AudioClip>(MenuMusicPath);
		return music;
	}

	/// <summary>A new object under parent (or at the root) at the given local position.</summary>
	public static GameObject Object(string name, Transform parent = null, Vector3 position = default)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent);
			go.layer = parent.gameObject.layer;
		}
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>A new object on the UI layer.</summary>
	public static GameObject UIObject(string name, Transform parent = null, Vector3 position = default)
	{
		GameObject go = Object(name, parent, position);
		go.layer = UILayer;
		return go;
	}

	/// <summary>A new object with one component, which is returned.</summary>
	public static T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component
	{
		return Object(name, parent, position).AddComponent<T>();
	}

	/// <summary>An orthographic camera at z -10 that renders only the given layer (5: UI), 10 units high.</summary>
	public static Camera UICamera(string name = "UICamera", bool main = false, float depth = 10, int layer = UILayer, float size = 5)
	{
		Camera cam = Add<Camera>(name, null, new Vector3(0, 0, -10));
		cam.orthographic = true;
		cam.orthographicSize = size;
		cam.cullingMask = 1 << layer;
		cam.depth = depth;
		if (main)
		{
			cam.gameObject.tag = "MainCamera";
		}
		return cam;
	}

	/// <summary>A perspective camera tagged MainCamera that renders every layer but UI.</summary>
	public static Camera MainCamera(string name = "Main Camera", Vector3 position = default, float fieldOfView = 60)
	{
		Camera cam = Add<Camera>(name, null, position);
		cam.fieldOfView = fieldOfView;
		cam.cullingMask = ~(1 << UILayer);
		cam.depth = 0;
		cam.gameObject.tag = "MainCamera";
		return cam;
	}

	/// <summary>The scene's TouchController (every scene that takes taps has one).</summary>
	public static TouchController Touch()
	{
		return Add<TouchController>("TouchController");
	}

	/// <summary>A 2D button on the UI layer: a BoxCollider2D of the given size and the button component T.</summary>
	public static T Button<T>(string name, Transform parent = null, Vector3 position = default, float width = 2, float height = 1) where T : Component
	{
		GameObject go = UIObject(name, parent, position);
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go.AddComponent<T>();
	}

	/// <summary>A button with a 3D BoxCollider on the UI layer (for code that takes Collider, not Collider2D).</summary>
	public static T Button3D<T>(string name, Transform parent = null, Vector3 position = default, float width = 2, float height = 1) where T : Component
	{
		GameObject go = UIObject(name, parent, position);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 0.1f);
		return go.AddComponent<T>();
	}

	/// <summary>A UISendMessageOnClick button whose click event calls onClick, as a listener set in the editor would.</summary>
	public static UISendMessageOnClick Button(string name, Action onClick, Transform parent = null, Vector3 position = default, float width = 2, float height = 1)
	{
		UISendMessageOnClick button = Button<UISendMessageOnClick>(name, parent, position, width, height);
		Listen(button, onClick);
		return button;
	}

	/// <summary>Adds a listener to a UISendMessageOnClick's click event (made if missing).</summary>
	public static void Listen(UISendMessageOnClick button, Action onClick)
	{
		if (button.onClickEvent == null)
		{
			button.onClickEvent = new SendMessageUIEvent();
		}
		button.onClickEvent.AddListener(delegate(GameObject sender) { onClick(); });
	}

	/// <summary>A TextMesh showing text.</summary>
	public static TextMesh Text(string name, string text, Transform parent = null, Vector3 position = default)
	{
		TextMesh mesh = Add<TextMesh>(name, parent, position);
		mesh.text = text;
		return mesh;
	}

	/// <summary>A TextMesh whose TextLocaliser shows the string id in the current locale.</summary>
	public static TextLocaliser Localised(string name, string stringId, Transform parent = null, Vector3 position = default)
	{
		TextLocaliser localiser = Text(name, string.Empty, parent, position).gameObject.AddComponent<TextLocaliser>();
		localiser.stringId = stringId;
		return localiser;
	}

	/// <summary>A UIPopupPanel on the UI layer; its BoxCollider gives the height it slides by when hidden.</summary>
	public static UIPopupPanel Panel(string name, Transform parent = null, Vector3 position = default, float width = 8, float height = 6, bool hideOnAwake = false, bool deactivateOnHide = false)
	{
		GameObject go = UIObject(name, parent, position);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 0.1f);
		UIPopupPanel panel = go.AddComponent<UIPopupPanel>();
		panel.hideOnAwake = hideOnAwake;
		panel.deactivateOnHide = deactivateOnHide;
		return panel;
	}

	/// <summary>An inactive object (its builder made it, the scene file had it switched off).</summary>
	public static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>The back-key action for a key the scene's code pushes but never registers.</summary>
	public static void Back(string key, Action action)
	{
		DeviceBackButtonManager.RegisterBackButtonAction(action, key);
	}

	/// <summary>An Animator on go whose states are declared: each (parameter, state, length).</summary>
	public static Animator Animate(GameObject go, params (string parameter, string state, float length)[] states)
	{
		Animator animator = go.GetComponent<Animator>();
		if (animator == null)
		{
			animator = go.AddComponent<Animator>();
		}
		foreach (var s in states)
		{
			Host.DeclareState(animator, s.parameter, s.state, s.length);
		}
		return animator;
	}
}
