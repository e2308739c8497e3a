using UnityEngine;

/// <summary>
/// Component to highlight the completion of a task, using TK2D
/// </summary>
public class ProgressIndicator : MonoBehaviour
{
	/// <summary>
	/// If set to a non-empty string at inspector, it will be used
	/// as the name of the empty sprite at runtime.
	/// </summary>
	public string overrideDefaultEmptySprite;
	
	/// <summary>
	/// The sprite shown once the task is complete.
	/// </summary>
	public tk2dSprite fullSprite;
	
	/// <summary>
	/// The empty sprite. If it's left
	/// empty, it'll build automatically from the full one at Awake
	/// </summary>
	public tk2dSprite emptySprite;
	
	// If it was set by the user manually no need to replace it
	private bool emptySpriteSetManually;

	private bool isComplete;

    public bool IsComplete {
        get { return this.isComplete; }
    }
	
	public float duration = 0.2f;
	
	private ParticleSystem particles;
	
	void Awake ()
	{
		particles = GetComponentInChildren<ParticleSystem > ();

		if (fullSprite == null)
			fullSprite = GetComponentInChildren <tk2dSprite>();

		if (emptySprite != null)
			emptySpriteSetManually = true;

		ResetSprites ();
		// Must follow ResetSprites, which leaves the full sprite active; this hides it and clears
		// the completion flag.
		ShowProgress (false);
	}

	// Update is called once per frame
	void Update ()
	{	
	}
	
	public virtual void ShowProgress (bool progress)
	{
		fullSprite.gameObject.SetActive (progress);
		isComplete = progress;
	}
	
	public virtual void AnimateProgress ()
	{
		ShowProgress (true);
		// Grows the full sprite from zero to its current scale over duration seconds.
		iTween.ScaleFrom (fullSprite.gameObject, Vector3.zero, duration);
		
		if (particles != null)
			particles.Play ();
	}
	
	public void SetCompleteSpriteName (string textureName)
	{
		fullSprite.SetSprite (textureName);
	}
	
	public void ResetSprites ()
	{
		// A manually assigned empty sprite is never destroyed or replaced.
		if (emptySpriteSetManually) {
			return;
		}

		if (emptySprite != null) {
			Destroy (emptySprite.gameObject);
		}

		emptySprite = (tk2dSprite)Instantiate (fullSprite, fullSprite.transform.position, fullSprite.transform.rotation);
		emptySprite.transform.parent = fullSprite.transform.parent;

		Vector3 pos = emptySprite.transform.position;
		// Offsets the copy 0.05 along z from the full sprite, so the two sprites never share a
		// depth while both are active.
		pos.z = fullSprite.transform.position.z + 0.05f;
		emptySprite.transform.position = pos;

		string texture;
		
		if (!string.IsNullOrEmpty (overrideDefaultEmptySprite)) {
			texture = overrideDefaultEmptySprite;
		} 
		else {
			// A full sprite named "star" gives "star_empty".
			texture = fullSprite.CurrentSprite.name + "_empty";
		}
		
		emptySprite.SetSprite (texture);
		emptySprite.gameObject.SetActive (true);
		fullSprite.gameObject.SetActive (true);
	}
}
