/*
 * Shows this object under a chosen parent. On reparents it, zeroes its local rotation and
 * horizontal offset while keeping its height, and fades its alpha to 1 with iTween. Off fades it
 * to 0; with animated false, as Start uses, it sets every child renderer's material alpha to 0 at
 * once.
 */
using UnityEngine;

public class CameraSpotlight : MonoBehaviour {
	
	bool isOn = false;
	float fadeDuration = 0.2f;
	
	// Use this for initialization
	void Start () {
		Off(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void On(Transform parent)
	{
		Off(false);
		
		transform.parent = parent;
	
		transform.localRotation = Quaternion.identity;
		Vector3 localPos = transform.localPosition;
		localPos.x = 0;
		localPos.z = 0;
		transform.localPosition = localPos;
		
		
		iTween.FadeTo(gameObject, iTween.Hash("time", fadeDuration, "alpha", 1, "easeType", iTween.EaseType.linear));
		
		isOn = true;
	}
	
	public void Off(bool animated = true)
	{
		if(!animated)
		{
			foreach(Renderer renderer in GetComponentsInChildren<Renderer>())
			{
				  Color col = renderer.material.color;
		      	  col.a = 0f;
		      	  renderer.material.color = col;
			}
		}
		else
			iTween.FadeTo(gameObject, iTween.Hash("time", fadeDuration, "alpha", 0, "easeType", iTween.EaseType.linear));
		
		isOn = false;
	}
}
