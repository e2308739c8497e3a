/*
 * Drives one level tile: its numbered background and stroke sprites, a special-item indicator and
 * a row of badge indicators. A controller sets LevelIndex, ButtonColour, BadgesInLevel and the
 * badge types, then toggles Selected and InteractionEnabled, and each of these two re-runs
 * UpdateVisualState. Clicks arrive from a sibling ButtonDispatcher and are raised again as
 * onClicked with the stored level index. Badge and special reveals run as coroutines after an
 * optional delay, and a badge type is matched to its slot through the badgeTypes table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LevelSelectButton : MonoBehaviour
{

	[Header("Background Sprite")]
	public tk2dSprite bgSpriteRenderer;
	public string bgSpriteComplete;
	public string bgSpriteLocked;
	public string bgSpriteSelected;

	public tk2dSprite selectedSprite;

	[Header("Progress")]
	public ProgressIndicator specialItem;
	public ProgressIndicator[] badges;

	public event Action<int> onClicked;

	private int levelIndex;

	private Collider2D collider;
	private TextMesh numberText;

	private bool selected;
	private ColourScheme colours;

	private int badgesInLevel;
	/// <summary>
	/// Maps a badge slot index to a badge type and is sized to the number of enum names.
	/// setBadgeType fills it. The lookups use Array.IndexOf, so when a type appears twice the first
	/// slot holding it wins.
	/// </summary>
	private BadgeCollectableType[] badgeTypes =new BadgeCollectableType[System.Enum.GetNames(typeof(BadgeCollectableType)).Length];

	 private float enabledAlpha = 1.0f;
    private float disabledAlpha = 0.7f;

	private int selectedStrokeColour = 0x89F1ED;
	private int deselectedStrokeColour = 0xA0B1D8;

	protected void Awake()
	{
		collider = GetComponent<Collider2D>();
		numberText = GetComponentInChildren<TextMesh>();

		// Awake needs a ButtonDispatcher on the same object, because this subscription is the only
		// way tile clicks reach DispatchClick.
		GetComponent<ButtonDispatcher>().onClick += DispatchClick;
	}

	public void SetSpecialObjectTexture(String texture)
	{
		specialItem.SetCompleteSpriteName(texture);
		specialItem.ResetSprites();
	}

	public bool specialCollected
	{
		set
		{
			 specialItem.ShowProgress(value);
		}
	}

	public void resetBadges()
	{
		for(var i=0; i<badges.Length; i++)
		{
			if(badges[i].gameObject.activeInHierarchy)
				badges[i].ShowProgress(false);
		}
	}

	public int BadgesInLevel
	{
		get
		{
			return badgesInLevel;
		}
		set
		{
			badgesInLevel = value;

			for(var i=0; i<badges.Length; i++)
			{
				// Slots below value are shown and the rest are hidden; for example, value 2 with
				// five slots activates only slots 0 and 1.
				badges[i].gameObject.SetActive(i < value);
			}
		}
	}

	public int LevelNumberLabel
	{
		set
		{
			numberText.text = value.ToString();
		}
	}

	public void showBadgeCollected(BadgeCollectableType badgeType, bool show = true)
	{
		// IndexOf gives -1 for an unmapped type, and slots at or beyond BadgesInLevel are ignored,
		// so either case leaves every badge unchanged.
		var badgeIndex = Array.IndexOf(badgeTypes, badgeType);
		if (badgeIndex > -1 && badgeIndex < BadgesInLevel)
			badges[badgeIndex].ShowProgress(show);
	}

	public void revealBadge(BadgeCollectableType badgeType, float delay)
	{
		StartCoroutine(_revealBadge(badgeType, delay));
	}

	public void revealSpecial(float delay)
	{
		StartCoroutine(_revealSpecial(delay));
	}

	public void setBadgeType(int index, BadgeCollectableType badgeType, string textureName)
	{
		badgeTypes[index] = badgeType;
		// Activates the slot whatever BadgesInLevel currently is; index must be valid for both
		// badgeTypes and badges.
		badges[index].gameObject.SetActive(true);
		badges[index].SetCompleteSpriteName(textureName);
	}

	IEnumerator _revealBadge(BadgeCollectableType badgeType, float delay)
	{
		if(delay > 0)
			yield return new WaitForSeconds(delay);

		var index = Array.IndexOf(badgeTypes, badgeType);
		// A slot that is inactive when the wait ends is skipped without animating.
		if (index > -1 && index < badges.Length && badges[index].isActiveAndEnabled)
			badges[index].AnimateProgress();
	}
	IEnumerator _revealSpecial(float delay)
	{
		if(delay > 0)
			yield return new WaitForSeconds(delay);

		AudioManager.Play("sfx_special");
		specialItem.AnimateProgress();
	}

	public bool Selected
	{
		get
		{
			return selected;
		}
		set
		{
			selected = value;
			UpdateVisualState();
		}
	}

	public bool InteractionEnabled
	{
		get
		{
			// Interaction state lives only in the collider's enabled flag, so turning it off also
			// stops clicks reaching the dispatcher.
			return collider.enabled;
		}
		set
		{
			collider.enabled = value;
			UpdateVisualState();
		}
	}

	public void UpdateVisualState()
	{
		// colours must already be set through ButtonColour. The locked background colour and the
		// 0.7 alpha apply only when the tile is both disabled and unselected.
		Color backgroundColour = InteractionEnabled || Selected ? colours.baseColour : colours.lockedBaseColour;
		backgroundColour.a = InteractionEnabled ? enabledAlpha : Selected ? enabledAlpha : disabledAlpha;
		bgSpriteRenderer.color = backgroundColour;

		// Text colour priority is selected first, then enabled, then locked.
		numberText.color = Selected ? colours.selectedColour : InteractionEnabled ? colours.deselectedColour : colours.lockedText;

		selectedSprite.color = Selected ? colours.selectedColour : colours.deselectedColour;
		
		// The stroke sprite is hidden only when the tile is neither selected nor enabled.
		selectedSprite.gameObject.SetActive(Selected || InteractionEnabled);

		float progressAlpha = Selected || InteractionEnabled ? 0.3f : 0.3f;
		SetProgressEmptyAlphas(progressAlpha);
	}

	public void DispatchClick()
	{
		onClicked(levelIndex);
	}

	public int LevelIndex
	{
		get
		{
			return levelIndex;
		}
		set
		{
			levelIndex = value;
			// Changing the index reloads both sprites, because sprite names are derived from it.
			UpdateSprites();
		}
	}

	public ColourScheme ButtonColour
	{
		set
		{
			colours = value;
			bgSpriteRenderer.color = colours.baseColour;
		}
	}

	private void UpdateSprites()
	{
		// Names are one-based: index 0 gives choose_level_butts_level_1 and the stroke sprite
		// choose_level_butts_level_1_stroke.
		var spriteName = "choose_level_butts_level_" + (levelIndex + 1);
		bgSpriteRenderer.SetSprite(spriteName);
		selectedSprite.SetSprite(spriteName + "_stroke");
	}

	private void SetProgressEmptyAlphas(float alpha)
	{
		// GetComponentsInChildren skips inactive objects by default, so badge slots hidden at this
		// moment keep their previous empty-sprite alpha.
		var progressObjects = GetComponentsInChildren<ProgressIndicator>();
		foreach (var progressObject in progressObjects)
		{
			var spriteColours = progressObject.emptySprite.color;
			spriteColours.a = alpha;
			progressObject.emptySprite.color = spriteColours;
		}
	}

	private Color ColourFromHex(int value)
	{
		
		// Splits a 24-bit RGB value into bytes with full alpha; for example, 0x102030 gives red
		// 16, green 32 and blue 48.
		byte ri = (byte)((value >> 16) & 0xFF);
		byte gi = (byte)((value >> 8) & 0xFF);
		byte bi= (byte)(value & 0xFF);
		return new Color32(ri, gi, bi, 255);
	}
}
