using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one library item's clips in order through its own AudioSource (on the audio manager's kept object)
/// and collects the play's TimedActions as their clips reach their times. Time is counted unscaled and stops
/// while paused.
/// </summary>
public class AudioQueueManager
{
	public int priority;
	public bool keepOnSceneLoad;

	private readonly AudioSource source;
	private List<AudioClipData> clips;
	private List<KeyValuePair<int, TimedAction>> pending = new List<KeyValuePair<int, TimedAction>>();
	private int clipIndex;
	private float elapsed;
	private bool paused;

	public AudioQueueManager(AudioSource source)
	{
		this.source = source;
	}

	public AudioSource CurrentAudioSource
	{
		get { return source; }
	}

	public void Begin(List<AudioClipData> clips, List<TimedAction> callbacks, int priority, bool loop, bool keepOnSceneLoad)
	{
		this.clips = clips;
		this.priority = priority;
		this.keepOnSceneLoad = keepOnSceneLoad;
		pending.Clear();
		foreach (TimedAction callback in callbacks)
		{
			int target = callback.id == null ? -1 : clips.FindIndex(c => c.name == callback.id);
			pending.Add(new KeyValuePair<int, TimedAction>(target < 0 ? clips.Count - 1 : target, callback));
		}
		source.loop = loop;
		StartClip(0);
	}

	public void Stop()
	{
		pending.Clear();
		source.Stop();
	}

	public void Pause(bool pause)
	{
		paused = pause;
		if (pause)
		{
			source.Pause();
		}
		else
		{
			source.UnPause();
		}
	}

	/// <summary>
	/// Advances the play by deltaTime, adds the actions that came due to due, and returns true when the last
	/// clip has ended (a looping item never ends).
	/// </summary>
	public bool Tick(float deltaTime, List<Action> due)
	{
		if (paused)
		{
			return false;
		}
		elapsed += deltaTime;
		float length = source.clip.length;
		for (int i = 0; i < pending.Count; i++)
		{
			if (pending[i].Key == clipIndex && elapsed >= Math.Min(pending[i].Value.time, 1f) * length)
			{
				due.Add(pending[i].Value.action);
				pending.RemoveAt(i--);
			}
		}
		if (elapsed < length)
		{
			return false;
		}
		if (source.loop)
		{
			elapsed -= length;
			return false;
		}
		if (clipIndex + 1 < clips.Count)
		{
			StartClip(clipIndex + 1);
			return false;
		}
		source.Stop();
		return true;
	}

	private void StartClip(int index)
	{
		clipIndex = index;
		elapsed = 0;
		paused = false;
		source.clip = clips[index].clip;
		source.Play();
	}
}
