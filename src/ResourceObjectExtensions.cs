using System.IO;

public static class ResourceObjectExtensions {
	/// <summary>
	/// The asset name of a Resources path: the file name without folders or extension.
	/// </summary>
	public static string GetResourceObjectAssetName(this string resourcePath) {
		return Path.GetFileNameWithoutExtension(resourcePath);
	}
}
