/// <summary>
/// A TextMeshHelper whose text has {0}, {1}... replaced by the texts of replaceKeys.
/// </summary>
public class ReplaceTextMesh : TextMeshHelper
{
	public string[] replaceKeys = new string[1];

	public void RefreshText()
	{
		InitText(string.Empty);
	}

	protected override string LocalisedText()
	{
		string text = base.LocalisedText();
		for (int i = 0; i < replaceKeys.Length; i++)
			text = text.Replace("{" + i + "}", LocalisationManager.GetText(replaceKeys[i]));
		return text;
	}
}
