// Stand-in for the Unity engine (not Unity's code): ParticleSystem keeps only whether it plays and its
// playback speed; no particles exist.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;

		public bool isPlaying { get; private set; }
		public float playbackSpeed { get; set; } = 1f;

		void Awake()
		{
			isPlaying = playOnAwake;
		}

		public void Play(bool withChildren = true)
		{
			SetPlaying(true, withChildren);
		}

		public void Stop(bool withChildren = true)
		{
			SetPlaying(false, withChildren);
		}

		void SetPlaying(bool playing, bool withChildren)
		{
			foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				system.isPlaying = playing;
			}
		}
	}
}
