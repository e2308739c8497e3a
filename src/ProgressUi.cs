/*
 * Drives one progress HUD made of a bone counter, a special-object slot and a row of badge slots.
 * Awake empties the display and subscribes to score changes, and OnDestroy unsubscribes. Init then
 * chooses the special-object sprites for the current pup and level. SetBadgeTypes gives each slot
 * a badge type and its full-state sprite. Collecting a badge fills the matching empty slots with a
 * punch-scale effect.
 */
using UnityEngine;

public class ProgressUi : MonoBehaviour {

	public TextMesh boneCountText;
	public ToggleEmptyFullSlot specialSlot;
	public BadgeSlot[] badgeSlots; 
	public string badgeEmptySprite;

	public Transform specialObjectCollectEndTransform;

	protected BadgeTypeTextureVO[] badgeTextures;

	public void Awake()
	{
		SetBoneCountDisplay(0);

		for(int i = 0; i < badgeSlots.Length; i++)
		{
			badgeSlots[i].SetFull(false);
		}

		ApplicationModel.OnScoreChangedEvent += OnBoneCountChanged;
	}

	public void OnDestroy()
	{
		ApplicationModel.OnScoreChangedEvent -= OnBoneCountChanged;
	}

	public void Init(PupSpecialObjectLevelDataAsset pupSpecialObjectLevelDataAsset, BadgeTypeTextureVO[] badgeTextures)
	{
		this.badgeTextures = badgeTextures;

		SpecialObjectLevelData levelData = pupSpecialObjectLevelDataAsset.GetSpecialObjectLevelData(ApplicationModel.CurrentPup, ApplicationModel.currentLevel);

		specialSlot.empty.GetComponent<tk2dSprite>().SetSprite(levelData.uiSpecialObjectEmptySprite.GetResourceObjectAssetName());
		specialSlot.full.GetComponent<tk2dSprite>().SetSprite(levelData.uiSpecialObjectFullSprite.GetResourceObjectAssetName());
	}

	public void SetBadgeTypes(System.Collections.Generic.List<BadgeCollectableType> badgeTypes)
	{
		for(int i = 0; i < badgeSlots.Length; i++)
		{
			// badgeTypes needs at least as many entries as there are slots, or indexing throws.
			badgeSlots[i].type = badgeTypes[i];
			badgeSlots[i].full.GetComponent<tk2dSprite>().SetSprite(GetBadgeTextureForType(badgeTypes[i]));
		}
	}
	
	protected string GetBadgeTextureForType(BadgeCollectableType badgeType)
	{
		for(int i = 0; i < badgeTextures.Length; i++)
		{
			if(badgeTextures[i].badgeType == badgeType)
				return badgeTextures[i].texture;
		}
		
		// An unmatched type returns null, which goes straight to SetSprite.
		return null;
	}
	
	public void SetCollectedBadges(BadgeCollectableType[] badgeTypes)
	{
		for(int i = 0; i < badgeTypes.Length; i++)
		{
			SetCollectedBadges(badgeTypes[i]);
		}
	}
	
	public void SetCollectedBadges(BadgeCollectableType badgeType)
	{
		for(int i = 0; i < badgeSlots.Length; i++)
		{
			// Every empty slot of that type is filled, not just the first.
			if(badgeSlots[i].type == badgeType && badgeSlots[i].IsFull == false)
			{
				badgeSlots[i].SetFull(true);
				// The punch is 2.2 times the current scale, so a slot at scale 1 punches by 2.2
				// over one second.
				iTween.PunchScale(badgeSlots[i].gameObject, badgeSlots[i].transform.localScale + (badgeSlots[i].transform.localScale * 1.2f), 1);
			}
		}
	}

	public void SetCollectedSpecial(bool collected)
	{
		specialSlot.SetFull(collected);
	}

	public void SetBoneCountDisplay(int count)
	{
		boneCountText.text = count.ToString();
	}

	public void OnBadgeCollected(BadgeCollectableType badgeType)
	{
		SetCollectedBadges(badgeType);
	}

	public void OnBoneCountChanged(int newValue)
	{
		SetBoneCountDisplay(newValue);
	}

}
