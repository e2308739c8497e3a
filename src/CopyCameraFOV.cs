/*
 * Each frame copies the target camera's field of view onto the camera on this object, and does
 * nothing while no target is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CopyCameraFOV : MonoBehaviour
{
    public Camera targetCamera;
    private Camera thisCam = null;

    public void Awake()
    {
        thisCam = GetComponent<Camera>();
    }

    public void Update()
    {
        if( targetCamera != null )
        {
            if( thisCam.fieldOfView != targetCamera.fieldOfView )
            {
                thisCam.fieldOfView = targetCamera.fieldOfView;
            }
        }
    }
}
