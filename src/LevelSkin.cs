/*
 * A skin supplies the prefabs, skybox, floor generator and fog colour used to dress a level's
 * placeholders, and a collection looks skins up by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSkin : ScriptableObject
{
	public Material skybox;
	public GameObject floorGeneratorPrefab;
	public GameObject cameraLevelObjectPrefab;
	public LevelObjectDefinition[] levelObjects;
	public Color fogColour = Color.white;

	public LevelObjectDefinition GetDefinitionByType(LevelObjectType type)
	{
		for (int i = 0; i < levelObjects.Length; i++)
		{
			// Matches on type name, not the id that LevelObjectType equality uses; the first
			// definition with that name wins.
			if (levelObjects[i].type.name == type.name)
				return levelObjects[i];
		}

		return null;
	}
}

public class LevelSkinCollection : ScriptableObject
{
	public ResourceScriptableObject[] levelSkins;

	public string[] SkinNames
	{
		get
		{
			List<string> names = new List<string>();

			for (int i = 0; i < levelSkins.Length; i++)
			{
				if (levelSkins[i] != null)
					names.Add(levelSkins[i].name);
			}

			return names.ToArray();
		}
	}

	public LevelSkin GetLevelSkinByName(string name)
	{
		for (int i = 0; i < levelSkins.Length; i++)
		{
			if (levelSkins[i] != null && levelSkins[i].name == name)
			{
				return (LevelSkin)levelSkins[i].Get();
			}
		}

		// An unknown skin name logs an error and falls back to the first entry.
		Debug.LogError("LevelSkinCollection: Level skin '" + name + "' does not exist in the level skin collection. Returning the first level skin in the list by default.");
		return (LevelSkin)levelSkins[0].Get();
	}
}
