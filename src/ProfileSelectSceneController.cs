/*
 * Runs the profile select screen. Tapping a slot with data calls CreateProfile for it; tapping an
 * empty slot opens a create popup whose confirm does the same. Profile creation and deletion run
 * on a background Thread through UserProfileHandlingThread. Each entry point first calls
 * CheckProfileThreadIsSafe, so a new one starts only after the last has finished. Popups and the
 * privacy overlay push named entries onto the back-button stack and pop them only if still on top.
 * Audio timeout filters report whether any profile exists, all slots are full, or a slot is
 * selected.
 */
using UnityEngine;
using System.Threading;

public class ProfileSelectSceneController : SceneController {
	
	public ProfileSelectButton[] profileButtons;
	public GameObject playButton;
	public GameObject deleteButton;
	public GameObject createPopup;
	public GameObject deletePopup;
	
	public GameObject privacyOverlay;
	public Collider2D closeButton;
	
	private ProfileSelectButton selectedButton;
	/// <summary>
	/// Kept only so later actions can check whether the last create or delete is still running.
	/// </summary>
	private Thread profileHandlingThread;
	
	public void Start()
	{
		createPopup.SetActive(false);
		deletePopup.SetActive(false);
		privacyOverlay.SetActive(false);
		
		this.ShowProfileButtons(false);
		
		foreach(ProfileSelectButton pButton in profileButtons)
		{
			pButton.Selected = false;
		}
		
		AudioManager.Play("ProfilePrompt");
		AudioManager.TimeoutEnabled = true;
		AudioTimeoutTrigger timeoutTrigger = AudioManager.GetTimeoutTrigger();
		// These lambdas run each time the timeout trigger evaluates them. They query storage for
		// indexes 0 to Length-1 by position, not by each button's index field.
		timeoutTrigger.filters.Add("hasProfiles", ()=>{
			
			bool hasProfiles = false;
			
			for(int i = 0; i < profileButtons.Length; i++)
			{
				if(UserProfile.ProfileExists(i))
				{
					hasProfiles = true;
					break;
				}
			}
			
			return hasProfiles;	
		});
		
		timeoutTrigger.filters.Add("allFull", ()=>{
			
			bool allFull = true;
			
			for(int i = 0; i < profileButtons.Length; i++)
			{
				if(!UserProfile.ProfileExists(i))
				{
					allFull = false;
					break;
				}
			}
			
			return allFull;	
		});
		
		timeoutTrigger.filters.Add("profileSelected", ()=>{
			
			bool profileSelected = selectedButton != null;
			
			return profileSelected;	
		});
		
		// dangerous but user has no choice but to select a profile anyway
		DeviceBackButtonManager.RegisterBackButtonAction(
			()=>{SceneManager.LoadLevelWithLoadingScene("TitleScene", false, "PupPadLoadingScene");}, 
			"scene_back");
		
		// Pushed first, so it sits beneath any popup entries added later.
		DeviceBackButtonManager.AddActionToStack("scene_back");
	}

	public void CreateProfile(int index)
	{
		if(!CheckProfileThreadIsSafe())
			return;
		
		// The worker thread assigns ApplicationModel.CurrentProfile; the selection highlight and
		// Play/Delete buttons update at once without waiting for it to finish.
		UserProfileHandlingThread uProfileThread = new UserProfileHandlingThread(index);
		
		profileHandlingThread = new Thread(uProfileThread.CreateProfile);
		profileHandlingThread.Start();
		
		UpdateSelectedButtons(index);
		ShowProfileButtons(true);
		
	}
	
	public void DeleteProfile()
	{
		if(!CheckProfileThreadIsSafe())
			return;
		
		if(ApplicationModel.CurrentProfile != null)
		{
			// The current profile's Id indexes profileButtons directly, so it must be a valid
			// slot.
			profileButtons[ApplicationModel.CurrentProfile.Id].HasData = false;
			
			// Deletion acts on ApplicationModel.CurrentProfile, so no slot index is needed.
			UserProfileHandlingThread uProfileThread = new UserProfileHandlingThread(-1);

			profileHandlingThread = new Thread(uProfileThread.DeleteProfile);
			profileHandlingThread.Start();
			
			ShowProfileButtons(false);
			UpdateSelectedButtons(-1);
		}
	}
	
	
	public void ShowCreatePopup(bool show)
	{
		if(show && !CheckProfileThreadIsSafe())
		{
			return;
		}
		
		createPopup.SetActive(show);
		if(show)
		{
			DeviceBackButtonManager.AddActionToStack("create_back");
		}
		else
		{
			// Pops only when create_back is on top, so closing never removes another screen's
			// entry.
			if(DeviceBackButtonManager.NextActionOnStack() == "create_back")
			{
				DeviceBackButtonManager.RemoveActionFromStack();
			}
		}
	}
	
	public void ShowDeletePopup(bool show)
	{
		if(show && !CheckProfileThreadIsSafe())
		{
			return;
		}
		
		deletePopup.SetActive(show);
		
		if(show)
		{
			AudioManager.Play("DeleteConfirm", 5);
			DeviceBackButtonManager.AddActionToStack("delete_back");
		}
		else
		{
			if(DeviceBackButtonManager.NextActionOnStack() == "delete_back")
			{
				DeviceBackButtonManager.RemoveActionFromStack();
			}
		}
	}
	
	public void OnProfileButtonPressed(ProfileSelectButton button)
	{
		// While a profile thread is still alive, a tap only plays the sound and is otherwise
		// ignored.
		if(!CheckProfileThreadIsSafe())
		{
			AudioManager.Play("sfx_ppaa_profile_select");
			return;
		}
		
		if(button != selectedButton)
		{
			AudioManager.Play("sfx_ppaa_profile_select");
		}
		
		selectedButton = button;
		
		if(button.HasData)
		{
			this.CreateProfile(button.index);
		}
		else 
		{
			ShowCreatePopup(true);
			AudioManager.DeactivateTimeout();
		}
	}
	
	public void OnDeleteProfilePressed()
	{
		AudioManager.Play("sfx_ppaa_profile_select");
		ShowDeletePopup(true);
		AudioManager.DeactivateTimeout();
	}
	
	public void OnConfirmCreateProfile()
	{
		AudioManager.Play("sfx_ppaa_profile_select");
		// The slot's index must be read before selectedButton is cleared two lines below.
		this.CreateProfile(selectedButton.index);
		selectedButton.HasData = true;
		selectedButton = null;
		this.ShowCreatePopup(false);
		AudioManager.ReinstateTimeout();
		// Touch is held off for 0.25 seconds after confirming, then restored by the delayed
		// action.
		this.InteractionEnabled = false;
		Utility.PerformAction(this, 0.25f, 
			()=>
		    {
				this.InteractionEnabled = true;
			});
	}
	
	public void OnCancelCreateProfile()
	{
		AudioManager.Play("sfx_ppaa_profile_delete");
		selectedButton = null;
		this.ShowCreatePopup(false);
		AudioManager.ReinstateTimeout();
	}
	
	public void OnConfirmDeleteProfile()
	{
		AudioManager.Play("Yes", 6);
		AudioManager.Play("sfx_ppaa_profile_delete");
		this.DeleteProfile();
		this.ShowDeletePopup(false);
		AudioManager.ReinstateTimeout();
		selectedButton = null;
		this.InteractionEnabled = false;
		Utility.PerformAction(this, 0.25f, 
			()=>
		    {
				this.InteractionEnabled = true;
			});
	}
	
	public void OnCancelDeleteProfile()
	{
		AudioManager.Play("No", 6);
		AudioManager.Play("sfx_ppaa_profile_delete");
		this.ShowDeletePopup(false);
		AudioManager.ReinstateTimeout();
	}
	
	protected void ShowProfileButtons(bool showButtons)
	{
		if(showButtons)
		{
			// The prompt plays only when Play is appearing, not when it is already shown.
			if(!playButton.activeSelf)
			{
				AudioManager.Play("TapPlay");
			}
			playButton.SetActive(showButtons);
			deleteButton.SetActive(showButtons);
		}
		else
		{
			// Hiding goes through ButtonAnimation.Disable, which shrinks each button before
			// deactivating it.
			playButton.GetComponent<ButtonAnimation>().Disable();
			deleteButton.GetComponent<ButtonAnimation>().Disable();
		}
	}
	
	private void UpdateSelectedButtons(int selectedIndex)
	{
		foreach(ProfileSelectButton pButton in profileButtons)
		{
			pButton.Selected = (pButton.index == selectedIndex);
		}
	}
	
	/// <summary>
	/// No thread, or a finished one, allows the action; a finished thread's reference is also
	/// cleared. A thread that is still alive blocks it.
	/// </summary>
	private bool CheckProfileThreadIsSafe()
	{
		if(profileHandlingThread == null)
		{
			return true;
		}
		
		
		if(profileHandlingThread != null && profileHandlingThread.IsAlive)
		{
			return false;
		}
		
		
		profileHandlingThread = null;
		
		return true;
	}
	
	public void ShowPrivacyOverlay(bool show)
	{
		AudioManager.Play(show ? "sfx_ppaa_profile_select" : "sfx_ppaa_profile_delete");
		privacyOverlay.SetActive(show);
		
		if(show)
		{
			closeButton.enabled = true;
			// The "vox" channel and the timeout are paused while the overlay is open and restored
			// when it closes.
			AudioManager.Pause("vox");
			AudioManager.DeactivateTimeout();
			DeviceBackButtonManager.AddActionToStack("privacy_back");
		}
		else
		{
			closeButton.enabled = false;
			AudioManager.Unpause();
			AudioManager.ReinstateTimeout();
			
			if(DeviceBackButtonManager.NextActionOnStack() == "privacy_back")
			{
				DeviceBackButtonManager.RemoveActionFromStack();
			}
		}
	}
	
	public void OpenEulaScene()
	{
		AudioManager.PlayBetweenLoad("sfx_ppaa_profile_select");
		// A static flag read by the privacy scene picks between the EULA and the privacy text.
		PrivacySceneController.isEULA = true;
		SceneManager.LoadLevelWithLoadingScene("PrivacyScene", false, "PupPadLoadingScene");
	}
	
	public void OpenPrivacyScene()
	{
		AudioManager.PlayBetweenLoad("sfx_ppaa_profile_select");
		PrivacySceneController.isEULA = false;
		SceneManager.LoadLevelWithLoadingScene("PrivacyScene", false, "PupPadLoadingScene");
	}
}
