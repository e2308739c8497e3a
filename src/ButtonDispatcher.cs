/*
 * Forwards the base button action to onClick subscribers, if any.
 */
using System;
using UnityEngine;

public class ButtonDispatcher : UIBaseButton
{
	public event Action onClick;

	public override void ExecuteButtonAction()
	{
		if (onClick != null)
		{
			onClick();
		}
	}
}
