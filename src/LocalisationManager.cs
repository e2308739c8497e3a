using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Localised strings, one key=value line each. English ships in Resources/Localisation/en.txt;
/// other locales are downloaded from the locale server into the persistent data folder and loaded
/// from there afterwards.
/// </summary>
public static class LocalisationManager
{
	/// <summary>
	/// URL of the locale server's folder (no trailing slash); locale "fr" is ServerUrl + "/fr.txt".
	/// </summary>
	public static string ServerUrl;

	/// <summary>
	/// Set to stop the running download; it ends quietly, with no callback.
	/// </summary>
	public static bool cancelRequested;

	/// <summary>
	/// 0..1 while a locale downloads, null otherwise.
	/// </summary>
	public static float? DownloadProgress { get; private set; }

	private static readonly Dictionary<Language, string> localeCodes = new Dictionary<Language, string>
	{
		{ Language.Portuguese_BR, "pt-BR" }, { Language.Dutch_NL, "nl" }, { Language.French_FR, "fr" },
		{ Language.German_DE, "de" }, { Language.Italian_IT, "it" }, { Language.Spanish_ES, "es" },
		{ Language.SpanishLatinAmerican_ESLA, "es-419" }, { Language.Norwegian_no, "no" },
		{ Language.Polish_pl, "pl" }, { Language.Swedish_sv, "sv" }, { Language.Russian_ru, "ru" }
	};

	private static Dictionary<string, string> strings;
	private static string loadedLocale;

	/// <summary>
	/// The locale the player chose, kept in PlayerPrefs; empty when none was chosen.
	/// </summary>
	public static string OverrideLocale
	{
		get { return PlayerPrefs.GetString("OverrideLocale"); }
		set
		{
			PlayerPrefs.SetString("OverrideLocale", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// OverrideLocale, or else the device language as a code ("en", "fr", "pt-BR"...); every
	/// English variant is "en".
	/// </summary>
	public static string CurrentLocale
	{
		get
		{
			string locale;
			if (!string.IsNullOrEmpty(OverrideLocale))
				return OverrideLocale;
			return localeCodes.TryGetValue(NativeBridge.CurrentSystemLanguage(), out locale) ? locale : "en";
		}
	}

	/// <summary>
	/// Loads the locale (null: the current one) when it is present. Otherwise, when download is set,
	/// downloads it first: onDownloadStarted, then onLoaded, or onFailed when the device is offline or
	/// the server fails. A missing locale without download calls onFailed.
	/// </summary>
	public static IEnumerator LoadCurrentLocale(string sceneName, Action onLoaded, Action onDownloadStarted, Action onFailed, string locale, bool download)
	{
		locale = locale ?? CurrentLocale;
		Dictionary<string, string> table = Read(locale);
		if (table == null && download)
		{
			cancelRequested = false;
			DownloadProgress = 0;
			onDownloadStarted?.Invoke();
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				DownloadProgress = null;
				onFailed?.Invoke();
				yield break;
			}
			WWW www = new WWW(ServerUrl + "/" + locale + ".txt");
			while (!www.isDone && !cancelRequested)
			{
				DownloadProgress = www.progress;
				yield return null;
			}
			DownloadProgress = null;
			if (cancelRequested)
			{
				cancelRequested = false;
				yield break;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				onFailed?.Invoke();
				yield break;
			}
			File.WriteAllBytes(LocalePath(locale), www.bytes);
			table = Read(locale);
		}
		if (table == null)
		{
			onFailed?.Invoke();
			yield break;
		}
		strings = table;
		loadedLocale = locale;
		onLoaded?.Invoke();
	}

	/// <summary>
	/// The text for key in the current locale (English while that is not present); the key itself
	/// when missing.
	/// </summary>
	public static string GetText(string key)
	{
		string text, locale = CurrentLocale;
		if (strings == null || loadedLocale != locale)
		{
			strings = Read(locale) ?? Read("en");
			loadedLocale = locale;
		}
		return key != null && strings.TryGetValue(key, out text) ? text : key;
	}

	private static string LocalePath(string locale)
	{
		return Path.Combine(Application.persistentDataPath, locale + ".txt");
	}

	/// <summary>
	/// The locale's strings, or null when it is not present.
	/// </summary>
	private static Dictionary<string, string> Read(string locale)
	{
		string text;
		if (locale == "en")
			text = Resources.Load<TextAsset>("Localisation/en").text;
		else if (File.Exists(LocalePath(locale)))
			text = File.ReadAllText(LocalePath(locale));
		else
			return null;

		Dictionary<string, string> table = new Dictionary<string, string>();
		foreach (string line in text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
				table[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
		}
		return table;
	}
}
