/*
 * Handles invite wrenches through the server's invite endpoint. Wrenches are given to a named
 * player with the sender identified by device id, and they are collected using the player's safeId
 * and name. WrenchRoutine passes the reply text to the callback whether or not the request failed.
 */
using System.Collections;
using UnityEngine;

public class WrenchGiving : MonoBehaviour
{
    public static WrenchGiving instance;
    /// <summary>
    /// instance is set in Start, so it stays null until this component has started.
    /// </summary>
    private void Start()
    {
        instance = this;
    }

    public void GiveWrenches(string friendName, serverResponse sr)
    {
        WWWForm w = new WWWForm();
        w.AddField("code", (int)ServerCodes.GiveInviteWrenches);
        w.AddField("id", MobileProvider.GetMobileId());
        w.AddField("nameToGiveTo", friendName);

        WWW www = new WWW(ServerConstants.GetServerUrl("invite"), w);
        StartCoroutine(WrenchRoutine(www, sr));
    }

    public void CollectWrenches(serverResponse sr)
    {
        WWWForm w = new WWWForm();
        w.AddField("code", (int)ServerCodes.CollectWrenches);
        w.AddField("safeId", MultiPlayerCharacter.Id.ToString());
        w.AddField("name", MultiPlayerCharacter.Name);

        WWW www = new WWW(ServerConstants.GetServerUrl("invite"), w);
        StartCoroutine(WrenchRoutine(www, sr));
    }

    private IEnumerator WrenchRoutine(WWW www, serverResponse sr)
    {
        // Wait for download to complete
        yield return www;

        if (www.error == null)
        {
            if (sr != null)
            {
                sr.Invoke(www.text);
            }
        }
        else
        {
            if (sr != null)
            {
                sr.Invoke(www.text);
            }
        }
    }
}
