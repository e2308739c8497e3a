/*
 * Runs profile work off the main thread: CreateProfile makes the stored slot's profile current,
 * and DeleteProfile clears and unsets the current one.
 */
using UnityEngine;

public class UserProfileHandlingThread
{
	private int profileCreateIndex = -1;
	
	public UserProfileHandlingThread(int profileCreateIndex = -1)
	{
		this.profileCreateIndex = profileCreateIndex;
	}
	
	public void CreateProfile()
	{
		ApplicationModel.CurrentProfile = new UserProfile(profileCreateIndex);
	}
	
	public void DeleteProfile()
	{
		if(ApplicationModel.CurrentProfile != null)
		{
			ApplicationModel.CurrentProfile.ClearData();
			ApplicationModel.CurrentProfile = null;
		}
	}
}
