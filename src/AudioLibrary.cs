using UnityEngine;

/// <summary>
/// The audio library, read from Resources/Audio/AudioLibrary: each item is an id that the game plays, the
/// channel it plays on, whether one entry (Single) or every passing entry in order (Group) plays, how the one
/// entry is chosen among the passing ones (Linear: the first, Random), whether it loops, and its entries.
/// </summary>
public class AudioLibrary : ScriptableObject
{
	public class Item
	{
		public string id;
		public string channel;
		public AudioSequenceMode sequenceMode;
		public AudioSelectionMode selectionMode;
		public bool loop;
		public AudioClipData[] entries;
	}

	public Item[] items;
}
