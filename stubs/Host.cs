// Stand-in for the Unity engine (not Unity's code): the host-facing API, NOT part of Unity. The example and the
// tests use it to do the Unity player's part: register scene builders and assets, make prefab assets, load
// scenes, run frames, feed input and set what the device would report. Core part (engine settings and loop).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static partial class Host
	{
		public static event Action Resetting;
		public static Action<string> Output;
		public static string PersistentDataPath, StreamingAssetsPath, ResourcesPath;
		public static NetworkReachability Reachability;
		public static int ScreenWidth, ScreenHeight;
		public static float DeltaTime;
		// Every exception a game method threw (the player reports it and goes on).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		static Host()
		{
			SetDefaults();
		}

		// The host settings as they are before anything changes them.
		static void SetDefaults()
		{
			Output = DefaultOutput;
			PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
			StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			ScreenWidth = 1280;
			ScreenHeight = 800;
			DeltaTime = 1 / 30f;
		}

		// Application.Quit was called.
		public static bool Quit { get; internal set; }

		// Unscaled seconds since Reset.
		public static float Now => (float)Time.unscaledValue;

		public static string ActiveScene => Player.scene.name;

		static void DefaultOutput(string line)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] {1}", Now, line));
		}

		public static void Print(string line)
		{
			Output?.Invoke(line);
		}

		// Wipes all engine state (objects, scenes, registrations, time, input, PlayerPrefs in memory and on disk) and
		// sets every setting back to its default; then raises Resetting for the other parts.
		public static void Reset()
		{
			Player.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Random.InitState(0);
			Application.targetFrameRate = -1;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			SetDefaults();
			Exceptions.Clear();
			Quit = false;
			Resetting?.Invoke();
		}

		public static void RegisterScene(string name, Action builder)
		{
			Player.builders[name] = builder;
		}

		// Resources.Load(path) returns this asset before looking at files.
		public static void RegisterAsset(string path, Object asset)
		{
			Player.assets[path] = asset;
		}

		// A prefab asset: in no scene, never woken or found; Instantiate copies it. Objects parented under it are part
		// of the asset (parent them before adding components, or those components wake in the scene first).
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.sceneHandle = Player.AssetScene;
			return prefab;
		}

		// Loads the scene at once (SceneManager.LoadScene would wait for the next frame).
		public static void LoadScene(string name)
		{
			Player.pendingLoad = null;
			Player.LoadNow(name);
		}

		public static void Frame()
		{
			Player.Frame();
		}

		// Runs frames until that much unscaled time has passed or the application quit.
		public static void Run(float seconds)
		{
			RunUntil(() => false, seconds);
		}

		// Runs frames until the condition holds (true) or maxSeconds passed or the application quit (false).
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			double end = Time.unscaledValue + maxSeconds - 1e-6;
			while (!condition())
			{
				if (Quit || Time.unscaledValue >= end)
					return false;
				Player.Frame();
			}
			return true;
		}

		public static void TouchDown(Vector2 screenPos)
		{
			Input.TouchDown(screenPos);
		}

		public static void TouchMove(Vector2 screenPos)
		{
			Input.TouchMove(screenPos);
		}

		public static void TouchUp()
		{
			Input.TouchUp();
		}

		// Input.GetKeyDown(key) is true during the next frame (the Android back key is KeyCode.Escape).
		public static void PressKey(KeyCode key)
		{
			Input.PressKey(key);
		}

		// OnApplicationPause(paused), then OnApplicationFocus(!paused), to every active object.
		public static void AppPause(bool paused)
		{
			Player.SendToAll("OnApplicationPause", paused);
			Player.SendToAll("OnApplicationFocus", !paused);
		}
	}
}
