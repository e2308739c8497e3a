/*
 * Maps elapsed time to eased 0 to 1 progress for timed animations.
 */
using UnityEngine;

public class EasingUtility
{
	public static float QuadInOut(float currentTime, float duration)
	{

		if (currentTime < 0) {return 0f;}
		if (currentTime > duration){return 1f;}
		
		// Time is scaled so the halfway point is 1; at a quarter of the duration it is 0.5, giving
		// 0.125.
		currentTime /= (duration * 0.5f);
		if( currentTime < 1 )
			return 0.5f * currentTime * currentTime;

		currentTime--;
		return -0.5f * (currentTime * (currentTime - 2) - 1);
	}
	
	public static float SineInOut(float currentTime, float duration)
	{
		return -0.5f * (Mathf.Cos(Mathf.PI * currentTime / duration) - 1);
	}
}
