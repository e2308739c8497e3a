// Stand-in for the device around the Unity player (not its code): the device part of the host-facing API
// (not part of Unity): locale, permissions, free disk space, dialogue answers, the on-screen keyboard, animator
// states, audio log.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Host
	{
		public static string DeviceLocale;
		public static bool PermissionsGranted;
		public static long? FreeDiskBytes;
		public static List<string> AudioPlayed = new List<string>();

		// Answers the pending confirmation dialogue: the reply reaches AndroidNativeMessageReceiver next frame.
		public static void AnswerDialog(bool ok)
		{
			if (!AndroidBridgeDevice.dialoguePending)
			{
				Print("[device] no dialogue to answer");
				return;
			}
			AndroidBridgeDevice.dialoguePending = false;
			Print("[device] dialogue answered " + (ok ? "OK" : "cancel"));
			AndroidBridgeDevice.Reply("ConfirmDialogueDismissed", ok ? "true" : "false");
		}

		// Types into the open on-screen keyboard; closes it with done (true) or cancel.
		public static void KeyboardType(string text)
		{
			Print("[keyboard] type \"" + text + "\"");
			TouchScreenKeyboard.Type(text);
		}

		public static void KeyboardClose(bool done)
		{
			Print("[keyboard] " + (done ? "done" : "cancel"));
			TouchScreenKeyboard.Close(done);
		}

		// Setting the bool `parameter` true or the trigger `parameter` enters `state` on `layer` for `length`
		// seconds; a null parameter names the default state of that layer.
		public static void DeclareState(Animator animator, string parameter, string state, float length = 1, int layer = 0)
		{
			animator.Declare(parameter, state, length, layer);
		}

#pragma warning disable CA2255 // sets the device state and hooks its reset when the assembly loads
		[ModuleInitializer]
#pragma warning restore CA2255
		internal static void HookDevice()
		{
			ResetDevice();
			Resetting += ResetDevice;
		}

		static void ResetDevice()
		{
			DeviceLocale = "en_US";
			PermissionsGranted = true;
			FreeDiskBytes = null;
			AudioPlayed.Clear();
			AndroidBridgeDevice.dialoguePending = false;
			TouchScreenKeyboard.Reset();
			UpsightManager.Reset();
		}
	}
}
