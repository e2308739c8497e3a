/*
 * Keeps its audio source across scene loads. FadeTo stops any running fade and starts a coroutine
 * that lerps the volume to the goal over time seconds.
 */
using UnityEngine;
using System.Collections;

public class AirPatrollerSFX : MonoBehaviour {
	AudioSource aSource;
	Coroutine fadeCoroutine;

	public AudioSource AudioSource { 
		get { 
			return aSource;
		} 
	}

	public void Start ()
	{
		DontDestroyOnLoad(gameObject);
		aSource = GetComponent< AudioSource >(); 
		aSource.volume = 0.25f;
	}
	
	public void FadeTo(float vol, float time){
		if(fadeCoroutine != null){
			StopCoroutine (fadeCoroutine);
		}
		fadeCoroutine = StartCoroutine(FadeToRoutine(vol, time));
	}

	IEnumerator FadeToRoutine(float vol, float time){
		
		float startVol = aSource.volume;
		
		float t = 0.0f;
		while(t < time){
			t += Time.deltaTime;
			aSource.volume = Mathf.Lerp(startVol, vol, t/time);
			yield return new WaitForEndOfFrame();
		}
		// Sets the goal exactly, including when time is zero and the loop never runs.
		aSource.volume = vol;
	}

}
