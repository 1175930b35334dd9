/*
 * Throttle button UI. While isReady, presses are forwarded to
 * PlaneController.planeInctance.SetPressingThrottle and the texture shrinks to 80×80 while held,
 * returning to 100×100 on release. Other scripts switch it between ready, blocked by an obstacle
 * and waiting for the joystick, each with its own tint and info label. PlaneController.Update also
 * reads the static isReady to gate throttle increases.
 */
using UnityEngine;

public class ThrottleButton : MonoBehaviour 
{
	UITexture throttelTexture;

    public static GameObject throttleGameObject;

	public static ThrottleButton instance;  

	public	GameObject infoLabelGameObject;

    public  UILabel infoLabel;

	public static bool isReady;
    
    Color32 ReadyColor = new Color32(255,255,255,255);

    /// <summary>
    /// Alpha 90 makes the button semi-transparent while not ready.
    /// </summary>
    Color32 NotReadyColor = new Color32(255,255,255,90);

    Color32 ObsticalColor = new Color32(255,146,146,255);



	void Awake () 
	{		
	    throttleGameObject = this.gameObject; 

	    throttelTexture = GetComponent<UITexture>();    

		throttelTexture.color = NotReadyColor;

		instance = this;

        // Starts not ready, so presses are ignored until SetThrottleIsReady is called.
        isReady = false;
	}

	void OnPress (bool isDown) 
	{		
		// While not ready, neither presses nor releases reach the plane.
		if (isReady)
		{
		   PlaneController.planeInctance.SetPressingThrottle(isDown);

	       if (isDown)
	       {
			  SetThrottleButtonDimensions(false);
	       }
	       else
	       {
			  SetThrottleButtonDimensions(true);
	       }
		}		
	}

    public void SetThrottleButtonDimensions(bool isBig)
    {
    	if (!isBig)    	
    	    throttelTexture.SetDimensions(80,80);    	    	
    	else
    	    throttelTexture.SetDimensions(100,100);    	
    }


	public void SetThrottleIsReady()
	{
		isReady = true;

		throttelTexture.color = ReadyColor;

        SetTextInfoLabel(string.Empty);
	}

	public void SetThrottleOnObsticle()
	{
		isReady = false;

        SetTextInfoLabel("Move plane from obstacle");

		throttelTexture.color = ObsticalColor;
	}

	public void SetThrottleNeedToPushJoyStick()
	{
		isReady = false;	

        SetTextInfoLabel("Put finger on joystick!");

		throttelTexture.color = NotReadyColor;
	}

    public void SetTextInfoLabel(string text)
    {
        infoLabel.text = text;
    }
}
