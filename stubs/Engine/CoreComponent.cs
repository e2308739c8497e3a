// Stand-in for the Unity engine (not Unity's code): Component, Behaviour and MonoBehaviour. Their lifecycle
// messages (Awake, OnEnable, Start, Update...) are sent by the player loop by reflection; none is declared here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject ownerObject;
		internal bool hasAwoken, enableCalled, hasStarted;

		public GameObject gameObject => ownerObject;
		public Transform transform => ownerObject.transform;
		public string tag => ownerObject.tag;

		public T GetComponent<T>()
		{
			return ownerObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return ownerObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return ownerObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return ownerObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				Player.Sync(this);
			}
		}

		public bool isActiveAndEnabled => enabledFlag && Player.Live(ownerObject);
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> runningCoroutines = new List<Coroutine>();

		// Runs the routine up to its first yield at once; refused on an inactive object, as in Unity.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!Player.Live(ownerObject) || isDying)
			{
				Host.Print("[error] Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			runningCoroutines.Add(coroutine);
			Player.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			while (runningCoroutines.Count > 0)
				runningCoroutines[runningCoroutines.Count - 1].Stop();
		}
	}
}
