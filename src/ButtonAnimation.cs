/*
 * Animates a button's scale with iTween. It grows from zero when enabled and shrinks to zero
 * before deactivating when disabled. The 2D collider stays off during these tweens so the button
 * can't be tapped mid-animation. Attract and Detract pulse the button to attractScalar times its
 * base scale and back. The disabling flag stops pulses from fighting a shrink in progress.
 * OnDisableComplete deactivates the object and runs a one-shot callback.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour {
	
	public bool playInitialEnable = true;
	public float attractScalar = 2;
	
	/// <summary>
	/// Filled lazily by CachedCollider and also set directly in Awake and Disable.
	/// </summary>
	protected Collider2D _cachedCollider;
	protected Collider2D CachedCollider
	{
		get
		{
			if (_cachedCollider == null) 
			{
				_cachedCollider = this.GetComponent<Collider2D>();
			}
			return _cachedCollider;
		}
	}
	
	protected Vector3 initialScale;
	protected bool disabling = false;
	
	private bool textChecked = false;
	
	// Use this for initialization
	protected void Awake () 
	{
		CheckText();
		
		// Read once here, before any tween changes it; every grow and Detract returns to this
		// scale.
		initialScale = transform.localScale;
		
		_cachedCollider = GetComponent<Collider2D>();
	}
	
	protected void OnEnable()
	{
		CheckText();
		
		if(playInitialEnable)
		{
			if(_cachedCollider != null)
			{
				_cachedCollider.enabled = false;
			}
			
			// An iTween component means a tween is still running. It is stopped and the end state
			// applied directly, so two scale tweens never overlap.
			if(this.GetComponent<iTween>() != null)
			{
				iTween.Stop(this.gameObject);
				transform.localScale = initialScale;
				
				OnCompletedScaling();
			}
			else
			{
				transform.localScale = new Vector3(0, 0, 0);
				iTween.ScaleTo(this.gameObject, 
					iTween.Hash("scale", initialScale, 
						"time", 0.25f, 
						"easetype", iTween.EaseType.easeOutBack,
						"oncompletetarget", this.gameObject,
						"oncomplete", "OnCompletedScaling"));
			}
		}
		
		disabling = false;
		
		// Reset on every enable, so setting playInitialEnable to false skips the grow for just the
		// next activation.
		playInitialEnable = true;
	}
	
	private void CheckText()
	{
	}
	
	public void Disable(System.Action callback = null)
	{
		if(_cachedCollider == null)
		{
			_cachedCollider = GetComponent<Collider2D>();	
		}
		
		if(_cachedCollider != null)
		{
			_cachedCollider.enabled = false;
		}
		
		if(callback != null)
		{
			// A null callback leaves any earlier stored callback in place. That callback still
			// fires on completion.
			this.disableCallback = callback;
		}
		
		disabling = true;
		
		if(this.GetComponent<iTween>() != null)
		{
			iTween.Stop(this.gameObject);
			
			transform.localScale = Vector3.zero;
			
			OnDisableComplete();
		}
		else
		{
			iTween.ScaleTo(this.gameObject, 
				iTween.Hash(
				"scale", Vector3.zero, 
				"time", 0.25f,
				"oncompletetarget", this.gameObject,
				"oncomplete", "OnDisableComplete"));
		}
	}
	
	/// <summary>
	/// True only activates the object, which runs OnEnable and its grow; false goes through
	/// Disable's shrink-and-deactivate.
	/// </summary>
	public bool InteractionEnabled
	{
		set
		{
			if(value)
			{
				this.gameObject.SetActive(true);
			}
			else
			{
				Disable();	
			}
		}
	}
	
	private System.Action disableCallback = null;
	
	/// <summary>
	/// Example: initial scale 1 and attractScalar 2 tween to scale 2. A positive time schedules
	/// Detract after that many seconds.
	/// </summary>
	public void Attract(float time = 0f)
	{
		if(!disabling)
		{
			iTween.ScaleTo(
				this.gameObject, 
				iTween.Hash(
				"scale", this.initialScale * attractScalar, 
				"time", 0.25f, 
				"easetype", iTween.EaseType.easeOutBack)
				);	
			
			if(time > 0)
			{
				Utility.PerformAction(this, time, Detract);
			}
		}
	}
	
	public void Detract()
	{
		if(gameObject.activeSelf && !disabling)
		{
			iTween.ScaleTo(
				this.gameObject, 
				iTween.Hash(
				"scale", this.initialScale, 
				"time", 0.25f, 
				"oncompletetarget", this.gameObject)
				);
			
			if(_cachedCollider != null)
			{
				// The collider is re-enabled as soon as the shrink back starts, not when it ends.
				_cachedCollider.enabled = true;
			}
		}
	}
	
	public void OnDisableComplete()
	{
		disabling = false;
		
		this.gameObject.SetActive(false);
		
		if(disableCallback != null)
		{
			disableCallback();
			disableCallback = null;	
		}
	}
	
	public void OnCompletedScaling()
	{
		if(_cachedCollider != null)
		{
			_cachedCollider.enabled = true;
		}
	}
}
