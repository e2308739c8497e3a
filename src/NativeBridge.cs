using UnityEngine;
using System.Runtime.InteropServices;
using System;

public partial class NativeBridge {
	
	#if UNITY_IOS
	[DllImport ("__Internal")] static extern int getiOSDeviceLanguage();

	//Mute Switch
	[DllImport ("__Internal")] static extern void overrideMuteSwitch(bool ignore);
	#endif
	
	const string ANDROID_NATIVE_PACKAGE_NAME = "net.fendebex.unityandroidnative.UnityAndroidBridge";
	
	private static AndroidJavaClass ajc;
	
	/**
	 * Singleton for accessing the UnityAndroidBridge java class.
	 */
	private static AndroidJavaClass UnityAndroidBridgeJavaClass {
		get {
			if(ajc == null) {
				ajc = new AndroidJavaClass(ANDROID_NATIVE_PACKAGE_NAME);
				if (ajc == null) { 
					Debug.Log( "Can't find Unity Android Bridge in package: " + ANDROID_NATIVE_PACKAGE_NAME );
				}
			}
			return ajc;
		}
	}
	
	//Helper method that abstracts calling the correct native method to get the 
	//current system language of the device. Returns a 'Language'
	public static Language CurrentSystemLanguage() {
		
		#if UNITY_EDITOR
		Debug.Log("Native Bridge : Language not implemented in Editor. Returns US English");
		return Language.English_US;
		
		#elif UNITY_ANDROID
		
		AndroidJavaClass ajc = new AndroidJavaClass(ANDROID_NATIVE_PACKAGE_NAME);
		string lang = ajc.CallStatic<string>("getLocale");
		
		switch(lang) {
		
			case "en_US":
				return Language.English_US;
			case "en_GB":
				return Language.English_UK;
			case "pt_BR":
				return Language.Portuguese_BR;
			case "nl_NL":
				return Language.Dutch_NL;
			case "fr_FR":
				return Language.French_FR;
			case "fr_CA":
				return Language.French_FR;
			case "de_DE":
				return Language.German_DE;
			case "it_IT":
				return Language.Italian_IT;
			case "es_ES":
				return Language.Spanish_ES;
			case "es_US":
				return Language.SpanishLatinAmerican_ESLA;
			case "no":
				return Language.Norwegian_no;
			case "pl":
				return Language.Polish_pl;
			case "sv":
				return Language.Swedish_sv;
			case "ru":
				return Language.Russian_ru;
			default:
				return Language.English_US;

		}

		#elif UNITY_IOS

		int idVal = getiOSDeviceLanguage();
		return (Language) idVal;
		
		#else
		Debug.Log("Native Bridge : Language not implemented on platform:" + Application.platform);
		return Language.English_US;
		
		#endif
	}
	
	public static void OverrideMuteSwitch(){
		#if UNITY_EDITOR
		Debug.Log("Native Bridge : OverrideMuteSwitch only supported on iOS.");
		#elif UNITY_IOS
		overrideMuteSwitch(true);
		#else
		Debug.Log("OverrideMuteSwitch only supported on iOS.");
		#endif
	}
	
	public static void DisplayConfirmationDialogue(string title, string message, string confirm, string cancel, Action<bool> callback=null){

		#if UNITY_EDITOR
		Debug.Log("Native Bridge : ConfirmationDialogue not implemented in Editor");
		#elif UNITY_ANDROID
		confirmationCallback = callback;
		GameObject mr = new GameObject("AndroidNativeMessageReceiver");
		mr.AddComponent<AndroidNativeMessageReceiver>();
		UnityAndroidBridgeJavaClass.CallStatic("displayConfirmationDialogue", title, message, confirm, cancel);
		
		#elif UNITY_IOS
		#else
		Debug.Log(Application.platform+" : DisplayConfirmationDialogue not implemented on platform:" + Application.platform);
		#endif
	}
	
	private static Action<bool> confirmationCallback;
	public static void ConfirmationDialogueCallback(bool confirmed){
		if (confirmationCallback != null){
			confirmationCallback(confirmed);
		}
	}
	
	public static void DisplayAlertDialogue(string title, string message, string cancelText){
		#if UNITY_EDITOR
		Debug.Log("Native Bridge : DisplayAlertDialogue not implemented in Editor");
		#elif UNITY_ANDROID
		UnityAndroidBridgeJavaClass.CallStatic("displayAlertDialogue", title, message, cancelText);
		#elif UNITY_IOS
		#else
		Debug.Log(Application.platform+" : DisplayAlertDialogue not implemented on platform:" + Application.platform);
		#endif
	}
	
	private static Action<bool> permissionsCallback;
	public static void CheckApplicationPermissions(Action<bool> callback=null){
		#if UNITY_EDITOR
		Debug.Log("Native Bridge : CheckApplicationPermissions not implemented in Editor");
		#elif UNITY_ANDROID
		permissionsCallback = callback;
		GameObject mr = new GameObject("AndroidNativeMessageReceiver");
		mr.AddComponent<AndroidNativeMessageReceiver>();
		UnityAndroidBridgeJavaClass.CallStatic("checkApplicationPermissions");
		#elif UNITY_IOS
		#else
		Debug.Log(Application.platform+" : CheckApplicationPermissions not implemented on platform:" + Application.platform);
		#endif
	}
	
	public static void CheckApplicationPermissionsCallback(bool granted){
	   if (permissionsCallback != null){
		   permissionsCallback(granted);
	   }
	}

	public static int DeviceMaximumTextureSize(){

		#if UNITY_EDITOR
		return 2048;
		#elif UNITY_ANDROID
		return UnityAndroidBridgeJavaClass.CallStatic<int>("getDeviceMaximumTextureSize");
		#elif UNITY_IOS
		return MaxTextureSize;
		#else
		Debug.Log(Application.platform+" : DeviceMaximumTextureSize not implemented on platform:" + Application.platform);
		return 2048;
		#endif
	}
	
	public static void CloseApplication() {
		#if UNITY_EDITOR
		Debug.Log("Native Bridge : CloseApplication not implemented in Editor");
		#elif UNITY_ANDROID
		UnityAndroidBridgeJavaClass.CallStatic("closeApplication");
		#elif UNITY_IOS
		#else
		Debug.Log(Application.platform+" : CloseApplication not implemented on platform:" + Application.platform);
		#endif
	}
	
	public static bool GetAutorotateSetting(){
		
		#if UNITY_EDITOR
		Debug.Log("Native Bridge : Auto Rotation Setting not implemented in Editor");
		return false;
		#elif UNITY_ANDROID
		
		int setting = UnityAndroidBridgeJavaClass.CallStatic<int>("getAutorotateSetting");
		return setting==0?false:true;
		#elif UNITY_IOS
		// iOS applications do not have an autorotation setting on the device, 
		// this should be determined by the XCode setting
		return false;
		#else
		Debug.Log(Application.platform+" : GetAutorotateSetting not implemented on platform:" + Application.platform);
		return false;
		#endif
	}

	public static bool CheckDeviceHasFreeMemory(int bytesRequired){
		#if UNITY_EDITOR
		Debug.Log("Native Bridge : CheckDeviceHasFreeMemory not implemented in Editor");
		return true;
		#elif UNITY_ANDROID
		return UnityAndroidBridgeJavaClass.CallStatic<bool>("diskHasFreeSpace",bytesRequired);
		#else
		Debug.Log(Application.platform+" : CheckDeviceHasFreeMemory not implemented on platform:" + Application.platform);
		return true;
		#endif
	}

}
