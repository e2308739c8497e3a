// Stand-in for the Unity engine (not Unity's code): the on-screen keyboard. Open returns a keyboard whose
// text and active state can be set; nobody types into it unless the host does.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default
	}

	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard current;

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; }
		public bool wasCanceled { get; }

		public static bool hideInput { get; set; }
		public static bool visible { get { return current != null && current.active; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
		{
			Host.Print("[keyboard] open \"" + text + "\"");
			current = new TouchScreenKeyboard { text = text, active = true };
			return current;
		}

		internal static void Reset()
		{
			current = null;
			hideInput = false;
		}
	}
}
