// Stand-in for the Unity engine (not Unity's code): the on-screen keyboard. Open returns a keyboard whose
// text and active state can be set; nobody types into it unless the host does (Host.KeyboardType, KeyboardClose).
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
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }

		public static bool hideInput { get; set; }
		public static bool visible { get { return current != null && current.active; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
		{
			Host.Print("[keyboard] open \"" + text + "\"");
			current = new TouchScreenKeyboard { text = text, active = true };
			return current;
		}

		// The player types at the end of the open keyboard's text.
		internal static void Type(string text)
		{
			if (visible)
				current.text += text;
		}

		// Done or cancel: the keyboard closes.
		internal static void Close(bool done)
		{
			if (!visible)
				return;
			current.done = done;
			current.wasCanceled = !done;
			current.active = false;
		}

		internal static void Reset()
		{
			current = null;
			hideInput = false;
		}
	}
}
