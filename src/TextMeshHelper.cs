using UnityEngine;

/// <summary>
/// Shows the localised text of stringId in the TextMesh on this object.
/// </summary>
public class TextMeshHelper : MonoBehaviour
{
	public string stringId;

	protected void Start()
	{
		InitText(GetComponent<TextMesh>().text);
	}

	/// <summary>
	/// Shows the text for stringId, or defaultText when there is no id.
	/// </summary>
	public void InitText(string defaultText)
	{
		GetComponent<TextMesh>().text = string.IsNullOrEmpty(stringId) ? defaultText : LocalisedText();
	}

	protected virtual string LocalisedText()
	{
		return LocalisationManager.GetText(stringId);
	}
}
