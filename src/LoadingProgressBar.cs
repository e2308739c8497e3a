using UnityEngine;

/// <summary>
/// Shows percent (0..100), which its owner sets, by scaling progressFillObject along x.
/// </summary>
public class LoadingProgressBar : MonoBehaviour
{
	public GameObject progressFillObject;
	public float percent;

	private Vector3 fullScale;

	public virtual void Awake()
	{
		fullScale = progressFillObject.transform.localScale;
	}

	protected virtual void Update()
	{
		Vector3 scale = fullScale;
		scale.x = fullScale.x * GetCurrentPercentage() / 100;
		progressFillObject.transform.localScale = scale;
	}

	public virtual void Reset()
	{
		percent = 0;
	}

	protected float GetCurrentPercentage()
	{
		return percent;
	}
}
