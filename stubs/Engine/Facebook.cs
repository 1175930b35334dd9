// Stand-in of the Facebook SDK (FB, FBResult, the Facebook delegates): a plain sign-in and sharing
// service that prints the request or post it is given and answers the callbacks. Not the real SDK.
using System.Collections.Generic;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
}

public sealed class FBResult
{
	internal FBResult(string text) { Text = text; }
	public string Text { get; private set; }
	/// <summary>
	/// Always null in this stub, so no call reports a failure; the SDK sets it when a request
	/// fails.
	/// </summary>
	public string Error { get { return null; } }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null)
	{
		StandIn.Engine.Print("[facebook] init");
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
	{
		StandIn.Engine.Print("[facebook] login");
		IsLoggedIn = true;
		// Login here always succeeds and ignores scope; with the SDK the user may decline.
		if (callback != null) callback(new FBResult("{\"is_logged_in\":true}"));
	}

	public static void Logout()
	{
		StandIn.Engine.Print("[facebook] logout");
		IsLoggedIn = false;
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null)
	{
		StandIn.Engine.Print("[facebook] app request: " + message);
		if (callback != null) callback(new FBResult("app request sent: " + message));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, Facebook.FacebookDelegate callback = null)
	{
		StandIn.Engine.Print("[facebook] feed: " + link + " " + linkDescription);
		if (callback != null) callback(new FBResult("feed posted: " + link + " " + linkDescription));
	}

}
