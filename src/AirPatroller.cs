using UnityEngine;

public class AirPatroller : MonoBehaviour {
	// Called by UnityEvent on 'Airpatroller' intro
	public void OnIntroComplete(){
		// Relies on exactly one AirPatrollerIntroController being in the scene; none gives a null
		// reference.
		FindObjectOfType<AirPatrollerIntroController>().OnIntroComplete();
	}
}
