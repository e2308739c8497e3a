/*
 * Keeps the empty sprite visible only for unreached slots; during AnimateProgress it stays visible
 * for duration seconds, then hides.
 */
using UnityEngine;

public class EndOfLevelProgressItem : ProgressIndicator {

	public override void ShowProgress(bool progress)
	{
		base.ShowProgress(progress);
		
		emptySprite.gameObject.SetActive(!progress);
	}
	
	public override void AnimateProgress()
	{
		base.AnimateProgress();
		
		emptySprite.gameObject.SetActive(true);
		
		Utility.PerformAction(this, duration, ()=>{emptySprite.gameObject.SetActive(false);});
	}
}
