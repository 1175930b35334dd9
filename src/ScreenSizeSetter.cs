using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class ScreenSizeSetter : MonoBehaviour 
{
	static ObscuredFloat res = (ObscuredFloat)0f;
	
	static ObscuredFloat targetRes = (ObscuredFloat)1.599237f;
	
	public	static ObscuredFloat reSizeVal;


	public static void SetSize()
	{
        if (res == (ObscuredFloat)0f)
        {
            res = (ObscuredFloat)((float)Screen.width / Screen.height);
        }

        reSizeVal = (ObscuredFloat)((float)res / targetRes);

        if (reSizeVal > (ObscuredFloat)1f)		
			reSizeVal = (ObscuredFloat)1f;
	}

}
