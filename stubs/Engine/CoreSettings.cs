// Stand-in for the Unity engine (not Unity's code): time, screen, application, player preferences, logging,
// quality, layers and random numbers. Values the device would give come from the host settings (Host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	// Frame time: the host's fixed frame step, scaled by timeScale; inside FixedUpdate deltaTime is the fixed step.
	public static class Time
	{
		internal static double timeValue, unscaledValue;
		static float frameDelta;

		public static float deltaTime => Player.inFixedStep ? Player.FixedStep : frameDelta;
		public static float timeScale { get; set; } = 1;
		public static float unscaledDeltaTime { get; private set; }
		internal static int frameCount { get; private set; }

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledDeltaTime = Host.DeltaTime;
			frameDelta = Host.DeltaTime * timeScale;
			unscaledValue += unscaledDeltaTime;
			timeValue += frameDelta;
		}

		internal static void Reset()
		{
			timeValue = unscaledValue = 0;
			frameDelta = unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}

	public static class Screen
	{
		public static int width => Host.ScreenWidth;
		public static int height => Host.ScreenHeight;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static NetworkReachability internetReachability => Host.Reachability;
		public static string streamingAssetsPath => Host.StreamingAssetsPath;
		public static int targetFrameRate { get; set; } = -1;

		// The folder exists, as on the device.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.PersistentDataPath);
				return Host.PersistentDataPath;
			}
		}

		public static void OpenURL(string url)
		{
			Host.Print("[url] " + url);
		}

		public static void Quit()
		{
			Host.Quit = true;
		}
	}

	// Nothing is rendered, so the quality level changes nothing.
	public static class QualitySettings
	{
		public static void SetQualityLevel(int index)
		{
		}
	}

	// Kept in PlayerPrefs.json in the persistent data folder, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath => Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Host.PersistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		internal static void Reset()
		{
			values = null;
			if (File.Exists(FilePath))
				File.Delete(FilePath);
		}
	}

	// Everything goes through Host.Print; warnings and errors are marked.
	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Print(Text(message));
		}

		public static void LogWarning(object message)
		{
			Host.Print("[warning] " + Text(message));
		}

		public static void LogError(object message)
		{
			Host.Print("[error] " + Text(message));
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	// Layers by name: Unity's built-in ones and the project's, at fixed numbers from 8.
	public struct LayerMask
	{
		static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Airpatroller", "Obstacle", "TouchCollider", "ForceLoad" };
		int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layerNames, layerName);
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			return new LayerMask { mask = intVal };
		}
	}

	// Seeded (0 after Host.Reset), so runs repeat.
	public static class Random
	{
		static System.Random generator = new System.Random(0);

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}
	}
}
