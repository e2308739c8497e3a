using UnityEngine;

public class PupSelectButton : UIBaseButton {

	public Puppy puppy;

	// used to cancel touch if user has moved their finger too far to be considered a tap.
	protected Vector3 touchStartPos;
	public float touchCancelDistPercent = 0.015f;

	#region Events

	public event System.Action<PupSelectButton> onTapped;

	#endregion

	/// <summary>
	/// Stores where the touch began, so move checks measure from the start and not the last frame.
	/// </summary>
	public override void OnTouchBegin (TouchData touch)
	{
		base.OnTouchBegin (touch);
		touchStartPos = touch.position;

	}
	
	public override void OnTouchMove (TouchData touch)
	{
		
		base.OnTouchMove (touch);
		// check to see if the user has moved their finger too far
		if((touch.position - touchStartPos).magnitude/Screen.width > touchCancelDistPercent)
			OnTouchCancelled(touch);
	}
	
	public override void ExecuteButtonAction ()
	{
		if(onTapped != null)
			onTapped(this);
	}


} 
