// Stand-in for the Unity engine (not Unity's code): GameObject, a named holder of components with a Transform,
// active state, tag and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> componentList = new List<Component>();
		internal int sceneHandle = Player.scene.handle;
		internal bool activeFlag = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Player.objects.Add(this);
			transform = (Transform)AddRaw(typeof(Transform));
		}

		public Transform transform { get; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored as the layer here, while Unity logs an error for a layer outside
		/// 0..31.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => activeFlag && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy);

		// The scene the object belongs to is that of its root.
		internal int SceneHandle => transform.root.gameObject.sceneHandle;

		public void SetActive(bool value)
		{
			if (activeFlag == value)
				return;
			activeFlag = value;
			Player.Sync(this);
		}

		internal Component AddRaw(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.ownerObject = this;
			componentList.Add(component);
			Player.components.Add(component);
			return component;
		}

		// Adds the components named by [RequireComponent] first; Awake/OnEnable run before this returns when active.
		internal Component AddComponent(Type componentType)
		{
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.requiredComponent) == null)
					AddComponent(required.requiredComponent);
			Component component = AddRaw(componentType);
			Player.Sync(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			return componentList.Find(component => type.IsInstanceOfType(component) && !component.isDestroyed);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in componentList)
				if (component is T match && !component.isDestroyed)
					return match;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in componentList)
				if (component is T match && !component.isDestroyed)
					found.Add(match);
			return found.ToArray();
		}

		// Depth first, this object first; inactive objects are skipped as in Unity.
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy)
				return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform.childList)
				child.gameObject.Collect(found);
		}

		internal void Collect(List<GameObject> hierarchy)
		{
			hierarchy.Add(this);
			foreach (Transform child in transform.childList)
				child.gameObject.Collect(hierarchy);
		}

		// Calls the method (any access level, no or one parameter) on every component; no receiver is not an error.
		public void SendMessage(string methodName, object value = null)
		{
			if (isDestroyed || !activeInHierarchy)
				return;
			foreach (Component component in componentList.ToArray())
			{
				if (component.isDestroyed)
					continue;
				Type type = component.GetType();
				if (value != null && Player.Method(type, methodName, 1) != null)
					Player.Send(component, methodName, value);
				else if (Player.Method(type, methodName, 0) != null)
					Player.Send(component, methodName);
				else if (Player.Method(type, methodName, 1) != null)
					Player.Send(component, methodName, value);
			}
		}

		public static GameObject Find(string name)
		{
			return Player.objects.Find(gameObject => gameObject.name == name && Player.Live(gameObject));
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Player.objects.Find(gameObject => gameObject.tag == tag && Player.Live(gameObject));
		}
	}
}
