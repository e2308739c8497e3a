using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named channel ("vox", "sfx", "music"...): one item plays on it at a time. A play of equal or higher
/// priority replaces the current one (whose callbacks are dropped); a lower one is ignored. Each item id has
/// its own AudioQueueManager and AudioSource.
/// </summary>
public class AudioChannel
{
	public readonly string name;

	private readonly GameObject owner;
	private readonly Dictionary<string, AudioQueueManager> queues = new Dictionary<string, AudioQueueManager>();
	private AudioQueueManager current;
	private UnityEngine.SceneManagement.Scene startScene;
	private float volume = 1;

	public AudioChannel(string name, GameObject owner)
	{
		this.name = name;
		this.owner = owner;
	}

	/// <summary>
	/// True while an item plays on the channel, paused or not.
	/// </summary>
	public bool IsPlaying
	{
		get { return current != null; }
	}

	/// <summary>
	/// The queue of the item id if that item plays on this channel, else null.
	/// </summary>
	public AudioQueueManager GetAudioSource(string id)
	{
		AudioLibrary.Item item = AudioManager.FindItem(id);
		return item != null && item.channel == name ? Queue(id) : null;
	}

	public bool Accepts(int priority)
	{
		return current == null || priority >= current.priority;
	}

	public void Play(string id, List<AudioClipData> clips, List<TimedAction> callbacks, int priority, bool loop, bool keepOnSceneLoad)
	{
		Stop();
		startScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
		current = Queue(id);
		current.CurrentAudioSource.volume = volume;
		current.Begin(clips, callbacks, priority, loop, keepOnSceneLoad);
	}

	public void Stop()
	{
		if (current != null)
		{
			current.Stop();
			current = null;
		}
	}

	public void Pause(bool pause)
	{
		if (current != null)
		{
			current.Pause(pause);
		}
	}

	public void SetVolume(float value)
	{
		volume = value;
		foreach (AudioQueueManager queue in queues.Values)
		{
			queue.CurrentAudioSource.volume = value;
		}
	}

	public void Tick(float deltaTime, List<Action> due)
	{
		if (current != null && current.Tick(deltaTime, due))
		{
			current = null;
		}
	}

	/// <summary>
	/// Stops what an earlier scene started (a scene's Awake plays before its sceneLoaded), unless kept.
	/// </summary>
	public void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene)
	{
		if (current != null && !current.keepOnSceneLoad && !startScene.Equals(scene))
		{
			Stop();
		}
	}

	private AudioQueueManager Queue(string id)
	{
		AudioQueueManager queue;
		if (!queues.TryGetValue(id, out queue))
		{
			queue = new AudioQueueManager(owner.AddComponent<AudioSource>());
			queues[id] = queue;
		}
		return queue;
	}
}
