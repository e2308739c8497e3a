/*
 * Drives Unity's on-screen TouchScreenKeyboard. OpenKeyboard creates the keyboard; Update then
 * polls its text each frame, cuts it to maxInputStringLength and mirrors it into
 * currentEnteredText. When the user finishes or cancels, or the keyboard disappears, Update closes
 * it through CloseKeyboard, which returns the final text, or an empty string when the keyboard was
 * cancelled. CompleteWithInput then trims that text and raises KeyboardClosedEvent with it.
 */
using System;
using UnityEngine;

public class KeyboardTextInput : MonoBehaviour {
	public System.Action<string> KeyboardClosedEvent;

	protected TouchScreenKeyboard keyboard;

	public int maxInputStringLength = int.MaxValue;

	protected bool keyboardActive = false;

	[HideInInspector]
	public string currentEnteredText = string.Empty;

	/// <summary>
	/// Keyboard text from the end of the previous Update, used to tell whether the keyboard applied
	/// a Backspace itself.
	/// </summary>
	private string previousString;

	public bool KeyboardActive
	{
		get 
		{
			if (keyboard != null) {
				return keyboard.active;
			}

			return false;
		}
	}

	public void Update()
	{
		if (keyboard != null) {

			if(keyboard.text != null)
			{
				UpdateWithInput(keyboard.text);

				if(Input.GetKeyDown(KeyCode.Backspace))
				{
					Debug.Log("BackspacePressed " + keyboard.text + " " + previousString);
					// If the text has not changed since the last frame while Backspace is down,
					// the keyboard did not delete a character, so one is removed here; for example
					// "abc" staying "abc" becomes "ab".
					if(keyboard.text.Equals(previousString) && keyboard.text.Length > 0)
						keyboard.text = UpdateWithInput(keyboard.text.Substring(0, keyboard.text.Length-1));
				}

				previousString = keyboard.text;

				if(keyboard.done || keyboard.wasCanceled)
				{
					string finalText = CloseKeyboard();
					CompleteWithInput(finalText);
				}
			}
		}
		if(keyboard != null)
		{
			// Closes when the keyboard is still active but no longer visible, or when it has gone
			// inactive while keyboardActive still records that OpenKeyboard opened it.
			if(keyboard.active && ! TouchScreenKeyboard.visible || !keyboard.active && keyboardActive)
			{
				string finalText = CloseKeyboard();
				CompleteWithInput(finalText);
			}
		}
	}

	public void OpenKeyboard(string defaultText = "")
	{
		currentEnteredText = defaultText;
		keyboardActive = true;
		TouchScreenKeyboard.hideInput = true;
		keyboard = TouchScreenKeyboard.Open(defaultText, TouchScreenKeyboardType.Default, false);
	}

	public string CloseKeyboard()
	{
		Debug.Log("Close Keyboard");
		keyboardActive = false;

		if (keyboard == null) {
			return string.Empty;
		}

		// A cancelled keyboard yields empty text, so listeners of KeyboardClosedEvent receive an
		// empty string.
		if(keyboard.wasCanceled)
		{
			keyboard = null;

			return string.Empty;
		}

		string result = keyboard.text;
		keyboard.active = false;
		keyboard = null;

		if(result == null)
		{
			return string.Empty;
		} else {
			return result;
		}
	}

	public void ClearKeyboardText()
	{
		if(keyboard != null)
		{
			keyboard.text = string.Empty;
		}
	}

	private string UpdateWithInput(string inputText)
	{
		// Longer text is cut and written back to the keyboard; for example, with a limit of 5,
		// "abcdefg" becomes "abcde".
		if(inputText.Length > maxInputStringLength)
		{
			Debug.Log("Shorten string");
			inputText = inputText.Substring(0, maxInputStringLength);
			keyboard.text = inputText;
		}
		if(string.IsNullOrEmpty(inputText))
		{
			currentEnteredText = string.Empty;
		} else
		{
			currentEnteredText = inputText;
		}
		return inputText;
	}

	private void CompleteWithInput(string inputText)
	{
		inputText = UpdateWithInput(inputText).Trim();
		if (KeyboardClosedEvent != null) {
			KeyboardClosedEvent(inputText);
		}
	}
}
