/*
 * Asks the native layer for app permissions on Awake and waits for the answer. A grant sets the
 * frame rate, quality, sleep and mute options, starts the Upsight plugin, then loads the title
 * scene; a refusal closes the app.
 */
using UnityEngine;

public class InitialisationSceneController : SceneController 
{
    public override void Awake()
    {
        base.Awake();
        NativeBridge.CheckApplicationPermissions(PermissionCallback);
    }

    public void PermissionCallback(bool granted)
    {
        if (granted)
        {
            // Set Globals
            Application.targetFrameRate = 30;
            QualitySettings.SetQualityLevel(2);

            // No sleep
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Override mute switch
            NativeBridge.OverrideMuteSwitch();
            // Upsight is set up and its start events are sent before the title scene load is
            // requested.
            InitialisePlugins();
            LoadTitleScene();
        }
        else
        {
            NativeBridge.CloseApplication();
        }
    }

    protected void InitialisePlugins()
	{
        Debug.Log("Initialising Upsight...");
		
		Upsight.init();

		Upsight.recordMilestoneEvent("app_start", null);
		Upsight.prepareBillboard("app_start");
    }

    protected void LoadTitleScene()
    {
        // Load title scene!
        SceneManager.LoadLevel("TitleScene", useLoadingScene:true);
    }
}
