using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device back key: a stack of action keys and a table of key -> action. A back press pops
/// the top key and runs its action; with an empty stack it runs the DefaultBackKey action.
/// SceneManager clears everything on each scene load.
/// </summary>
public static class DeviceBackButtonManager {

	private static readonly Stack<string> actionStack = new Stack<string>();
	private static readonly Dictionary<string, Action> actions = new Dictionary<string, Action>();

	public static bool AllowBackButtonExecute { get; set; } = true;
	public static string DefaultBackKey { get; set; }

	public static void AddActionToStack(string key) {
		actionStack.Push(key);
	}

	public static string NextActionOnStack() {
		return actionStack.Count > 0 ? actionStack.Peek() : null;
	}

	public static void RemoveActionFromStack() {
		actionStack.Pop();
	}

	public static void FlushActionStack() {
		actionStack.Clear();
	}

	public static void RegisterBackButtonAction(Action action, string key) {
		actions[key] = action;
	}

	/// <summary>
	/// A back-key press, from SceneController.LateUpdate.
	/// </summary>
	public static void ExecuteBackButton() {
		if (!AllowBackButtonExecute) {
			return;
		}
		string key = actionStack.Count > 0 ? actionStack.Pop() : DefaultBackKey;
		Action action;
		if (key != null && actions.TryGetValue(key, out action)) {
			action();
		} else if (key != null) {
			Debug.Log("Back button: no action for " + key);
		}
	}

	public static void Clear() {
		actionStack.Clear();
		actions.Clear();
		DefaultBackKey = null;
		AllowBackButtonExecute = true;
	}
}
