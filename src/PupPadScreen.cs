/*
 * Sets a localized title and swaps art for the current pup. Setting Title gives the text helper a
 * string id and rebuilds its text. UpdatePuppyImages loads a background texture from Resources and
 * sets two sprites named from the pup's lowercase name.
 */
using UnityEngine;

public class PupPadScreen : MonoBehaviour
{
	// Localized, set in inspector
	public TextMeshHelper titleMesh;

	// UI Textures
	public MeshRenderer background;
	public tk2dSprite backgroundPanel;
	public tk2dSprite titlePanel;

	public TextureStringByPuppyVO[] backgroundsByPuppy;
	public TextureStringByPuppyVO[] backgroundPanelsByPuppy;
	public TextureStringByPuppyVO[] titlePanelsByPuppy;

	public string Title
	{
		set
		{
			titleMesh.stringId = value;
			titleMesh.InitText(string.Empty);
		}
	}

	protected void UpdatePuppyImages()
	{
		Puppy pup = ApplicationModel.CurrentPup;
		string puppyName = pup.ToString().ToLower();

		background.material.mainTexture = Resources.Load(GetBackgroundStringForPup(ApplicationModel.CurrentPup)) as Texture2D;
		backgroundPanel.SetSprite("choose_level_" + puppyName + "_bg");
		titlePanel.SetSprite("choose_level_" + puppyName + "_title");
	}

	protected string GetBackgroundStringForPup(Puppy pup)
	{
		// Chase and Rocky share the desert art, Zuma and Skye the mountain art, and every other
		// pup the jungle art.
		switch(pup)
		{
			case Puppy.Chase:
			case Puppy.Rocky:
				return "choose_level_desert_bg";
			case Puppy.Zuma:
			case Puppy.Skye:
				return "choose_level_mountain_bg";
			default:
				return "choose_level_jungle_bg";
		}
	}

}
