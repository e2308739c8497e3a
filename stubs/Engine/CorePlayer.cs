// Stand-in for the Unity engine (not Unity's code): the player loop. Object registry, lifecycle messages found
// by reflection, frames, delayed destruction, cloning for Instantiate and scene loading through host builders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Player
	{
		internal const int AssetScene = -2, PersistentScene = -1;
		internal const float FixedStep = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
		internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly HashSet<Object> doomedSet = new HashSet<Object>(ReferenceEqualityComparer.Instance);
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static Scene scene, firstScene;
		internal static string pendingLoad;
		internal static bool holding, inFixedStep;
		internal static long tick;
		static int sceneCounter;
		static double fixedTime;

		internal static void Reset()
		{
			objects.ForEach(MarkDestroyed);
			foreach (Object asset in assets.Values.Concat(loaded.Values))
				if (!ReferenceEquals(asset, null))
					asset.isDestroyed = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			builders.Clear();
			assets.Clear();
			loaded.Clear();
			asyncLoads.Clear();
			doomed.Clear();
			doomedSet.Clear();
			scene = firstScene = default(Scene);
			pendingLoad = null;
			holding = inFixedStep = false;
			sceneCounter = 0;
			fixedTime = 0;
		}

		// An object takes part in the game: not destroyed or being destroyed, active in the hierarchy, not a prefab asset.
		internal static bool Live(GameObject gameObject)
		{
			return !gameObject.isDestroyed && !gameObject.isDying && gameObject.activeInHierarchy && gameObject.SceneHandle != AssetScene;
		}

		internal static bool Live(Component component)
		{
			return !component.isDestroyed && !component.isDying && Live(component.gameObject);
		}

		// The method a lifecycle message or SendMessage reaches: the most derived one of that name, any access level.
		internal static MethodInfo Method(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters);
			return methods[(type, name, parameters)] = found;
		}

		// Calls the method like the player does: an exception is reported and the frame goes on.
		internal static object Invoke(object target, MethodInfo method, params object[] arguments)
		{
			try
			{
				return method.Invoke(target, arguments);
			}
			catch (Exception e)
			{
				Report(e is TargetInvocationException wrapped ? wrapped.InnerException : e);
				return null;
			}
		}

		internal static object Send(Component component, string name, params object[] arguments)
		{
			MethodInfo method = Method(component.GetType(), name, arguments.Length);
			return method == null ? null : Invoke(component, method, arguments);
		}

		internal static void Report(Exception e)
		{
			Host.Exceptions.Add(e);
			Host.Print("[exception] " + e);
		}

		// Brings every component of a hierarchy in line with its state: Awake on first activation, then
		// OnEnable/OnDisable; an object that goes inactive loses its coroutines.
		internal static void Sync(GameObject gameObject)
		{
			foreach (Component component in gameObject.componentList.ToArray())
				Sync(component);
			foreach (Transform child in gameObject.transform.childList.ToArray())
				Sync(child.gameObject);
		}

		internal static void Sync(Component component)
		{
			if (component.isDestroyed)
				return;
			if (!component.hasAwoken && !holding && Live(component))
			{
				component.hasAwoken = true;
				Send(component, "Awake");
			}
			bool live = Live(component);
			bool enable = live && component.hasAwoken && (!(component is Behaviour behaviour) || behaviour.enabled);
			if (enable && !component.enableCalled && !holding)
			{
				component.enableCalled = true;
				Send(component, "OnEnable");
			}
			else if (!enable && component.enableCalled)
			{
				component.enableCalled = false;
				Send(component, "OnDisable");
			}
			if (!live && component is MonoBehaviour script)
				script.StopAllCoroutines();
		}

		internal static void Doom(Object target)
		{
			if (!ReferenceEquals(target, null) && doomedSet.Add(target))
				doomed.Add(target);
		}

		internal static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.isDestroyed || target.isDying)
				return;
			if (target is GameObject gameObject)
			{
				List<GameObject> hierarchy = new List<GameObject>();
				gameObject.Collect(hierarchy);
				hierarchy.ForEach(g => g.isDying = true);
				Sync(gameObject);
				foreach (GameObject g in hierarchy)
					foreach (Component component in g.componentList.ToArray())
						if (component.hasAwoken)
							Send(component, "OnDestroy");
				gameObject.transform.parentTransform?.childList.Remove(gameObject.transform);
				hierarchy.ForEach(MarkDestroyed);
			}
			else if (target is Component component)
			{
				if (component is Transform)
				{
					Host.Print("[error] Destroying the transform component is not permitted.");
					return;
				}
				component.isDying = true;
				Sync(component);
				if (component.hasAwoken)
					Send(component, "OnDestroy");
				component.gameObject.componentList.Remove(component);
				component.isDestroyed = true;
			}
			else
				target.isDestroyed = true;
		}

		static void MarkDestroyed(GameObject gameObject)
		{
			gameObject.isDestroyed = true;
			gameObject.componentList.ForEach(component => component.isDestroyed = true);
		}

		static void DestroyDoomed()
		{
			while (doomed.Count > 0)
			{
				Object[] batch = doomed.ToArray();
				doomed.Clear();
				doomedSet.Clear();
				foreach (Object target in batch)
					DestroyNow(target);
			}
		}

		static void Purge()
		{
			objects.RemoveAll(o => o.isDestroyed);
			components.RemoveAll(c => c.isDestroyed);
			coroutines.RemoveAll(c => c.done);
		}

		// Instantiate: a deep copy of the hierarchy (or a copy of an asset) whose references into the copied
		// hierarchy point at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			if (original is GameObject || original is Component)
			{
				GameObject source = original as GameObject ?? ((Component)original).gameObject;
				GameObject copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.sceneHandle = scene.handle;
				copy.transform.localPosition = position ?? source.transform.position;
				copy.transform.localRotation = rotation ?? source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map, false);
				Sync(copy);
				return map[original];
			}
			Object clone = original.ShallowCopy();
			map[original] = clone;
			CopyFields(original, clone, map, true);
			clone.name = original.name + "(Clone)";
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
			copy.activeFlag = source.activeFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.childList.Add(copy.transform);
			}
			foreach (Component component in source.componentList)
				if (!(component is Transform))
				{
					Component twin = copy.AddRaw(component.GetType());
					if (component is Behaviour behaviour)
						((Behaviour)twin).enabledFlag = behaviour.enabledFlag;
					map[component] = twin;
				}
			foreach (Transform child in source.transform.childList)
				CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Copies the fields a script or asset type declares (engine bookkeeping excluded), public and private;
		// readonly fields only into a memberwise copy (a constructed twin has its own).
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map, bool memberwise)
		{
			// Unity's Instantiate copies only serialized fields: public or [SerializeField] fields
			// of types it can serialize. This stub copies every declared instance field that is
			// not readonly, [NonSerialized] or a delegate. So a private field, a Dictionary or a
			// HashSet keeps the original's contents in the clone, where Unity would leave the
			// clone's own initial value.
			for (Type t = from.GetType(); t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((memberwise || !field.IsInitOnly) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
						field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
		}

		// Collections are copied (never shared), engine objects inside the copied hierarchy are remapped,
		// [Serializable] classes are copied deeply, anything else is kept.
		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
				return value;
			if (value is Object engineObject)
				return map.TryGetValue(engineObject, out Object mapped) ? mapped : engineObject;
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				if (!type.GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (value is IDictionary dictionary && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in dictionary)
					copy[CopyValue(entry.Key, map, depth + 1)] = CopyValue(entry.Value, map, depth + 1);
				return copy;
			}
			// Unity serializes none of these generic collections (for example HashSet or Queue).
			// Here the clone instead gets a new one filled from the original's items.
			if (value is IEnumerable && type.IsGenericType && type.Namespace == "System.Collections.Generic")
				return Activator.CreateInstance(type, value);
			// For such a class Unity copies only its serialized fields. Here every field is
			// copied, private ones included.
			if (depth < 10 && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System."))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}

		// Scenes: every root not kept by DontDestroyOnLoad goes, then the builder creates the new scene's objects;
		// their Awake/OnEnable wait until it returns.
		internal static void LoadNow(string name)
		{
			if (!SceneRegistered(name))
				return;
			foreach (GameObject gameObject in objects.ToArray())
				if (gameObject.transform.parentTransform == null && gameObject.sceneHandle >= 0)
					DestroyNow(gameObject);
			Purge();
			scene = new Scene(++sceneCounter, name);
			if (firstScene.handle == 0)
				firstScene = scene;
			holding = true;
			try
			{
				builders[name]();
			}
			finally
			{
				holding = false;
			}
			foreach (Component component in components.ToArray())
				Sync(component);
			SceneManager.RaiseLoaded(scene);
		}

		// Whether a builder is registered under the name; if not, says so.
		internal static bool SceneRegistered(string name)
		{
			if (builders.ContainsKey(name))
				return true;
			Host.Print("[error] Scene '" + name + "' couldn't be loaded: no builder is registered under that name.");
			return false;
		}

		static void ProcessLoads()
		{
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadNow(name);
			}
			foreach (AsyncOperation operation in asyncLoads.ToArray())
			{
				if (operation.requestFrame >= Time.frameCount)
					continue;
				operation.progressValue = 0.9f;
				if (!operation.allowSceneActivation)
					break;
				asyncLoads.Remove(operation);
				LoadNow(operation.sceneName);
				operation.progressValue = 1;
				operation.done = true;
				break;
			}
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (Component component in components.ToArray())
					if (!component.hasStarted && component.enableCalled && !component.isDestroyed)
					{
						component.hasStarted = again = true;
						if (Send(component, "Start") is IEnumerator routine && component is MonoBehaviour script)
							script.StartCoroutine(routine);
					}
			}
		}

		static void Broadcast(string message)
		{
			foreach (Component component in components.ToArray())
				if (component.hasStarted && component.enableCalled && !component.isDestroyed)
					Send(component, message);
		}

		static void StepCoroutines(bool endOfFrame)
		{
			long phase = ++tick;
			foreach (Coroutine routine in coroutines.ToArray())
				if (!routine.done && (endOfFrame ? routine.wait is WaitForEndOfFrame && routine.waitTick < phase : routine.Ready))
					routine.Step();
		}

		internal static void SendToAll(string message, object argument)
		{
			foreach (Component component in components.ToArray())
				if (component.hasAwoken && !component.isDestroyed && Live(component.gameObject))
					Send(component, message, argument);
		}

		// One frame, in the player's order.
		internal static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			ProcessLoads();
			RunStarts();
			while (fixedTime + FixedStep <= Time.timeValue + 1e-6)
			{
				fixedTime += FixedStep;
				inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Simulate();
				inFixedStep = false;
			}
			RunStarts();
			Broadcast("Update");
			StepCoroutines(false);
			RunStarts();
			Broadcast("LateUpdate");
			Camera.RenderAll();
			// Objects passed to Destroy during this frame are only destroyed here, after cameras
			// have rendered, so they are still live while the frame renders. Unity destroys them
			// after the Update loop but before rendering.
			DestroyDoomed();
			StepCoroutines(true);
			Purge();
		}
	}
}
