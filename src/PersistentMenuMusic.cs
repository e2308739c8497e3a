/*
 * Keeps one music player alive across scene loads in static fields, so the static calls reach
 * whichever instance currently plays. A newly loaded copy with the same clip destroys itself and
 * the music keeps playing; one with a different clip replaces the old player. StopMusic only sets
 * a flag; Update then fades the volume out and destroys the player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PersistentMenuMusic : MonoBehaviour
{
	
	private static PersistentMenuMusic instance = null;
	public static PersistentMenuMusic Instance { get { return instance; } }

	private static AudioSource audioInstance;
	
	private static bool isStoppingMusic;
	
	public AudioClip audioClip;	
	public bool loop = true;
	public float volume = 1f;
	
	void Awake(){
		if ( instance != null && instance != this ){
			// Same clip: keep the running music and drop this copy, so a scene reload does not
			// restart the track.
			if (audioClip == instance.audioClip){
				Destroy(this.gameObject);
				return;
			} else {
				Destroy (instance.gameObject);
			}
		}

		instance = this; 
		
		// Set up our Audio
		audioInstance = GetComponent<AudioSource>();
		if (audioInstance == null){
			audioInstance = this.gameObject.AddComponent<AudioSource>();
		}
		
		audioInstance.clip = audioClip;
		audioInstance.loop = loop;
		audioInstance.volume = volume;
		audioInstance.Play();
		isStoppingMusic = false;
		
		DontDestroyOnLoad(this.gameObject);
	}
	
	
	public static void PlayMusic(AudioClip audioClip){
		Instance.audioClip = audioClip;
		audioInstance.clip = audioClip;
		audioInstance.Play();
	}

	public static void PauseMusic(bool pause){
        if (audioInstance) {
            if (pause) {
                audioInstance.Pause();
            } else {
                audioInstance.UnPause();
            }
        }
	}
	
	public static void StopMusic(){
		
		if (instance != null && !isStoppingMusic){
			isStoppingMusic = true;
		}
	}
	
	public void Update () {
		
		if (instance != null && isStoppingMusic){
			// Volume drops by 3 per second, so a fade from full volume takes about a third of a
			// second before teardown.
			audioInstance.volume -= Time.deltaTime * 3f;
			if (audioInstance.volume <= 0){
				Destroy (instance.gameObject);
				audioInstance = null;
				instance = null;
				isStoppingMusic = false;
			}
		}
		
	}
	
	public static float GetVolume(){
		if (instance != null && audioInstance != null){
			return audioInstance.volume;
		}
		// -1 signals that no music is playing.
		return -1f;
	}

	
	public static void ChangeVolume (float volume){
		if (instance != null && audioInstance != null){
			Instance.volume = volume; // sets the desired volume if the music is stopped later on.
			audioInstance.volume = volume;
		}
		
	}
}
