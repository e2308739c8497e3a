using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers: delayed actions run in a coroutine of their owner, range mapping, colours,
/// enum values and layers.
/// </summary>
public static class Utility {

	private class NamedAction {
		public MonoBehaviour owner;
		public string name;
		public Coroutine coroutine;
	}

	private static readonly List<NamedAction> namedActions = new List<NamedAction>();

	public static void PerformAction(MonoBehaviour owner, float delay, Action action) {
		owner.StartCoroutine(Delay(delay, action));
	}

	/// <summary>
	/// A named action can be stopped with CancelAction(owner, name) before it runs.
	/// </summary>
	public static void PerformAction(MonoBehaviour owner, float delay, Action action, string name) {
		namedActions.RemoveAll(n => n.owner == null);
		NamedAction named = new NamedAction { owner = owner, name = name };
		namedActions.Add(named);
		named.coroutine = owner.StartCoroutine(Delay(delay, () => {
			namedActions.Remove(named);
			action();
		}));
	}

	public static void PerformAction<T>(MonoBehaviour owner, float delay, Action<T> action, T arg, string name) {
		PerformAction(owner, delay, () => action(arg), name);
	}

	/// <summary>
	/// Stops the owner's pending actions of exactly this name.
	/// </summary>
	public static void CancelAction(MonoBehaviour owner, string name) {
		foreach (NamedAction named in namedActions.FindAll(n => n.owner == owner && n.name == name)) {
			owner.StopCoroutine(named.coroutine);
			namedActions.Remove(named);
		}
	}

	private static IEnumerator Delay(float delay, Action action) {
		yield return new WaitForSeconds(delay);
		action();
	}

	/// <summary>
	/// Maps value from inFrom..inTo onto outFrom..outTo, unclamped.
	/// </summary>
	public static float LerpRange(float outFrom, float outTo, float inFrom, float inTo, float value) {
		return outFrom + (outTo - outFrom) * (value - inFrom) / (inTo - inFrom);
	}

	/// <summary>
	/// 0xRRGGBB plus an alpha of 0..255.
	/// </summary>
	public static Color ColourFromHex24(int rgb24, int alpha = 0xff) {
		return new Color32((byte)(rgb24 >> 16), (byte)(rgb24 >> 8), (byte)rgb24, (byte)alpha);
	}

	public static T[] GetEnumValues<T>() {
		return (T[])Enum.GetValues(typeof(T));
	}

	public static void SetLayerRecursive(GameObject go, int layer) {
		go.layer = layer;
		foreach (Transform child in go.transform) {
			SetLayerRecursive(child.gameObject, layer);
		}
	}
}
