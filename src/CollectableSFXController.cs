using UnityEngine;

/// <summary>
/// Plays the bone-collect sound.
/// </summary>
public class CollectableSFXController : MonoBehaviour {
	public string collectSoundId = "sfx_ppaa_level_bone";

	public void PlaySound() {
		AudioManager.Play(collectSoundId);
	}
}
