// Stand-in of the AdMob Android plug-in (AdMobAndroid, AdMobAndroidManager): a plain ad service
// that prints what it is asked. Not the real plug-in: no network, no ads.
using System;

public static class AdMobAndroid
{
	internal static bool interstitialReady;

	public static void init(string publisherId) { }
	public static void setTestDevices(string[] testDevices) { }

	// Loads one interstitial at once and reports it received.
	public static void requestInterstital(string unitId)
	{
		StandIn.Engine.Print("[ad] interstitial requested");
		interstitialReady = true;
		AdMobAndroidManager.RaiseInterstitialReceived();
	}

	public static bool isInterstitalReady() { return interstitialReady; }

	public static void displayInterstital()
	{
		if (!interstitialReady) return;
		StandIn.Engine.Print("[ad] interstitial shown");
		interstitialReady = false;
	}
}

public static class AdMobAndroidManager
{
#pragma warning disable CS0067 // the stand-in always has an ad: the failure and banner events are never raised
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action receivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
#pragma warning restore CS0067

	internal static void RaiseInterstitialReceived() { Action a = interstitialReceivedAdEvent; if (a != null) a(); }
}
