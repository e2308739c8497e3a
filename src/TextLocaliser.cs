/// <summary>
/// A TextMeshHelper whose key is changed from code.
/// </summary>
public class TextLocaliser : TextMeshHelper
{
	public void UpdateText(string stringId)
	{
		this.stringId = stringId;
		InitText(string.Empty);
	}
}
