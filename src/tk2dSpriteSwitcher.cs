/*
 * Sets the sibling tk2dSprite to the sprite named at the given list index.
 */
using UnityEngine;
using System.Collections.Generic;

public class tk2dSpriteSwitcher : MonoBehaviour
{
	public List<string> spriteIDs ;

	public int spriteID
	{
		set 
		{
			tk2dSprite sprite = 	gameObject.GetComponent<tk2dSprite>();
			sprite.SetSprite( spriteIDs[value]);
		}
	}
}
