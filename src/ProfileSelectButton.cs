/*
 * A profile slot button that shows the full sprite when a saved profile exists at its index and
 * the empty sprite otherwise, checked in Awake. Selected toggles a highlight object.
 */
using UnityEngine;

public class ProfileSelectButton : UISendMessageOnClick {

	public int index;
	public GameObject selectedSpriteObject;
	[ResourceObject(typeof(Sprite))]
	public string emptySprite;
	[ResourceObject(typeof(Sprite))]
	public string fullSprite;
	
	private bool hasData = false;
	public bool HasData
	{
		get
		{
			return hasData;
		}
		set
		{
			hasData = value;
			if(hasData)
			{
				// The sprite fields hold resource references that are turned into asset names
				// before being handed to the tk2dSprite.
				sRenderer.SetSprite(fullSprite.GetResourceObjectAssetName());
			}
			else
			{
				sRenderer.SetSprite(emptySprite.GetResourceObjectAssetName());
			}
		}
	}
	
	private bool selected = false;
	public bool Selected
	{
		get
		{
			return selected;
		}
		set
		{
			selected = value;
			selectedSpriteObject.SetActive(value);
		}
	}
	
	private tk2dSprite sRenderer;
	
	public void Awake()
	{
		sRenderer = GetComponent<tk2dSprite>();
		HasData = UserProfile.ProfileExists(index);
	}
}
