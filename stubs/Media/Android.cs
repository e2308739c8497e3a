// Stand-in for the Unity engine's Java bridge and the Android device (not their code): AndroidJavaClass
// dispatches CallStatic to the device stand-in for the Java class name. The only one is the game's native
// bridge; it answers from host settings and replies like UnitySendMessage (next frame).
using System;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		object Dispatch(string methodName, object[] args)
		{
			if (className == AndroidBridgeDevice.ClassName)
			{
				return AndroidBridgeDevice.Call(methodName, args);
			}
			Host.Print("[device] no Java class " + className);
			return null;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Dispatch(methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			object result = Dispatch(methodName, args);
			return result == null ? default : (ReturnType)Convert.ChangeType(result, typeof(ReturnType));
		}
	}

	// The game's Java side "net.fendebex.unityandroidnative.UnityAndroidBridge".
	internal static class AndroidBridgeDevice
	{
		internal const string ClassName = "net.fendebex.unityandroidnative.UnityAndroidBridge";
		const string Receiver = "AndroidNativeMessageReceiver";
		internal static bool dialoguePending;

		internal static object Call(string method, object[] args)
		{
			switch (method)
			{
				case "getLocale":
					return Host.DeviceLocale;
				case "checkApplicationPermissions":
					Host.Print("[device] permissions " + (Host.PermissionsGranted ? "granted" : "refused"));
					Reply("PermissionsChecked", Host.PermissionsGranted ? "true" : "false");
					return null;
				case "displayConfirmationDialogue":
					dialoguePending = true;
					Host.Print("[device] dialogue \"" + args[0] + "\": \"" + args[1] + "\" [" + args[2] + "] [" + args[3] + "]");
					return null;
				case "displayAlertDialogue":
					Host.Print("[device] alert \"" + args[0] + "\": \"" + args[1] + "\" [" + args[2] + "]");
					return null;
				case "closeApplication":
					Host.Print("[device] close application");
					Application.Quit();
					return null;
				case "getDeviceMaximumTextureSize":
					return 4096;
				case "getAutorotateSetting":
					return 1;
				case "diskHasFreeSpace":
					return FreeBytes() >= Convert.ToInt64(args[0]);
			}
			Host.Print("[device] unknown bridge method " + method);
			return null;
		}

		static long FreeBytes()
		{
			if (Host.FreeDiskBytes.HasValue)
			{
				return Host.FreeDiskBytes.Value;
			}
			string path = Path.GetFullPath(Application.persistentDataPath);
			// The drive whose mount point is the longest prefix of the folder.
			DriveInfo best = null;
			int bestLength = -1;
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				string root = drive.RootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				if ((path + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.Ordinal) && root.Length > bestLength)
				{
					best = drive;
					bestLength = root.Length;
				}
			}
			return best != null ? best.AvailableFreeSpace : long.MaxValue;
		}

		// Like UnitySendMessage: delivered to the receiver object during the next frame.
		internal static void Reply(string method, string message)
		{
			GameObject receiver = GameObject.Find(Receiver);
			if (receiver == null)
			{
				Host.Print("[device] no " + Receiver + " for " + method);
				return;
			}
			AndroidReply reply = receiver.AddComponent<AndroidReply>();
			reply.method = method;
			reply.message = message;
		}
	}

	internal class AndroidReply : MonoBehaviour
	{
		internal string method, message;

		void Update()
		{
			string pending = method;
			method = null;
			Destroy(this);
			if (pending != null)
			{
				gameObject.SendMessage(pending, message);
			}
		}
	}
}
