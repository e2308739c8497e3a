using UnityEngine;

/// <summary>
/// ControlsScene, the example of the three controls no scene of the game places: a Draggable, a UIOpenUrlButton,
/// and a KeyboardTextInput opened by a button's listener, whose KeyboardClosedEvent is printed.
/// </summary>
public static class ControlsScene
{
	public const string Url = "https://www.example.com/";

	public static void Make()
	{
		Draggable draggable = Build.Button<Draggable>("Draggable", null, new Vector3(-4, 0, 0), 1.5f, 1.5f);
		// Follows the finger wherever it goes, to the end of the drag.
		draggable.onlyFireTouchMoveInBounds = false;
		draggable.onlyFireTouchEndInBounds = false;
		Build.Button<UIOpenUrlButton>("UrlButton", null, new Vector3(4, 2, 0)).url = Url;
		KeyboardTextInput input = Build.Add<KeyboardTextInput>("KeyboardTextInput");
		input.maxInputStringLength = 10;
		input.KeyboardClosedEvent += text => Debug.Log("KeyboardClosedEvent \"" + text + "\"");
		Build.Button("KeyboardButton", () => input.OpenKeyboard(), null, new Vector3(4, -2, 0));
	}
}
