/*
 * Drives the screen shown while a locale downloads: callbacks from the localisation loader move it
 * between in-progress, loaded and failed states, updating a progress bar, status text and error
 * image. On failure it remembers the language and retries it when the app regains focus, or when a
 * three-second polling coroutine sees a local-area network connection. switchToLanguage holds the
 * language being fetched and falls back to the current locale whenever a download stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocaleDownloaderSceneController : SceneController 
{

    public LoadingProgressBar progressBar;
    public string switchToLanguage;
    public ReplaceTextMesh downloadText;
    public GameObject errorImage;
    protected bool downloadFailed = false;
    protected string failedLanguage = string.Empty;
    private bool localeDownloaded = false;
    private bool downloadInProgress = false;
    
    public virtual void Start () {
        switchToLanguage = LocalisationManager.CurrentLocale;
    }
    
    /// <summary>
    /// Shows the no-connection state without setting downloadFailed, so neither the focus handler
    /// nor ConnectionCheck will retry.
    /// </summary>
    public void NoConnection() {
        switchToLanguage = LocalisationManager.CurrentLocale;
        progressBar.Reset();
        downloadInProgress = false;
        NoConnectionDisplay();
    }

    protected virtual void NoConnectionDisplay ()
    {
        errorImage.SetActive(true);
        downloadText.stringId = "no_connection_text";
        downloadText.RefreshText();
        progressBar.gameObject.SetActive(false);
    }

    public void OnDownloadFailed () {
        Debug.Log("Download FAILED!");

        // The language is saved before switchToLanguage is reset, because both retry paths fetch
        // failedLanguage.
        failedLanguage = switchToLanguage;
        switchToLanguage = LocalisationManager.CurrentLocale;
        progressBar.Reset();
        downloadInProgress = false;
        downloadFailed = true;
        NoConnectionDisplay();
        StartCoroutine(ConnectionCheck());
    }

    public virtual void OnLocaleLoaded (string language) {
        Debug.Log("Locale loaded");

        localeDownloaded = true;
        LocalisationManager.OverrideLocale = language;
    }

    public virtual void OnDownloadStarted (string locale) {
        localeDownloaded = false;

        Debug.Log("Locale download started");
        progressBar.Reset();
        progressBar.gameObject.transform.parent.gameObject.SetActive(true);
        progressBar.gameObject.SetActive(true);
        errorImage.SetActive(false);
        downloadText.stringId = "download_locale_text";
        downloadText.RefreshText();
        downloadInProgress = true;
    }

    public virtual void OnDownloadCancelled()
    {
        Debug.Log("Download Cancelled!");

        switchToLanguage = LocalisationManager.CurrentLocale;
        downloadInProgress = false;
    }

    public void Update () {
        if (downloadInProgress)
        {
            if (LocalisationManager.DownloadProgress != null)
            {
                // Progress is a nullable 0-to-1 value scaled to a whole percent: 0.426 becomes 42.
                progressBar.percent = (int)((LocalisationManager.DownloadProgress??0) * 100);
            }
        }
    }

    public override void OnApplicationFocus (bool hasFocus)
    {
        // Only a local-area network connection triggers the retry; clearing downloadFailed first
        // stops a waiting ConnectionCheck from starting a second load.
        if(hasFocus && downloadFailed && Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            downloadFailed = false;
            switchToLanguage = failedLanguage;
            StartCoroutine(LocalisationManager.LoadCurrentLocale("ProfileSelectScene", () => { OnLocaleLoaded(failedLanguage); }, () => { OnDownloadStarted(failedLanguage); }, () => { OnDownloadFailed(); }, failedLanguage, true));

        }
        
        base.OnApplicationFocus(hasFocus);
    }

    /// <summary>
    /// Polls every three seconds by restarting itself, until the connection is local-area network
    /// or downloadFailed has been cleared elsewhere.
    /// </summary>
    protected IEnumerator ConnectionCheck()
    {
        if(downloadFailed && !string.IsNullOrEmpty(failedLanguage))
        {
            yield return new WaitForSeconds (3);
            // A retry begun during the wait, for example from OnApplicationFocus, has already
            // cleared the flag, so this pass stops.
            if(!downloadFailed) yield break;
            if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                downloadFailed = false;
                switchToLanguage = failedLanguage;
                StartCoroutine(LocalisationManager.LoadCurrentLocale("ProfileSelectScene", () => { OnLocaleLoaded(failedLanguage); }, () => { OnDownloadStarted(failedLanguage); }, () => { OnDownloadFailed(); }, failedLanguage, true));
            }
            else
            {
                StartCoroutine (ConnectionCheck());
            }
        }
    }
}
