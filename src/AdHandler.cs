/*
 * Wraps the AdMob Android plugin: static methods initialize it, request an interstitial and show
 * one on a count, while an enabled instance logs plugin callbacks. Two static counters are shared,
 * one for ShowInterstitial calls and one for ShowInterstitialInGame calls, and showing an ad from
 * either path resets both. Init must precede requests, and an ad only shows if one is already
 * loaded.
 */
using UnityEngine;

public class AdHandler : MonoBehaviour {

	/// <summary>
	/// Handlers are added here and removed in OnDisable, so a disabled or destroyed instance no
	/// longer receives the static plugin events.
	/// </summary>
	void OnEnable() {
		//建立處理程序
		AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
		AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
	}
	
	
	void OnDisable() {
		AdMobAndroidManager.failedToReceiveAdEvent -= failedToReceiveAdEvent;
		AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
	}
	
	
	public static void Init()
	{
			//初始化
			AdMobAndroid.init( "ca-app-pub-0000000000000000");

	}
	
	public static void SetTestDevice()
	{
		//設定為測試機
		//google上有提供手機device名稱，可以特定讓同一支手機測試
		AdMobAndroid.setTestDevices(new string[] { "TEST_DEVICE_ID" });
	}
	
	public static void RequestInterstitial()
	{
				//取得廣告內容
		AdMobAndroid.requestInterstital("ca-app-pub-0000000000000000/0000000000");

	}
	
	private static int adStep = 0;
	
	private static int adStepInGame = 0;
	
	private static int ADDEATH = 14;
	
	private static int ADAFTERGAME = 2;

	
	public static void ShowInterstitial()
	{
		//播放間隔全螢幕廣告
		adStep++;
		// With ADAFTERGAME at 2, the first call leaves adStep at 1 and the second reaches 2, which
		// shows an ad if one is ready; if none is ready, adStep keeps counting and the next even
		// count tries again.
		if (adStep % ADAFTERGAME == 0 && AdMobAndroid.isInterstitalReady())
		{
			AdMobAndroid.displayInterstital();
			adStepInGame = 0;
			adStep = 0;
		}
	}
	
	public static void ShowInterstitialInGame()
	{
		//在遊戲中播放間隔全螢幕廣告
		adStepInGame++;
		if (adStepInGame % ADDEATH == 0 && AdMobAndroid.isInterstitalReady())
		{
			AdMobAndroid.displayInterstital();
			adStepInGame = 0;
			adStep = 0;
			// Unlike ShowInterstitial, this path requests the next interstitial right after
			// showing one.
			AdMobAndroid.requestInterstital("ca-app-pub-0000000000000000/0000000000");
		}
	}
	
	private void dismissingScreenEvent()
	{
		Logger.Log("dismissingScreenEvent");
	}
	
	private void failedToReceiveAdEvent(string error)
	{
		Logger.Log("failedToReceiveAdEvent: " + error);
	}
	
	private void leavingApplicationEvent()
	{
		Logger.Log("leavingApplicationEvent");
	}
	
	private void presentingScreenEvent()
	{
		Logger.Log("presentingScreenEvent");
	}
	
	private void receivedAdEvent()
	{
		Logger.Log("receivedAdEvent");
	}
	
	private void interstitialDismissingScreenEvent()
	{
		Logger.Log("interstitialDismissingScreenEvent");
	}
	
	private void interstitialFailedToReceiveAdEvent(string error)
	{
		Logger.Log("interstitialFailedToReceiveAdEvent: " + error);
	}
	
	private void interstitialLeavingApplicationEvent()
	{
		Logger.Log("interstitialLeavingApplicationEvent");
	}
	
	private void interstitialPresentingScreenEvent()
	{
		Logger.Log("interstitialPresentingScreenEvent");
	}
	
	private void interstitialReceivedAdEvent()
	{
		Logger.Log("interstitialReceivedAdEvent");
	}

}
