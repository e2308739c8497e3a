// Stand-in for the 2D Toolkit sprite plug-in (not its code): tk2dSprite records the name of the sprite it
// was set to and its colour; nothing is drawn.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;

	public tk2dSpriteDefinition CurrentSprite { get; private set; } = new tk2dSpriteDefinition { name = "" };

	public void SetSprite(string spriteName)
	{
		CurrentSprite = new tk2dSpriteDefinition { name = spriteName };
	}
}
