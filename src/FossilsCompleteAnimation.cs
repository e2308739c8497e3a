/*
 * Plays a completion animation that moves objects onto marker transforms. Start hides each
 * destination marker, so only its pose is used. Play hides the fade objects at once and tweens
 * each target to its marker's position and rotation after a half-second delay.
 */
using UnityEngine;
using System.Collections;

public class FossilsCompleteAnimation : MonoBehaviour
{
	public GameObject[] fadeObjects;
	public TransformAnimationPair[] thingsToMove;

	// Use this for initialization
	void Start ()
	{
		foreach(TransformAnimationPair taPair in thingsToMove)
		{
			taPair.destination.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Play()
	{
        float fadeDelay = 0.5f;
        float itweenTime = 0.5f;
        foreach (GameObject fadeObject in fadeObjects)
        {
            fadeObject.SetActive(false);
        }

        foreach (TransformAnimationPair taPair in thingsToMove)
        {

            // One hash drives both MoveTo and RotateTo, so position and rotation share the same
            // 0.5 s duration, delay and easing.
            Hashtable tweenHash = iTween.Hash
                ("position", taPair.destination.position,
                "rotation", taPair.destination.rotation.eulerAngles, 
                "easeType", iTween.EaseType.easeInOutSine, 
                "time", itweenTime,
                "delay", fadeDelay 
                );
            iTween.MoveTo(taPair.target.gameObject, tweenHash);
            iTween.RotateTo(taPair.target.gameObject, tweenHash);
        }
    }
}

[System.Serializable]
public class TransformAnimationPair
{
	public Transform target;
	public Transform destination;
}
