/*
 * Animates the logo into place: after a 0.2 s delay it tweens to local position (0, 220, 0) over
 * 0.8 s. SetLogoNormal places it there at once. SetInstance needs a WorldScript object that
 * carries this component.
 */
using System.Collections;
using UnityEngine;

public class GUITweening : MonoBehaviour
{
    public GameObject logoGameObject;

    public static GUITweening instance;

    public static void SetInstance()
    {
        instance = GameObject.Find("WorldScript").GetComponent<GUITweening>();
    }

    public void StartLogo()
    {
        StartCoroutine("LogoEnumeration");
    }

    public IEnumerator LogoEnumeration()
    {
        yield return new WaitForSeconds(0.2f);
        TweenPosition.Begin(logoGameObject, 0.8f, new Vector3(0, 220, 0));
    }

    public void SetLogoNormal()
    {
        logoGameObject.transform.localPosition = new Vector3(0, 220, 0);
    }
}
