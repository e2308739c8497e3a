/*
 * Lights progress indicators: ShowLinearProgress fills the first progress entries, and
 * ShowProgress fills only the entry at that index.
 */
using UnityEngine;

public class ProgressGroup : MonoBehaviour {

	public ProgressIndicator[] progressIndicators;

	void Start () {
	
	}
	
	void Update () {
	
	}

	private void ShowLinearProgress(int progress) {
		
		for (int i = 0; i < progress; i++) {
			progressIndicators[i].ShowProgress(true);
		}
	}

	private void ShowProgress(int progress) {
		progressIndicators[progress].ShowProgress(true);
	}
}
