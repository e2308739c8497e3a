/*
 * Turns a head bone in LateUpdate so it faces a target transform while ikActive is set. In
 * screen-space mode, the target is first projected through screenSpaceCamera and then unprojected
 * through the main camera.
 */
using UnityEngine;

public class HeadLookIK : MonoBehaviour
{
	public Transform headBone;
	public Transform lookAt;
	public bool ikActive = true;
	public bool screenSpace = false;
	public Camera screenSpaceCamera;
	public Vector3 forwardOffset = Vector3.zero;
	
	protected Vector3 headForward; 
	protected Quaternion initRotation;

	// Use this for initialization
	public void Start ()
	{
		initRotation = headBone.rotation;
		headForward = Vector3.forward;
	}
	
	public void LateUpdate ()
	{
		Vector3 headRelativeForward = headForward;
		
		Debug.DrawRay(headBone.position, headRelativeForward * 10, Color.blue);
		
		if(ikActive && lookAt != null)
		{
			Vector3 lookAtPos = lookAt.position;
			
			if(screenSpace)
			{
				lookAtPos = screenSpaceCamera.WorldToScreenPoint(lookAtPos);
				lookAtPos = Camera.main.ScreenToWorldPoint(lookAtPos);
				lookAtPos.z = Camera.main.transform.position.z;
			}
			
			Vector3 lookDir = lookAtPos - headBone.position;
			
			Debug.DrawRay(headBone.position, lookDir, Color.red);
			
			// LookRotation aims the forward axis at the target, and the two extra rotations remap
			// it onto the bone's own axes.
			headBone.rotation = Quaternion.LookRotation(lookDir.normalized) 
									* Quaternion.AngleAxis(90.0f, Vector3.up)
									* Quaternion.AngleAxis(-90.0f, Vector3.forward);
		}
	}
}
