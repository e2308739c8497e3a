/*
 * Chooses which progress UI to show from the number of badge collectables: count N selects
 * progressUis[N-1], so three badges show element 2. All UIs are hidden first, so a count of zero
 * or past the array's end leaves none active.
 */
using UnityEngine;

public class ProgressUiManager : MonoBehaviour 
{
	public PupSpecialObjectLevelDataAsset pupSpecialObjectLevelDataAsset;
	public PupLevelBadgeDataAsset pupLevelBadgeDataAsset;

	public ProgressUi[] progressUis;
	public BadgeTypeTextureVO[] badgeTextures;

	public Transform specialObjectCollectStartTransform;

	[HideInInspector]
	public ProgressUi activeProgressUi;

	public void InitWithBadgeCollectableCount(int count)
	{
		// deactivate all UIs
		for(int i=0; i<progressUis.Length; i++)
		{
			progressUis[i].gameObject.SetActive(false);
		}
		
		if(count > 0 && count - 1 < progressUis.Length)
		{
			activeProgressUi = progressUis[count-1];
			activeProgressUi.gameObject.SetActive(true);
			activeProgressUi.Init(pupSpecialObjectLevelDataAsset, badgeTextures);
		}
		else
		{
			Debug.LogWarning("ProgressUiManager: Number of badge collectables was " + count + 
			                 " and there are only " + progressUis.Length + " UI's! Not showing a progress UI.");
		}
	}
}
