using System;

/// <summary>
/// A callback given to AudioManager.Play or to a timeout trigger: the action runs when the clip named id (or,
/// without an id, the played item's last clip) reaches time, a fraction of its length (1 is its end).
/// </summary>
public class TimedAction
{
	public Action action;
	public float time;
	public string id;

	public TimedAction(Action action, float time = 1, string id = null)
	{
		this.action = action;
		this.time = time;
		this.id = id;
	}
}
