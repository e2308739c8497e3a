using System.Collections;
using UnityEngine;

/// <summary>
/// One entry of an audio library item: the clip's resource name and the AudioClipFilters rules that must all
/// pass for the entry to play (names without a rule are ignored).
/// </summary>
public class AudioClipData
{
	public string name;
	public string[] filters;

	private AudioClip loadedClip;

	public AudioClip clip
	{
		get
		{
			if (loadedClip == null)
			{
				loadedClip = Resources.Load<AudioClip>(name);
			}
			return loadedClip;
		}
	}

	public bool Passes(Hashtable options)
	{
		foreach (string filterName in filters ?? new string[0])
		{
			System.Func<Hashtable, bool> filter = AudioClipFilters.GetFilter(filterName);
			if (filter != null && !filter(options))
			{
				return false;
			}
		}
		return true;
	}
}
