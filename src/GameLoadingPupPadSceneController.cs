/*
 * Loading screen that shows the current pup on a pup pad and starts the load only once the "vox"
 * channel is playing. It loads the locale if enabled, then GameScene in the background with
 * activation held back. OnLevelIntroComplete hides the pad, and its contentHidden callback is what
 * finally lets GameScene activate. Pausing the app also pauses and resumes an AirPatrollerSFX
 * source if one exists.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameLoadingPupPadSceneController : LoadingSceneController
{
    public PupPadController pupPad;

    private bool loadOperationInitialised;

    public override void Start()
    {
        pupPad.Show((int)ApplicationModel.CurrentPup, false);
    }

    public void Update()
    {
        //WAIT WITH LOAD UNTIL INTRO VO BEGINS :)
        if(!loadOperationInitialised && AudioManager.GetChannel("vox").IsPlaying)
        {
            StartLoad();
            // Setting the flag right after StartLoad makes the load begin on the first playing
            // frame only.
            loadOperationInitialised = true;
        }
    }

    public override IEnumerator LoadLevelAsync()
    {
        if (SceneManager.LoadLocaleAssets)
        {
            Debug.Log("--> Loading Locale");
            yield return StartCoroutine(LocalisationManager.LoadCurrentLocale("GameScene", null, null, null, null, false));
        }

        yield return Resources.UnloadUnusedAssets();

        Debug.Log("--> Loading Level/Scene");
        loadOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("GameScene");
        // With activation off, GameScene loads but stays inactive until finishScene switches it
        // on.
        loadOperation.allowSceneActivation = false;
        yield return loadOperation;

        Debug.Log("Loading complete...");
        OnLoadComplete();
    }

    public void OnLevelIntroComplete()
    {
        finishScene(); 
    }

    void finishScene()
    {
        SceneManager.isCurrentSceneLocalised = false;

        // Subscribed before Show so the handler is in place when hiding ends. loadOperation must
        // already exist by then.
        pupPad.contentHidden += ()=>{
            loadOperation.allowSceneActivation = true; 
        };
        pupPad.Show (-1, true);
    }

    public override void OnApplicationPause(bool paused)
    {
        base.OnApplicationPause(paused);
        if (paused)
        {
            var airPatrollerSFX = FindObjectOfType <AirPatrollerSFX> ();
            if (airPatrollerSFX != null)
            {
                airPatrollerSFX.AudioSource.Pause ();
            }
        }
        else
        {
            var airPatrollerSFX = FindObjectOfType <AirPatrollerSFX> ();
            if (airPatrollerSFX != null)
            {
                airPatrollerSFX.AudioSource.UnPause ();
            }
        }
    }
}
