using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Fetches pageName from the page server into the persistent data folder.
/// </summary>
public class PageUpdater : MonoBehaviour
{
	/// <summary>
	/// URL of the page server's folder (no trailing slash).
	/// </summary>
	public static string ServerUrl;

	public string pageName;

	/// <summary>
	/// Raised with true when the page was saved, false when the device is offline or the server fails.
	/// </summary>
	public event Action<bool> PageUpdatedEvent;

	public void UpdatePage()
	{
		StartCoroutine(Download());
	}

	private IEnumerator Download()
	{
		bool success = false;
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			WWW www = new WWW(ServerUrl + "/" + pageName);
			yield return www;
			success = string.IsNullOrEmpty(www.error);
			if (success)
				File.WriteAllBytes(Path.Combine(Application.persistentDataPath, pageName), www.bytes);
		}
		PageUpdatedEvent?.Invoke(success);
	}
}
