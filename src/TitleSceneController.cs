/*
 * Runs the title screen. Start hides the listed objects and, when no override locale is set and
 * the current locale is not "en", shows a download modal while the locale loads. Otherwise it goes
 * straight to OnLocaleLoaded, which plays the intro voice, sets the play-button prompt as the
 * timeout and registers the back-button actions before revealing the objects. Overlays and
 * billboards pause audio and hold the timeout off until they close. The scene buttons leave for
 * other scenes with a sound started by PlayBetweenLoad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TitleSceneController : LocaleDownloaderSceneController
{
	[Header("Basic Scene Objects")]
	public GameObject privacyOverlay;

	public GameObject parentsOverlay;

	public Collider2D closeButton;

	public GameObject playButton;

	[Header("Localisation Scene Objects")]
	public GameObject downloadModal;

	public GameObject[] hideObjects;

	public override void Start()
	{
		HideObjects(true);
		Debug.Log("System Language: " + LocalisationManager.OverrideLocale + " Current Langauge: " + LocalisationManager.CurrentLocale);
		// Example: with no override and locale "fr", the modal shows "language_fr" and
		// OnLocaleLoaded runs once loading finishes. With "en" it runs at once.
		if (string.IsNullOrEmpty(LocalisationManager.OverrideLocale) && !LocalisationManager.CurrentLocale.Equals("en"))
		{
			downloadModal.GetComponent<UIPopupPanel>().Show(false);
			string currentLocale = LocalisationManager.CurrentLocale;
			downloadText.replaceKeys[0] = "language_" + currentLocale;
			downloadText.RefreshText();
			switchToLanguage = currentLocale;
			StartCoroutine(LocalisationManager.LoadCurrentLocale("TitleScene", delegate
			{
				OnLocaleLoaded(currentLocale);
			}, delegate
			{
				OnDownloadStarted(currentLocale);
			}, OnDownloadFailed, LocalisationManager.CurrentLocale, true));
		}
		else
		{
			OnLocaleLoaded(LocalisationManager.CurrentLocale);
		}
		AudioManager.Play("music_loop");
		PersistentMenuMusic.StopMusic();
	}

	public void OnDestroy()
	{
		UpsightManager.onBillboardAppearEvent -= OnBillboardAppear;
		UpsightManager.onBillboardDismissEvent -= OnBillboardDismiss;
	}

	public void ShowCloseApplicationDialogue()
	{
		AudioManager.Pause("");
		NativeBridge.DisplayConfirmationDialogue(LocalisationManager.GetText("quit_title"), LocalisationManager.GetText("quit_text"), LocalisationManager.GetText("ok_text"), LocalisationManager.GetText("cancel_text"), ConfirmationDialogueCallback);
	}

	public void ConfirmationDialogueCallback(bool confirmed)
	{
		if (confirmed)
		{
			NativeBridge.CloseApplication();
			return;
		}
		// A cancelled quit resumes every channel and puts exit_app_action back on the back-button
		// stack.
		AudioManager.Unpause("");
		DeviceBackButtonManager.AddActionToStack("exit_app_action");
	}

	public void ShowParentsOverlay(bool show)
	{
		// Opening plays "PlayButton" and closing plays "sfx_ppaa_profile_delete".
		AudioManager.Play((!show) ? "sfx_ppaa_profile_delete" : "PlayButton");
		parentsOverlay.SetActive(show);
		if (show)
		{
			// Only vox is paused on open, but closing unpauses every channel. DeactivateTimeout
			// saves the enabled state that ReinstateTimeout restores.
			AudioManager.Pause("vox");
			AudioManager.DeactivateTimeout();
			DeviceBackButtonManager.AddActionToStack("parents_back");
		}
		else
		{
			AudioManager.Unpause("");
			AudioManager.ReinstateTimeout();
		}
	}

	public void ShowPrivacyOverlay(bool show)
	{
		AudioManager.Play((!show) ? "sfx_ppaa_profile_delete" : "PlayButton");
		privacyOverlay.SetActive(show);
		if (show)
		{
			closeButton.enabled = true;
			AudioManager.Pause("vox");
			AudioManager.DeactivateTimeout();
			DeviceBackButtonManager.AddActionToStack("privacy_back");
		}
		else
		{
			closeButton.enabled = false;
			AudioManager.Unpause("");
			AudioManager.ReinstateTimeout();
		}
	}

	public void OnPlayButtonPressed()
	{
		// Stops the button's running tween and cancels the pending "PressPlay" action before
		// leaving.
		iTween.Stop(playButton);
		Utility.CancelAction(this, "PressPlay");
		AudioManager.Play("PlayButtonVO_" + LocalisationManager.CurrentLocale);
		// Music stops on its channel, while the end stinger, started with PlayBetweenLoad,
		// survives the load into ProfileSelectScene.
		AudioManager.Stop("music");
		AudioManager.PlayBetweenLoad("music_end_stinger");
		SceneManager.LoadSceneWithLocale("ProfileSelectScene", null, "PupPadLoadingScene");
	}

	public void OnLanguageButtonPressed()
	{
		AudioManager.PlayBetweenLoad("PlayButton");
		SceneManager.LoadLevel("LanguageSelectScene", true);
	}

	public void OpenEulaScene()
	{
		AudioManager.PlayBetweenLoad("PlayButton");
		PrivacySceneController.isEULA = true;
		SceneManager.LoadLevelWithLoadingScene("PrivacyScene", false, "PupPadLoadingScene");
	}

	public void OpenPrivacyScene()
	{
		AudioManager.PlayBetweenLoad("PlayButton");
		PrivacySceneController.isEULA = false;
		SceneManager.LoadLevelWithLoadingScene("PrivacyScene", false, "PupPadLoadingScene");
	}

	public void OnMoreNickPressed()
	{
		// Only a local-area connection passes; any other reachability shows the alert and returns.
		if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			NativeBridge.DisplayAlertDialogue("Internet Connection Required", "Please connect your device to the internet and try again.", "OK");
			return;
		}
		Upsight.recordMilestoneEvent("more_nick_click");
		Upsight.prepareBillboard("more_nick_click");
		// Interaction stays off for 2 s, and OnBillboardDismiss turns it back on sooner if a
		// billboard closes first.
		InteractionEnabled = false;
		Utility.PerformAction(this, 2f, delegate
		{
			InteractionEnabled = true;
		});
	}

	protected void OnEnable()
	{
		UpsightManager.onBillboardAppearEvent += OnBillboardAppear;
		UpsightManager.onBillboardDismissEvent += OnBillboardDismiss;
	}

	protected void OnDisable()
	{
		// OnDestroy removes the same handlers as well. Removing a handler that is not attached
		// does nothing for C# events.
		UpsightManager.onBillboardAppearEvent -= OnBillboardAppear;
		UpsightManager.onBillboardDismissEvent -= OnBillboardDismiss;
	}

	protected void OnBillboardAppear(string scope)
	{
		AudioManager.TimeoutEnabled = false;
		AudioManager.Pause("");
		DeviceBackButtonManager.AddActionToStack("more_nick_back");
	}

	protected void OnBillboardDismiss(string scope)
	{
		InteractionEnabled = true;
		AudioManager.TimeoutEnabled = true;
		AudioManager.Unpause("");
		// more_nick_back is removed only when it is on top of the stack.
		if (DeviceBackButtonManager.NextActionOnStack() == "more_nick_back")
		{
			DeviceBackButtonManager.RemoveActionFromStack();
		}
	}

	public override void OnLocaleLoaded(string language)
	{
		base.OnLocaleLoaded(language);
		// Scales up by 10% over 0.25 s, then back after holdTime seconds; the original scale is captured
		// before tweening.
		Action<GameObject, float> highlight = delegate(GameObject target, float holdTime)
		{
			Vector3 scale = target.transform.localScale;
			iTween.ScaleTo(target, scale * 1.1f, 0.25f);
			Utility.PerformAction(this, holdTime, delegate(GameObject scaledTarget)
			{
				iTween.ScaleTo(scaledTarget, scale, 0.25f);
			}, target, "scale");
		};
		List<object> args = new List<object>();
		// Two callbacks ride on the intro voice: one pulses the play button, and the other turns
		// the timeout on when it runs.
		args.Add(new TimedAction(delegate
		{
			highlight(playButton, 0.5f);
		}, 0.5f, "PressPlay_" + language));
		args.Add(new TimedAction(delegate
		{
			AudioManager.TimeoutEnabled = true;
		}));
		AudioManager.Play("OnEnter_" + language, 10, args.ToArray());
		AudioTimeoutTrigger timeoutTrigger = AudioManager.GetTimeoutTrigger();
		// The timeout replays PressPlay_<language>, for example PressPlay_fr, and pulses the
		// button through its own callback.
		timeoutTrigger.timeoutAudioID = "PressPlay_" + language;
		timeoutTrigger.callbacks.Add(new TimedAction(delegate
		{
			highlight(playButton, 0.5f);
		}, 0.2f, "PressPlay_" + language));
		string pageName = "Title Screen";
		Dictionary<string, string> specificData = new Dictionary<string, string>
		{
			{
				"pageName",
				"Title_Screen"
			}
		};
		Omniture.TrackState(pageName, specificData);
		DeviceBackButtonManager.RegisterBackButtonAction(delegate
		{
			ShowCloseApplicationDialogue();
		}, "exit_app_action");
		DeviceBackButtonManager.RegisterBackButtonAction(delegate
		{
			Upsight.destroyBillboard("more_nick_click");
		}, "more_nick_back");
		// exit_app_action is pushed as the base of the stack, so a back press on this screen asks
		// to quit.
		DeviceBackButtonManager.AddActionToStack("exit_app_action");
		downloadModal.GetComponent<UIPopupPanel>().Hide(false);
		HideObjects(false);
	}

	protected void HideObjects(bool hide)
	{
		// A null array is skipped. Each listed object is shown when hide is false and hidden when
		// it is true.
		if (hideObjects != null)
		{
			for (int i = 0; i < hideObjects.Length; i++)
			{
				hideObjects[i].SetActive(!hide);
			}
		}
	}
}
