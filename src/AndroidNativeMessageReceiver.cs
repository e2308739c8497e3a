/*
 * Turns Android dialog result strings into booleans for the NativeBridge callbacks, then destroys
 * its own object.
 */
using UnityEngine;

public class AndroidNativeMessageReceiver : MonoBehaviour {
	
	public void ConfirmDialogueDismissed(string confirmedMessage){
		// Only the exact text "true" counts as true.
		bool confirmed = confirmedMessage=="true"?true:false;
		NativeBridge.ConfirmationDialogueCallback(confirmed);
		Destroy(this.gameObject);
	}
	
	public void PermissionsChecked(string grantedMessage){
		bool granted = grantedMessage=="true"?true:false;
		NativeBridge.CheckApplicationPermissionsCallback(granted);
		Destroy(this.gameObject);
	}
}
