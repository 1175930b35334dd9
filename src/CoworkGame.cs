/*
 * Reports the player's score on the active level to the server's cowork endpoint and passes the
 * reply text to the callback once the request finishes. Start sets the static instance that
 * callers use.
 */
using System.Collections;
using UnityEngine;

public class CoworkGame : MonoBehaviour
{
    public static CoworkGame instance;

    private void Start()
    {
        instance = this;
    }

    // Create info about my result in the game.
    public void CreateScoreResult(float score, serverResponse sr)
    {
        string url = ServerConstants.GetServerUrl("cowork");
        WWWForm w = new WWWForm();
        w.AddField("name", MultiPlayerCharacter.Name);
        w.AddField("levelId", GlobalStates.ActiveLevel.Id);
        w.AddField("safeId", MultiPlayerCharacter.Id.ToString());
        w.AddField("a", GlobalStates.g().ToString());
        w.AddField("score", score.ToString());
        WWW www = new WWW(url, w);
        StartCoroutine(CreateResult(www, sr));
    }

    private IEnumerator CreateResult(WWW www, serverResponse sr)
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
