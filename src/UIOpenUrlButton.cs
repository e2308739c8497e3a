/*
 * A button whose action passes its url field to Application.OpenURL.
 */
using UnityEngine;

public class UIOpenUrlButton : UIBaseButton
{

	public string url;
	
	public override void ExecuteButtonAction()
	{
		Application.OpenURL(url);
	}

}
