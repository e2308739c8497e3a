using System;
using UnityEngine;

/// <summary>
/// ProfileSelectScene: three profile slots (tk2dSprite full/empty, selection marker), the play button (to
/// PupSelectScene through PupPadLoadingScene) and delete button with their ButtonAnimations, the create and
/// delete popups (yes/no), and the privacy overlay (close, EULA, privacy policy).
/// </summary>
public static class ProfileSelectScene
{
	public static void Make()
	{
		ProfileSelectSceneController profiles = Build.Add<ProfileSelectSceneController>("ProfileSelectSceneController");

		profiles.profileButtons = new ProfileSelectButton[3];
		for (int i = 0; i < 3; i++)
		{
			ProfileSelectButton slot = Build.Button<ProfileSelectButton>("ProfileButton" + (i + 1), null, new Vector3(-4 + i * 4, 1, 0), 3, 3);
			slot.gameObject.AddComponent<tk2dSprite>();
			slot.index = i;
			slot.emptySprite = "Sprites/Profiles/profile_empty";
			slot.fullSprite = "Sprites/Profiles/profile_full";
			slot.selectedSpriteObject = Build.Object("Selected", slot.transform);
			Build.Listen(slot, () => profiles.OnProfileButtonPressed(slot));
			profiles.profileButtons[i] = slot;
		}

		UINavigateToButton play = Build.Button<UINavigateToButton>("PlayButton", null, new Vector3(6, -3, 0), 2.5f, 1.5f);
		play.navigateToScene = "PupSelectScene";
		play.useSceneLoader = true;
		play.sceneLoaderSceneName = "PupPadLoadingScene";
		play.gameObject.AddComponent<ButtonAnimation>();
		profiles.playButton = play.gameObject;
		profiles.deleteButton = Build.Button("DeleteButton", profiles.OnDeleteProfilePressed, null, new Vector3(-6, -3, 0), 2.5f, 1.5f).gameObject;
		profiles.deleteButton.AddComponent<ButtonAnimation>();

		profiles.createPopup = YesNoPopup("Create", profiles.OnConfirmCreateProfile, profiles.OnCancelCreateProfile);
		profiles.deletePopup = YesNoPopup("Delete", profiles.OnConfirmDeleteProfile, profiles.OnCancelDeleteProfile);

		Build.Button("PrivacyButton", () => profiles.ShowPrivacyOverlay(true), null, new Vector3(-6, 4, 0));
		profiles.privacyOverlay = Build.UIObject("PrivacyOverlay", null, new Vector3(0, 4, -2));
		profiles.closeButton = Build.Button("PrivacyCloseButton", () => profiles.ShowPrivacyOverlay(false), profiles.privacyOverlay.transform, new Vector3(6, 0, 0)).GetComponent<Collider2D>();
		profiles.closeButton.enabled = false;
		Build.Button("EulaButton", profiles.OpenEulaScene, profiles.privacyOverlay.transform, new Vector3(-2.5f, 0, 0));
		Build.Button("PrivacyPolicyButton", profiles.OpenPrivacyScene, profiles.privacyOverlay.transform, new Vector3(2.5f, 0, 0));

		// Pushed by the controller, registered by the scene: the back key cancels the popup or closes the overlay.
		Build.Back("create_back", profiles.OnCancelCreateProfile);
		Build.Back("delete_back", profiles.OnCancelDeleteProfile);
		Build.Back("privacy_back", () => profiles.ShowPrivacyOverlay(false));
	}

	/// <summary>A popup at the foot of the screen with a yes and a no button: name + "Popup", "YesButton", "NoButton".</summary>
	static GameObject YesNoPopup(string name, Action yes, Action no)
	{
		GameObject popup = Build.UIObject(name + "Popup", null, new Vector3(0, -3.5f, -2));
		Build.Button(name + "YesButton", yes, popup.transform, new Vector3(-2, 0, 0));
		Build.Button(name + "NoButton", no, popup.transform, new Vector3(2, 0, 0));
		return popup;
	}
}
