/*
 * Computes a global scale factor from the screen's aspect ratio relative to targetRes, capped at
 * 1, with the ratio cached after the first call.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class ScreenSizeSetter : MonoBehaviour 
{
	static ObscuredFloat res = 0f;
	
	static ObscuredFloat targetRes = 1.599237f;
	
	public	static ObscuredFloat reSizeVal;


	public static void SetSize()
	{
        if (res == 0f)
        {
            res = (float)Screen.width / Screen.height;
        }

        // Example: a ratio of 1.333 gives about 0.83, and 1.78 is capped to 1.
        reSizeVal = (float)res / targetRes;

        if (reSizeVal > 1f)		
			reSizeVal = 1f;
	}

}
