/*
 * Marks a field with an enum type and a list of option indexes; this code only stores both.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class EnumSubset : PropertyAttribute {
	public System.Type enumType;
	public int[] enumIndexes;

	public EnumSubset(System.Type enumType, params int[] enumOptionIndexes) {
		this.enumType = enumType;
		this.enumIndexes = enumOptionIndexes;
	}
}
