// Stand-in for the Unity engine (not Unity's code): Resources and the plain asset types. Resources.Load looks
// for, in order: an asset the host registered under the path; <Resources>/<path>.json read into the requested
// ScriptableObject type; <path>.txt as a TextAsset; for other asset types (art) a blank placeholder named after
// the path. A loaded asset is kept, so loading it again gives the same object.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			AllowTrailingCommas = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			Converters = { new JsonStringEnumConverter() }
		};

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { done = true, progressValue = 1 };
		}

		static Object Load(string path, Type type)
		{
			if (Player.assets.TryGetValue(path, out Object asset) && asset && type.IsInstanceOfType(asset))
				return asset;
			if (Player.loaded.TryGetValue((path, type), out asset) && asset)
				return asset;
			string file = Path.Combine(Host.ResourcesPath, path);
			if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".json"))
				asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file + ".json"), type, options);
			else if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
				asset = new TextAsset(File.ReadAllText(file + ".txt"));
			else if (type != typeof(Object) && !type.IsAbstract && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
				&& !typeof(ScriptableObject).IsAssignableFrom(type) && !typeof(TextAsset).IsAssignableFrom(type))
				asset = (Object)Activator.CreateInstance(type, true);
			else
				return null;
			asset.name = Path.GetFileName(path);
			return Player.loaded[(path, type)] = asset;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return Activator.CreateInstance<T>();
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text => content;
	}
}
