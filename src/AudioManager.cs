/*
 * Keeps a library of audio items keyed by id and plays them on named channels. The channels are
 * created on first use and live on one hidden object that persists across scenes. Play filters an
 * item's clips by the caller's key, value options, narrows them to one clip or keeps the group,
 * and hands them to the item's channel, which accepts or refuses by priority. Each frame Runner
 * drives Tick, which advances the channels, fires their due callbacks and counts silence on "vox"
 * for the active timeout trigger. Each public member calls Init first, so nothing needs setting up
 * in advance.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

/// <summary>
/// Linear takes the first clip that passed the filters, and Random takes one of them with equal
/// odds. Either applies only when the sequence mode is Single.
/// </summary>
public enum AudioSelectionMode { Linear, Random }
/// <summary>
/// Single plays one chosen clip. Group plays every clip that passed the filters, in library order.
/// </summary>
public enum AudioSequenceMode { Single, Group }

/// <summary>
/// Plays the items of the audio library (Resources/Audio/AudioLibrary) on named channels, through AudioSources
/// on one object kept across scene loads, and plays the active timeout trigger's prompt after a silence on
/// "vox". A scene load stops everything except what PlayBetweenLoad started, gives the new scene its own
/// timeout trigger (prompting "&lt;scene name&gt;_timeout" when the library has that id) and drops a temporary
/// trigger created with dropOnSceneLoad.
/// </summary>
public static class AudioManager
{
	private class Runner : MonoBehaviour
	{
		void Update()
		{
			// Unscaled time keeps channel callbacks and the timeout counting while Time.timeScale
			// is zero.
			AudioManager.Tick(Time.unscaledDeltaTime);
		}
	}

	private static GameObject owner;
	/// <summary>
	/// Built from the library asset by id. A duplicate id makes ToDictionary throw inside Init.
	/// </summary>
	private static Dictionary<string, AudioLibrary.Item> items;
	/// <summary>
	/// Filled lazily by GetChannel. A name that was never used has no entry, so the all-channel
	/// operations skip it.
	/// </summary>
	private static Dictionary<string, AudioChannel> channels;
	private static AudioTimeoutTrigger sceneTrigger;
	/// <summary>
	/// While set, Tick uses it in place of sceneTrigger.
	/// </summary>
	private static AudioTimeoutTrigger temporaryTrigger;
	private static bool timeoutEnabled;
	private static bool timeoutDeactivated;
	/// <summary>
	/// Holds timeoutEnabled as it was at the first DeactivateTimeout, so repeated deactivations
	/// still restore the outer state. For example, enabled true, two Deactivates and one Reinstate
	/// give true again.
	/// </summary>
	private static bool timeoutEnabledBeforeDeactivate;

	public static bool TimeoutEnabled
	{
		get { Init(); return timeoutEnabled; }
		set { Init(); timeoutEnabled = value; }
	}

	/// <summary>
	/// Options: TimedActions anywhere are callbacks; the rest are key, value pairs for AudioClipFilters.
	/// </summary>
	public static void Play(string id, int priority = 0, params object[] options)
	{
		PlayItem(id, priority, false, options);
	}

	public static void PlayBetweenLoad(string id)
	{
		PlayItem(id, 0, true, null);
	}

	public static AudioChannel GetChannel(string channel)
	{
		Init();
		AudioChannel result;
		if (!channels.TryGetValue(channel, out result))
		{
			result = new AudioChannel(channel, owner);
			channels[channel] = result;
		}
		return result;
	}

	public static AudioClipData GetClip(string id)
	{
		Init();
		// Reads the first library entry directly, ignoring filters and selection mode. The id must
		// exist and have at least one entry.
		return FindItem(id).entries[0];
	}

	public static void Stop(string channel = "")
	{
		foreach (AudioChannel each in Channels(channel))
		{
			each.Stop();
		}
	}

	public static void Pause(string channel = "")
	{
		foreach (AudioChannel each in Channels(channel))
		{
			each.Pause(true);
		}
	}

	public static void Unpause(string channel = "")
	{
		foreach (AudioChannel each in Channels(channel))
		{
			each.Pause(false);
		}
	}

	public static void ChangeChannelVolume(string channel, float volume)
	{
		GetChannel(channel).SetVolume(volume);
	}

	public static AudioTimeoutTrigger GetTimeoutTrigger()
	{
		Init();
		return sceneTrigger;
	}

	public static AudioTimeoutTrigger CreateTemporaryTimeoutTrigger(bool dropOnSceneLoad = false)
	{
		Init();
		temporaryTrigger = new AudioTimeoutTrigger();
		temporaryTrigger.dropOnSceneLoad = dropOnSceneLoad;
		return temporaryTrigger;
	}

	public static void RestoreTemporaryTimeoutTrigger()
	{
		Init();
		temporaryTrigger = null;
		sceneTrigger.Reset();
	}

	public static bool IsUsingTemporaryTimeoutTrigger()
	{
		Init();
		return temporaryTrigger != null;
	}

	public static void DeactivateTimeout()
	{
		Init();
		if (!timeoutDeactivated)
		{
			timeoutEnabledBeforeDeactivate = timeoutEnabled;
			timeoutDeactivated = true;
		}
		timeoutEnabled = false;
	}

	public static void ReinstateTimeout()
	{
		Init();
		if (timeoutDeactivated)
		{
			timeoutEnabled = timeoutEnabledBeforeDeactivate;
			timeoutDeactivated = false;
		}
	}

	public static AudioLibrary.Item FindItem(string id)
	{
		Init();
		AudioLibrary.Item item;
		// A null id returns null instead of reaching TryGetValue, which would throw on it.
		return id != null && items.TryGetValue(id, out item) ? item : null;
	}

	private static void PlayItem(string id, int priority, bool keepOnSceneLoad, object[] options)
	{
		AudioLibrary.Item item = FindItem(id);
		if (item == null)
		{
			Debug.LogWarning("AudioManager: no audio item \"" + id + "\"");
			return;
		}
		AudioChannel channel = GetChannel(item.channel);
		// A refused play returns before options are parsed, so its callbacks never run.
		if (!channel.Accepts(priority))
		{
			return;
		}
		Hashtable values = new Hashtable();
		List<TimedAction> callbacks = new List<TimedAction>();
		// Example: options ("pup", true, cb) give values {pup: true} and callbacks [cb]. A key
		// with nothing after it is dropped. A TimedAction placed right after a key is stored as
		// that key's value.
		for (int i = 0; options != null && i < options.Length; i++)
		{
			if (options[i] is TimedAction)
			{
				callbacks.Add((TimedAction)options[i]);
			}
			else if (i + 1 < options.Length)
			{
				values[options[i]] = options[++i];
			}
		}
		List<AudioClipData> clips = item.entries.Where(entry => entry.Passes(values)).ToList();
		// When no clip passes the filters, nothing plays and the callbacks are dropped.
		if (clips.Count == 0)
		{
			return;
		}
		if (item.sequenceMode == AudioSequenceMode.Single)
		{
			// Range with ints excludes the upper bound, so the index runs from 0 to Count - 1.
			int chosen = item.selectionMode == AudioSelectionMode.Random ? UnityEngine.Random.Range(0, clips.Count) : 0;
			clips = new List<AudioClipData> { clips[chosen] };
		}
		channel.Play(id, clips, callbacks, priority, item.loop, keepOnSceneLoad);
	}

	private static IEnumerable<AudioChannel> Channels(string channel)
	{
		Init();
		// The values are copied, so callers iterate a snapshot. Naming a channel creates it if
		// missing; Pause("vox") makes an empty vox channel if none exists.
		return string.IsNullOrEmpty(channel) ? channels.Values.ToList() : new List<AudioChannel> { GetChannel(channel) };
	}

	/// <summary>
	/// Creates the kept object and reads the library on first use, and again after the object was destroyed.
	/// </summary>
	private static void Init()
	{
		if (owner != null)
		{
			return;
		}
		owner = new GameObject("AudioManager");
		UnityEngine.Object.DontDestroyOnLoad(owner);
		owner.AddComponent<Runner>();
		items = Resources.Load<AudioLibrary>("Audio/AudioLibrary").items.ToDictionary(item => item.id);
		channels = new Dictionary<string, AudioChannel>();
		// The active scene gets its trigger here; later scenes get theirs in OnSceneLoaded.
		sceneTrigger = NewSceneTrigger(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		temporaryTrigger = null;
		timeoutEnabled = false;
		timeoutDeactivated = false;
		// Removing before adding keeps a single subscription when Init runs again after the owner
		// object was destroyed.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private static AudioTimeoutTrigger NewSceneTrigger(string sceneName)
	{
		AudioTimeoutTrigger trigger = new AudioTimeoutTrigger();
		// Example: in scene "TitleScene", a library id "TitleScene_timeout" becomes the prompt.
		// Otherwise timeoutAudioID keeps its default.
		if (items.ContainsKey(sceneName + "_timeout"))
		{
			trigger.timeoutAudioID = sceneName + "_timeout";
		}
		return trigger;
	}

	private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		foreach (AudioChannel channel in channels.Values)
		{
			channel.OnSceneLoaded(scene);
		}
		// The previous scene trigger is replaced together with any id, delay or callbacks set on
		// it.
		sceneTrigger = NewSceneTrigger(scene.name);
		if (temporaryTrigger != null && temporaryTrigger.dropOnSceneLoad)
		{
			temporaryTrigger = null;
		}
	}

	/// <summary>
	/// Once a frame: advances every channel, then runs the callbacks that came due, then the timeout.
	/// </summary>
	private static void Tick(float deltaTime)
	{
		// Callbacks are gathered first and run after the loop. A callback that plays on a new
		// channel therefore adds to the dictionary only once it is no longer being enumerated.
		List<Action> due = new List<Action>();
		foreach (AudioChannel channel in channels.Values)
		{
			channel.Tick(deltaTime, due);
		}
		foreach (Action action in due)
		{
			action();
		}
		// A temporary trigger overrides the scene trigger until it is restored or dropped on a
		// scene load.
		AudioTimeoutTrigger trigger = temporaryTrigger ?? sceneTrigger;
		if (timeoutEnabled)
		{
			// GetChannel creates "vox" if needed, and each frame the trigger learns whether vox is
			// playing.
			trigger.Tick(deltaTime, GetChannel("vox").IsPlaying);
		}
		else
		{
			// Resetting while disabled makes the trigger start from a fresh state whenever the
			// timeout is turned back on.
			trigger.Reset();
		}
	}
}
