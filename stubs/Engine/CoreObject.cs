// Stand-in for the Unity engine (not Unity's code): Object, the root of engine objects. A destroyed object
// equals null; Destroy acts at the end of the frame, DestroyImmediate at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceId;
		internal int instanceId = ++lastInstanceId;
		internal bool isDestroyed, isDying;
		string objectName = "";

		public string name
		{
			get { return this is Component component && !ReferenceEquals(component.ownerObject, null) ? component.ownerObject.name : objectName; }
			set
			{
				if (this is Component component && !ReferenceEquals(component.ownerObject, null))
					component.ownerObject.name = value;
				else
					objectName = value;
			}
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = ++lastInstanceId;
			copy.isDestroyed = copy.isDying = false;
			return copy;
		}

		static bool Alive(Object target)
		{
			return !ReferenceEquals(target, null) && !target.isDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			return Alive(x) || Alive(y) ? ReferenceEquals(x, y) : true;
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return Alive(exists);
		}

		public override bool Equals(object other)
		{
			return other is Object target ? this == target : other == null && !Alive(this);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Player.Doom(obj);
		}

		/// <summary>
		/// This stub destroys any object at once, prefab and loaded assets included. Unity refuses
		/// to destroy an asset this way and logs an error unless DestroyImmediate is given true as
		/// a second argument.
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			Player.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject ?? (target as Component)?.gameObject;
			if (ReferenceEquals(gameObject, null))
				return;
			if (gameObject.transform.parentTransform != null)
				Host.Print("[warning] DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else
				gameObject.sceneHandle = Player.PersistentScene;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		// Active objects of the loaded scene and DontDestroyOnLoad objects; never prefab assets.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			if (typeof(T).IsAssignableFrom(typeof(GameObject)))
				foreach (GameObject gameObject in Player.objects)
					if (Player.Live(gameObject) && gameObject is T match)
						found.Add(match);
			foreach (Component component in Player.components)
				if (component is T match && Player.Live(component))
					found.Add(match);
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Player.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Player.Clone(original, position, rotation);
		}
	}
}
