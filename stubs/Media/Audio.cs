// Stand-in for the Unity engine (not Unity's code): AudioClip and AudioSource. Nothing is heard: a source
// "plays" its clip for clip.length seconds of unscaled time and logs "[audio] <clip>" when it starts.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float playedTime;
		bool playing;
		bool paused;
		float volumeValue = 1f;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get { return volumeValue; } set { volumeValue = Math.Clamp(value, 0f, 1f); } }
		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			playing = true;
			paused = false;
			playedTime = 0f;
			Host.Print("[audio] " + clip.name);
			Host.AudioPlayed.Add(clip.name);
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			playedTime = 0f;
		}

		public void Pause()
		{
			paused = playing;
		}

		public void UnPause()
		{
			paused = false;
		}

		void Update()
		{
			if (!playing || paused)
			{
				return;
			}
			playedTime += Time.unscaledDeltaTime;
			float length = clip != null ? clip.length : 0f;
			if (playedTime < length)
			{
				return;
			}
			if (loop && length > 0f)
			{
				playedTime %= length;
			}
			else
			{
				Stop();
			}
		}

		void OnDisable()
		{
			Stop();
		}
	}
}
