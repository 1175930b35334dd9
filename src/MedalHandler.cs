/*
 * Posts the player's total medal count to the medal endpoint and fetches medal leaderboards,
 * optionally filtered by language. AddMedal sets ScheduleStartMC to 1 in ObscuredPrefs before
 * sending. CreateMedal clears and saves that key once the server answers without error; on error
 * it sets ScheduleMC instead.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MedalHandler : MonoBehaviour
{
    public static MedalHandler instance;

    private void Awake()
    {
        instance = this;
    }

    // Player have achived medal
    public void AddMedal()
    {
        ObscuredPrefs.SetInt("ScheduleStartMC", 1);
        string url = ServerConstants.GetServerUrl("medal");
        WWWForm w = new WWWForm();
        w.AddField("name", MultiPlayerCharacter.Name);
        w.AddField("code", (int)ServerCodes.UpdateMedal);
        w.AddField("safeId", MultiPlayerCharacter.Id.ToString());
        w.AddField("count", MultiPlayerCharacter.GetTotalMedalCount().ToString());
        w.AddField("cc", MultiPlayerCharacter.CCode);
        w.AddField("a", GlobalStates.g().ToString());
        WWW www = new WWW(url, w);
        StartCoroutine(CreateMedal(www));
    }

    public void GetMedals(serverResponse sr, bool langFilter)
    {
        string url = ServerConstants.GetServerUrl("medal");
        WWWForm w = new WWWForm();
        // The language filter is used only when it is requested and a language is known; otherwise
        // the full list is requested.
        if (langFilter && MultiPlayerCharacter.Language != null)
        {
            w.AddField("code", (int)ServerCodes.GetMedalListLanguage);
            w.AddField("lang", MultiPlayerCharacter.Language);
        }
        else
        {
            w.AddField("code", (int)ServerCodes.GetMedalList);
        }
        WWW www = new WWW(url, w);
        StartCoroutine(GetMedals(www, sr));
    }

    private IEnumerator CreateMedal(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            ObscuredPrefs.SetInt("ScheduleStartMC", 0);
            ObscuredPrefs.Save();
        }
        else
        {
           ObscuredPrefs.SetInt("ScheduleMC", 1);
        }
    }

    /// <summary>
    /// On error the callback is not called at all, and sr is invoked without a null check.
    /// </summary>
    private IEnumerator GetMedals(WWW www, serverResponse sr)
    {
        yield return www;
        if (www.error == null)
        {
            sr(www.text);
        }
    }
}
