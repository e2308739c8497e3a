using System;
using System.Linq;
using System.Collections;



using UnityEngine;
using UnityEngine.Assertions;



/// <summary>
/// This is a "parent" class for dialog boxes, HUDs, popup boxes and the like.
/// Technically it doesn't need to be extended, but you can think of it as an abstract class.
/// </summary>
public class UIPopupPanel : MonoBehaviour
{
	bool _isActive = true;
	bool _isHidden;


	public event Action<UIPopupPanel> onHide;
	public event Action<UIPopupPanel> onShow;
	public event Action<UIPopupPanel> onShowComplete;
	public event Action<UIPopupPanel> onHideComplete;

	public bool isHidden
	{
		get
		{
			return _isHidden;
		}
	}

	public bool isActive
	{
		get
		{
			return _isActive;
		}
	}

	public bool isVisible
	{
		get {
			// are we visible from any camera?
			var result = from c in Camera.allCameras where (c.cullingMask & 1 << this.gameObject.layer) != 0 select c;
			// Only cameras whose culling mask includes this layer are tested. A Collider is
			// required.
			foreach (var cam in result)
			{
				// grab the frustum of this camera
				var planes = GeometryUtility.CalculateFrustumPlanes(cam);

				// let's create some collision bounds around ourself
				var bounds = GetComponent<Collider>().bounds;

				// if we are on the screen, then it's time to show something
				if (GeometryUtility.TestPlanesAABB(planes, bounds))
				{
					 return true;
				}
			}

			return false;
		}
	}

	public bool deactivateOnHide;
	public bool hideOnAwake;
	public Vector3 popupPosition;

	public void Awake()
	{
		// The load position is kept as the shown position, so it must be read before Hide(false)
		// moves the panel; Show and Hide both work from it.
		popupPosition = transform.localPosition;

		if (hideOnAwake)
		{
			Hide(false);
		}
		if(deactivateOnHide)
		{
			this.gameObject.SetActive(false);
		}
	}

	public void OnDisable()
	{
		// Stopping the tween keeps a pending completion call from running after disable.
		if (iTween.Count(gameObject) > 0)
			iTween.Stop(gameObject);

		var offscreenPosition = popupPosition;
		offscreenPosition.y -= GetComponent<Collider>().bounds.size.y + 1;

		Hide(false);
	}

	protected void PositionPanel(Vector3 position, bool animated, bool show)
	{
		if (animated)
		{
			var hParams = iTween.Hash ( "time", 1f, "position", position, "easetype"
					, iTween.EaseType.easeInOutCubic, "islocal", true );

			// iTween calls these completion methods by name, so renaming ShowComplete or
			// HideComplete breaks them. Unanimated moves call neither, so no completion events
			// fire.
			if (show) {
				hParams.Add("oncomplete", "ShowComplete");
			} else {
				hParams.Add("oncomplete", "HideComplete");
			}

			iTween.MoveTo(gameObject, hParams);
		}
		else
		{
			transform.localPosition = position;
		}

	}

	protected void ShowComplete()
	{
		// isActive turns true only here, after an animated show finishes.
		_isActive = true;

		if (onShowComplete != null)
		{
			onShowComplete(this);
		}
	}

	protected void HideComplete()
	{
		StartCoroutine(HideCompleteCoroutine());

	}

	protected IEnumerator HideCompleteCoroutine()
	{
		if (onHideComplete != null)
		{
			onHideComplete(this);
		}

		// Listeners run before the one-second wait, and deactivation comes after it, unless the
		// panel was shown again meanwhile.
		yield return new WaitForSeconds(1f);

		if (deactivateOnHide && _isHidden)
		{
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows this dialog box for the purpose of player view.
	/// </summary>
	public void Show(bool animated)
	{
		if (this.deactivateOnHide)
		{
			this.gameObject.SetActive(true);
		}

		if (onShow != null)
		{
			onShow(this);
		}

		popupPosition.x = transform.localPosition.x;
		PositionPanel(popupPosition, animated, true);
		_isHidden = false;
	}

	/// <summary>
	/// Hides this dialog box in the scene so the player can't see us.
	/// </summary>
	public void Hide(bool animated)
	{
		_isActive = false;

		var offscreenPosition = popupPosition;
		offscreenPosition.x = transform.localPosition.x;
		// Drops the panel by its collider height plus one unit, e.g. height 3 shown at y 0 ends at
		// y -4. x is kept, so the slide is vertical.
		offscreenPosition.y -= GetComponent<Collider>().bounds.size.y + 1;

		if (onHide != null)
		{
			onHide(this);
		}

		PositionPanel(offscreenPosition, animated, false);
		_isHidden = true;
	}

	public struct PopupSignalData
	{
		public GameObject originator;
		public bool animated;

		public PopupSignalData(GameObject origin, bool animated)
		{
			this.originator = origin;
			this.animated = animated;
		}
	}
}
