/*
 * Fetches the server time or date and grants a daily wrench. CheckIfBonusWrench gets the time, and
 * CheckIfDayHavePassed compares it with the last grant time stored on MultiPlayerCharacter.
 * Callbacks run only when the request succeeds. SetInstance needs a ListInvoker object with this
 * component.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class TimeGetter : MonoBehaviour
{
    public static TimeGetter instance;

    public static void SetInstance()
    {
        instance = GameObject.Find("ListInvoker").GetComponent<TimeGetter>();
    }

    public void CheckIfBonusWrench()
    {
        GetTime(CheckIfDayHavePassed);
    }

    private void SetTimeOnly(string response)
    {
        MultiPlayerCharacter.LatestTimeWhenWrenchGiven = long.Parse(response);
        MultiPlayerCharacter.Save();
    }

    private void CheckIfDayHavePassed(string response)
    {
        const int dayAsMili = 86400000;
        ObscuredLong latestTime = long.Parse(response);
        // Times are in milliseconds. For example, a stored time of 1000 and a reply of 86401000
        // differ by exactly one day, which sets the flags. The new time is stored but not saved
        // here.
        if ((latestTime - MultiPlayerCharacter.LatestTimeWhenWrenchGiven) >= dayAsMili)
        {
            MultiPlayerController.ShowDailyWrenchNextTime = true;
            MultiPlayerController.haveCheckedDaily = true;
            MultiPlayerCharacter.LatestTimeWhenWrenchGiven = latestTime;
        }
    }

    public void GetDateString(serverResponse sr)
    {
        WWW www = new WWW(ServerConstants.GetServerUrl("date"));
        StartCoroutine(TimeRoutine(www, sr));
    }

    private void GetTime(serverResponse sr)
    {
        WWW www = new WWW(ServerConstants.GetServerUrl("time"));
        StartCoroutine(TimeRoutine(www, sr));
    }

    private IEnumerator TimeRoutine(WWW www, serverResponse sr)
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
    }
}
