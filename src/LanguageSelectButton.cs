/*
 * A language button: if the device passes the native free-space check, pressing it hands its
 * language to the scene controller and starts loading that locale, with the loaded,
 * download-started and failed callbacks routed back to the controller; otherwise a localised
 * low-disk-space alert is shown.
 */
using UnityEngine;

public class LanguageSelectButton : UIBaseButton 
{    
    public string buttonLanguage;
    protected LanguageSelectSceneController sceneController;
    public void Awake()
    {
        sceneController = FindObjectOfType<LanguageSelectSceneController>();
    }

    public bool IsCurrent
    {
        get
        {
            // A null or empty language never counts as current; otherwise it must match the
            // controller's pending switchToLanguage.
            if(!string.IsNullOrEmpty(buttonLanguage))
            {
                return sceneController.switchToLanguage.Equals(buttonLanguage);
            }
            return false;
        }
    }
    
    public override void ExecuteButtonAction()
    {
        if (NativeBridge.CheckDeviceHasFreeMemory(13119531))
        {
            sceneController.OnButtonPressed(buttonLanguage);
            StartCoroutine(LocalisationManager.LoadCurrentLocale("ProfileSelectScene", () => { sceneController.OnLocaleLoaded(buttonLanguage); }, () => { sceneController.OnDownloadStarted(buttonLanguage); }, () => { sceneController.OnDownloadFailed(); }, buttonLanguage, true));
        }
        else
        {
            NativeBridge.DisplayAlertDialogue(LocalisationManager.GetText("low_disk_space_title"), LocalisationManager.GetText("low_disk_space_text_record"), LocalisationManager.GetText("ok_text"));
        }
    }

}
