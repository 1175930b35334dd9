/*
 * Caches the sound setting, which is read lazily from PlayerPrefs.
 */
using UnityEngine;

public class SoundEnabler
{
	static bool IsLoaded = false;
	static bool IsSoundEnabled = false;

	public static bool GetIsSoundEnabled()
	{
		if (!IsLoaded)
		{
			// A missing "sound" key defaults to 1 (on); the int overload sets only the cached
			// flag, so loading never rewrites the pref.
			SetIsSoundEnabled(PlayerPrefs.GetInt("sound", 1));
			IsLoaded = true;
		}

		return IsSoundEnabled;
	}

	public static void SetIsSoundEnabled(bool IsEnabled)
	{
		IsSoundEnabled = IsEnabled;

		if (IsEnabled)
		{
			PlayerPrefs.SetInt("sound", 1);
		}
		else
		{
			PlayerPrefs.SetInt("sound", 0);
		}
	}
	
	public static void SetIsSoundEnabled(int IsEnabled)
	{
		// Any value other than 1, for example 2, counts as disabled.
		if (IsEnabled == 1)
		{
			IsSoundEnabled = true;
		}
		else
		{
			IsSoundEnabled = false;
		}
	}
}
