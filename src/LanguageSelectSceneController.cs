using UnityEngine;

public class LanguageSelectSceneController : LocaleDownloaderSceneController {     

    public UIPopupPanel downloadModal;
    public UIPopupPanel languageModal;
    public Collider[] disableColliders;
     
    public override void Start()
    {
        base.Start();
        DeviceBackButtonManager.AddActionToStack ("BackButton");
    }
        
    public void OnButtonPressed(string language)
    {
        // The download text shows the chosen language's name key.
        downloadText.replaceKeys[0] = "language_" + language;
        switchToLanguage = language;

        // Locks the other buttons while downloading. They are re-enabled only on cancel.
        for (var i = 0; i < disableColliders.Length; i++)
        {
            disableColliders[i].enabled = false;
        }
    }  

    public override void OnLocaleLoaded(string language)
    {
        base.OnLocaleLoaded(language);
        
        // Load title scene!
        SceneManager.LoadLevel("TitleScene", useLoadingScene:true);
    }

    public override void OnDownloadStarted(string locale)
    {
        base.OnDownloadStarted(locale);
        
        // Swaps the language modal for the download modal.
        downloadModal.Show(false);
        languageModal.Hide(true);
    }

    public override void OnDownloadCancelled()
    {
        base.OnDownloadCancelled();
        
        for (var i = 0; i < disableColliders.Length; i++)
        {
            disableColliders[i].enabled = true;
        }
    }

    /// <summary>
    /// Back either cancels an active download or leaves the scene.
    /// </summary>
    public void OnBackButtonPressed()
    {
        //If the download modal is active and we press back - cancel the download and go back
        if(downloadModal.gameObject.activeSelf)
        {
            OnDownloadCancelled();
            // This flag asks the localisation manager to stop the download in progress.
            LocalisationManager.cancelRequested = true;
            downloadModal.Hide(false);
            downloadModal.gameObject.SetActive(false);
            languageModal.Show(true);
            downloadFailed = false;

            DeviceBackButtonManager.FlushActionStack();
            // The back stack is rebuilt so that it holds only this scene's back action.
            DeviceBackButtonManager.AddActionToStack("BackButton");
        }
        else
        {
            //disable touch controller to stop the player pushing the laneguge button more than once
            touchController.enabled = false;
                    
            //If not loading in from the profile scene (first boot or coming in via the title scene), go to the title
            string sceneToLoad = !string.IsNullOrEmpty(SceneManager.PreviousScene) ? SceneManager.PreviousScene : "TitleScene";
            // TitleScene loads through the default loading scene, any other scene through PupPadLoadingScene.
            if(sceneToLoad.Equals("TitleScene"))
            {
                SceneManager.LoadLevel(sceneToLoad, true);
            }
            else
            {
                SceneManager.LoadSceneWithLocale(sceneToLoad, null, "PupPadLoadingScene");
            }
        }
    }
}
