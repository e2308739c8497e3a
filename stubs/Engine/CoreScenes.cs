// Stand-in for the Unity engine (not Unity's code): scene management. A scene is whatever the builder that the
// host registered under its name creates (Host.RegisterScene); loading destroys every root object not kept by
// DontDestroyOnLoad. LoadScene takes effect at the start of the next frame, LoadSceneAsync on a later frame once
// allowSceneActivation is true.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal readonly int handle;
		readonly string sceneName;

		internal Scene(int handle, string name)
		{
			this.handle = handle;
			sceneName = name;
		}

		public string name => sceneName;
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene()
		{
			return Player.scene;
		}

		// Index 0 is the first scene loaded.
		public static Scene GetSceneAt(int index)
		{
			return Player.firstScene;
		}

		public static void LoadScene(string sceneName)
		{
			Player.pendingLoad = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!Player.SceneRegistered(sceneName))
				return null;
			AsyncOperation operation = new AsyncOperation { sceneName = sceneName, requestFrame = Time.frameCount };
			Player.asyncLoads.Add(operation);
			return operation;
		}

		internal static void RaiseLoaded(Scene scene)
		{
			try
			{
				sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
			}
			catch (Exception e)
			{
				Player.Report(e);
			}
		}
	}
}
