using System;
using System.Collections.Generic;

/// <summary>
/// An idle prompt: while it is the active trigger and AudioManager.TimeoutEnabled, after delay seconds with
/// nothing on the "vox" channel it plays timeoutAudioID with its priority, the current values of its filters
/// (name, bool pairs) and its callbacks, then counts again.
/// </summary>
public class AudioTimeoutTrigger
{
	public string timeoutAudioID;
	public float delay = 10;
	public int priority;
	public List<TimedAction> callbacks = new List<TimedAction>();
	public Dictionary<string, Func<bool>> filters = new Dictionary<string, Func<bool>>();
	public bool dropOnSceneLoad;

	private float silence;

	public void Reset()
	{
		silence = 0;
	}

	public void Tick(float deltaTime, bool voxPlaying)
	{
		silence = voxPlaying ? 0 : silence + deltaTime;
		if (silence < delay || string.IsNullOrEmpty(timeoutAudioID))
		{
			return;
		}
		silence = 0;
		List<object> options = new List<object>();
		foreach (KeyValuePair<string, Func<bool>> filter in filters)
		{
			options.Add(filter.Key);
			options.Add(filter.Value());
		}
		options.AddRange(callbacks);
		AudioManager.Play(timeoutAudioID, priority, options.ToArray());
	}
}
