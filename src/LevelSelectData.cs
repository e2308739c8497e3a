/*
 * Serializable inspector records that pair a badge type or a pup with a texture name, sprite or
 * colour scheme, plus the colour scheme that level tiles use.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BadgeTypeTextureVO
{
	public BadgeCollectableType badgeType;
	public string texture;
}

[System.Serializable]
public class TextureStringByPuppyVO
{
	public Puppy puppy;
	public string texture;
}

[System.Serializable]
public class SpriteByPuppyVO
{
	public Puppy puppy;
	public Sprite sprite;
}

[System.Serializable]
public class ColourSchemeByPuppyVO
{
	public Puppy puppy;
	public ColourScheme colours;
}

[System.Serializable]
public class ColourScheme
{
	/// <summary>
	/// Tiles use the base and locked colours for the background, the selected and deselected
	/// colours for the stroke and text, and lockedText for disabled text.
	/// </summary>
	public Color baseColour = Utility.ColourFromHex24(0xffffff);
	//Background Colours
	public Color lockedBaseColour = Utility.ColourFromHex24(0xff0000);
	//Stroke Colours
	public Color selectedColour = Utility.ColourFromHex24(0x89F1ED);
	public Color deselectedColour = Utility.ColourFromHex24(0xA0B1D8);
	//TextColours
	public Color lockedText = Utility.ColourFromHex24(0x00000,0x4d);
	public Color unlockedText = Utility.ColourFromHex24(0xffffff);
}
