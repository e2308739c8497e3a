/*
 * Forwards each entry of a Player-tagged collider to the tutorial controller until Fire is called,
 * which marks the trigger as used and disables its collider.
 */
using UnityEngine;

public class TutorialStageTrigger : MonoBehaviour {

    public bool HasFired { get; protected set; }
	
	protected TutorialController tutorialController;
	
	protected Collider triggerCollider;
	
	public void Awake() {
		tutorialController = GameObject.FindObjectOfType<TutorialController>();
		
		triggerCollider = GetComponent<Collider>();
	}
	
	public void OnTriggerEnter(Collider other) {
        if (this.HasFired)
        {
            return;
        }
		
        
		if (other.tag == "Player")
		{
			tutorialController.OnTutorialStageTriggered();	
		}
	}

    public void Fire()
    {
        HasFired = true;
        triggerCollider.enabled = false;
    }
}
