/*
 * Renders objects through a dedicated camera for a frame. Each object is parented 20 units in
 * front of an extra orthographic camera that sees only forceLoadMask and renders before the main
 * camera. Awake does this for the inspector list. Prepare does it at runtime for a stripped copy
 * of any object, creating the controller if none exists. LateUpdate lets the camera run for one
 * frame, then switches it and the controller off until the next Prepare.
 */
using UnityEngine;

public class ForceLoadController : MonoBehaviour
{
	public LayerMask forceLoadMask;
	public GameObject[] forceLoadObjects;

	protected Camera forceLoadCamera;

	protected bool frameRendered = false;
	protected bool renderNextFrame = true;

	public static void Prepare(GameObject prepareObject)
	{
		ForceLoadController controller = GameObject.FindObjectOfType<ForceLoadController>();
		if (controller == null)
		{
			controller = new GameObject("ForceLoadController").AddComponent<ForceLoadController>();
		}

		GameObject preparationInstance = Instantiate(prepareObject);

		// Every component on the copy's root except Transform is destroyed, while child objects
		// keep theirs. Destroy takes effect at the end of the frame, not immediately.
		Component[] components = preparationInstance.GetComponents<Component>();
		if (components != null && components.Length > 0)
		{
			for (int i = 0; i < components.Length; i++)
			{
				if (components[i].GetType() != typeof(Transform))
				{
					Destroy(components[i]);
				}
			}
		}

		controller.Setup(preparationInstance);

		// Starts the two-step countdown in LateUpdate over again for the new copy.
		controller.renderNextFrame = true;

		if (controller.forceLoadCamera == null)
		{
			controller.SetupCamera();
		}
		// Re-enabled because LateUpdate turns the controller and its camera off once a frame has
		// rendered.
		controller.enabled = true;
		controller.forceLoadCamera.enabled = true;
	}

	protected void Awake()
	{
		if (forceLoadObjects != null && forceLoadObjects.Length > 0)
		{
			if (forceLoadCamera == null)
			{
				SetupCamera();
			}

			for (int i = 0; i < forceLoadObjects.Length; i++)
			{
				GameObject clone = Instantiate(forceLoadObjects[i]);

				Setup(clone);
			}
		}
	}

	protected void SetupCamera()
	{
		forceLoadCamera = gameObject.AddComponent<Camera>();
		forceLoadCamera.cullingMask = forceLoadMask;
		// Needs a main camera in the scene. One depth below it means this camera renders first.
		forceLoadCamera.depth = Camera.main.depth - 1;
		forceLoadCamera.orthographic = true;
		forceLoadCamera.orthographicSize = 100;
		// The camera sits on this object, so objects placed at local z=20 by Setup end up 20 units
		// in front of it.
		forceLoadCamera.transform.position = new Vector3(0f, 0f, -20f);
		forceLoadCamera.transform.rotation = Quaternion.identity;
	}

	protected void Setup(GameObject setupObject)
	{
		setupObject.transform.SetParent(transform);
		setupObject.transform.localPosition = new Vector3(0f, 0f, 20f);
		setupObject.transform.rotation = Quaternion.identity;

		// The mask only picks these objects up if forceLoadMask includes the ForceLoad layer.
		Utility.SetLayerRecursive(setupObject, LayerMask.NameToLayer("ForceLoad"));

		setupObject.SetActive(true);
	}

	protected void LateUpdate()
	{
		// The first LateUpdate after enabling only marks the frame, and the second switches
		// everything off, so at least one frame renders in between.
		if (renderNextFrame)
		{
			if (frameRendered)
			{
				renderNextFrame = false;
				frameRendered = false;

				enabled = false;
				// Prepare re-enables the camera.
				forceLoadCamera.enabled = false;
			}
			else
			{
				frameRendered = true;
			}
		}
	}
}
