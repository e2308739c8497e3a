// Stand-ins for the web-view, Upsight and Omniture plug-ins (not their code): they print what they are asked
// to do. Upsight.prepareBillboard shows the billboard at once (onBillboardAppearEvent) and
// destroyBillboard dismisses it (onBillboardDismissEvent).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LanvaZa
{
	public class WebViewFactory : MonoBehaviour
	{
		public WebViewObject CreateWebViewObject()
		{
			Host.Print("[webview] create");
			return new WebViewObject();
		}
	}

	public class WebViewObject
	{
		public void LoadURL(string url) { Host.Print("[webview] load " + url); }
		public void SetMargins(int left, int top, int right, int bottom) { Host.Print("[webview] margins " + left + " " + top + " " + right + " " + bottom); }
		public void SetVisibility(bool v) { Host.Print("[webview] visible " + v); }
		public void Destroy() { Host.Print("[webview] destroy"); }
	}
}

public static class Upsight
{
	public static void init() { Host.Print("[upsight] init"); }

	/// <summary>
	/// The properties argument is dropped in this stub, unlike the Upsight plug-in, which sends
	/// them along with the milestone.
	/// </summary>
	public static void recordMilestoneEvent(string scope, Dictionary<string, object> properties = null)
	{
		Host.Print("[upsight] milestone " + scope);
	}

	public static void prepareBillboard(string scope)
	{
		Host.Print("[upsight] billboard " + scope);
		UpsightManager.Raise(true, scope);
	}

	public static void destroyBillboard(string scope)
	{
		Host.Print("[upsight] billboard closed " + scope);
		UpsightManager.Raise(false, scope);
	}
}

public class UpsightManager
{
	public static event Action<string> onBillboardAppearEvent;
	public static event Action<string> onBillboardDismissEvent;

	internal static void Raise(bool appear, string scope)
	{
		(appear ? onBillboardAppearEvent : onBillboardDismissEvent)?.Invoke(scope);
	}

	internal static void Reset()
	{
		onBillboardAppearEvent = null;
		onBillboardDismissEvent = null;
	}
}

public static class Omniture
{
	public static void TrackState(string state, Dictionary<string, string> contextData)
	{
		Host.Print("[omniture] " + state + (contextData != null ? " " + string.Join(", ", contextData.Select(pair => pair.Key + "=" + pair.Value)) : ""));
	}
}
