/*
 * Decides when to offer a store rating and opens the store page.
 */
using UnityEngine;

public class Rate
{
	public Rate ()
	{
	}
	
	public static void OpenMarket(){
		Application.OpenURL("market://details?id=com.lanlador.trickypilotplanes");
		// Once "Rate" is 1, TimeForRate returns false from then on.
		PlayerPrefs.SetInt("Rate", 1);
	}
	
	public static bool TimeForRate() {
		// Missing PlayerPrefs keys read as 0, so this holds until either flag is set.
		if(PlayerPrefs.GetInt("SmallRate") == 0 && PlayerPrefs.GetInt("Rate") == 0 && MultiPlayerCharacter.HaveClearedSinglePlayerLevel(5)) {
			return true;
		} else {
			return false;
		}
	}
}
