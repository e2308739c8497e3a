using System;
using UnityEngine;

/// <summary>
/// Marks a string field as the Resources path of an asset of the given type.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ResourceObjectAttribute : PropertyAttribute {
	public ResourceObjectAttribute(Type type) {
	}
}
