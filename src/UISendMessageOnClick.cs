/*
 * A button whose action invokes onClickEvent with its own GameObject, scheduled through
 * Utility.PerformAction with the pause value.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SendMessageUIEvent: UnityEngine.Events.UnityEvent<UnityEngine.GameObject>{}

public class UISendMessageOnClick : UIBaseButton{


    public float pause;

	public SendMessageUIEvent onClickEvent;

	public override void ExecuteButtonAction(){
		Utility.PerformAction(this, pause, () => {
			onClickEvent.Invoke(gameObject);
		});
	}

}
