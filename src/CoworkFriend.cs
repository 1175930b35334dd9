/*
 * Sends requests to the server's friend endpoint: adding a friend, removing the current friend,
 * and checking for a friend along with a time for the active level. Each method builds a form with
 * a request code plus the player's name and safeId, and FriendRoutine then waits for the reply and
 * passes its text to the callback. The instance is set in Start, so that must have run before
 * callers use it.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CoworkFriend : MonoBehaviour
{
    public static CoworkFriend instance;

    public static ObscuredString tempFriendName;

    private void Start()
    {
        instance = this;
    }

    // Lägger till en vän i min vänlista.
    public void AddFriend(string friendName, serverResponse sr)
    {
        // The lowercased name is kept in tempFriendName, while the friendId field carries the name
        // as given.
        tempFriendName = friendName.ToLower();
        string url = ServerConstants.GetServerUrl("friend");
        WWWForm w = new WWWForm();
        w.AddField("requestCode", (int)ServerCodes.AddFriend);
        w.AddField("name", MultiPlayerCharacter.Name);
        w.AddField("safeId", MultiPlayerCharacter.Id.ToString());
        w.AddField("friendId", friendName);
        WWW www = new WWW(url, w);
        StartCoroutine(FriendRoutine(www, sr));
    }

    // Ta bort vän
    public void RemoveFriend(serverResponse sr)
    {
        string url = ServerConstants.GetServerUrl("friend");
        WWWForm w = new WWWForm();
        w.AddField("name", MultiPlayerCharacter.Name);
        w.AddField("requestCode", (int)ServerCodes.RemoveFriend);
        w.AddField("safeId", MultiPlayerCharacter.Id.ToString());
        WWW www = new WWW(url, w);
        StartCoroutine(FriendRoutine(www, sr));
    }

    public void CheckIfIGotAFriendAndGetTime(serverResponse sr)
    {
        string url = ServerConstants.GetServerUrl("friend");
        WWWForm w = new WWWForm();
        w.AddField("name", MultiPlayerCharacter.Name);
        w.AddField("requestCode", (int)ServerCodes.CheckFriendAndTime);
        w.AddField("safeId", MultiPlayerCharacter.Id.ToString());
        w.AddField("levelId", GlobalStates.ActiveLevel.Id);
        WWW www = new WWW(url, w);
        StartCoroutine(FriendRoutine(www, sr));
    }

    private IEnumerator FriendRoutine(WWW www, serverResponse sr)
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
        www.Dispose();
    }
}
