using System;
using UnityEngine;

/// <summary>
/// Linear or Random choice of a clip.
/// </summary>
public enum AudioSelectionMode { Linear, Random }
public enum AudioSequenceMode { Single, Group }
