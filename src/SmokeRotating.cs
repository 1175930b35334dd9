/*
 * Plays a smoke puff at a given position. StartSmokeAnim shows and resets it, and Update spins it
 * 4 degrees per frame while it grows to MaxSize and then shrinks. After 0.9 s a coroutine hides it
 * and calls the caller's callback.
 */
using UnityEngine;
using System.Collections;

public class SmokeRotating : MonoBehaviour
{
    GameObject smoke;	

    bool isRunningAnim;

    float reachedSize;

    bool switcher;

    Vector3 MinSize = new Vector3(0,0,0);

    Vector3 MaxSize = new Vector3(0.75f,0.75f,0.75f);

    void Start()
    {
        smoke = this.gameObject;
        smoke.SetActive(false);
        smoke.transform.localScale = smoke.transform.localScale * ScreenSizeSetter.reSizeVal;
    }

	void Update ()
	{
 	   if(isRunningAnim)
 	   {
		 transform.Rotate(0,0,-4f);

         transform.localScale = Vector3.Lerp(MinSize,MaxSize,reachedSize);

         if(!switcher)
         {     
	         // Growing takes about 0.29 s and shrinking about as long. Vector3.Lerp clamps t, so
	         // the puff stays at MinSize until it is hidden.
	         reachedSize += 3.5f*Time.deltaTime;

	         if(reachedSize >= 1f)
	         {
             	switcher = true;
	         }
         }
         else
         {
 	         reachedSize -= 3.5f*Time.deltaTime;
         }
 	   }	
	}

    public delegate void smokeDelegate();

    public void StartSmokeAnim(smokeDelegate animDoneCallBack, Vector3 position)
    {
        reachedSize = 0f;

        switcher = false;

        transform.localScale = MinSize;

        // The object must be activated before StartCoroutine, because Start deactivated it and
        // coroutines cannot start on an inactive GameObject.
        SetSmokeVisible(true);

        isRunningAnim = true;

        transform.position = position;

        StartCoroutine(SmokeAnimCallback(animDoneCallBack));
    }

    public IEnumerator SmokeAnimCallback(smokeDelegate animDoneCallBack)
    {
        yield return new WaitForSeconds(0.9f);
        SetSmokeVisible(false);

        isRunningAnim = false;
        // The callback runs only after the puff is hidden and the animation stopped.
        animDoneCallBack();
    }

    public void SetSmokeVisible(bool isVisible)
    {
        smoke.SetActive(isVisible);
    }
}
