/*
 * Sends world cup team requests to the server's team endpoint: creating or joining a
 * password-protected team, updating or reading the team score, leaving the team, and fetching the
 * team leaderboard. Each method fills a form with a ServerCodes value and the required identities.
 * TeamRoutine then waits for the reply, passes its text to the callback and disposes the request.
 * CreateTeam and JoinTeam leave the chosen team name in tempTeamName, and CreateTeam also leaves
 * the new team id in tempId. Awake sets the static instance.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class WorldCupServer : MonoBehaviour
{
    public static WorldCupServer instance;

    public static ObscuredLong tempId;
    public static ObscuredString tempTeamName;

    private void Awake()
    {
        instance = this;
    }

    public void CreateTeam(serverResponse sr, ObscuredString teamName, string password)
    {
        byte[] randomBytes = new byte[8];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            rng.GetBytes(randomBytes);
        }
        tempTeamName = teamName;
        // Eight random bytes become a long, and masking with long.MaxValue clears the sign bit, so
        // the id is never negative.
        tempId = BitConverter.ToInt64(randomBytes, 0) & long.MaxValue;
        WWWForm w = new WWWForm();
        w.AddField("name", MultiPlayerCharacter.Name);
        w.AddField("teamName", teamName);
        Crypting crypting = new Crypting();

        // The password is sent as the output of Crypting.CreateHash, not as typed.
        w.AddField("password", crypting.CreateHash(password));

        // Platforms other than Android and iOS send no deviceType field.
        if (Application.platform == RuntimePlatform.Android)
        {
            w.AddField("deviceType", "and");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            w.AddField("deviceType", "iOS");
        }

        w.AddField("safeId", tempId.ToString());
        w.AddField("code", (int)ServerCodes.CreateTeam);

        WWW www = new WWW(ServerConstants.GetServerUrl("team"), w);
        StartCoroutine(TeamRoutine(www, sr));
    }

    public void UpdateTeamScore(serverResponse sr, int score)
    {
        WWWForm w = new WWWForm();
        w.AddField("teamName", MultiPlayerCharacter.TeamName);
        w.AddField("code", (int)ServerCodes.UpdateTeamScore);
        // safeId is the team's id and safeIdC is the player's own id; teamNumber carries the
        // player's placement in the team.
        w.AddField("safeId", MultiPlayerCharacter.IdTeam.ToString());
        w.AddField("safeIdC", MultiPlayerCharacter.Id.ToString());
        w.AddField("cc", MultiPlayerCharacter.CCodeWC);
        w.AddField("a", GlobalStates.g().ToString());
        w.AddField("teamNumber", MultiPlayerCharacter.WorldCupTeamPlacement);
        w.AddField("score", score);

        WWW www = new WWW(ServerConstants.GetServerUrl("team"), w);
        StartCoroutine(TeamRoutine(www, sr));
    }

    public void GetScore(serverResponse sr)
    {
        WWWForm w = new WWWForm();
        w.AddField("teamName", MultiPlayerCharacter.TeamName);
        w.AddField("code", (int)ServerCodes.GetScore);
        WWW www = new WWW(ServerConstants.GetServerUrl("team"), w);
        StartCoroutine(TeamRoutine(www, sr));
    }

    public void JoinTeam(serverResponse sr, string teamName, string password)
    {
        // Unlike CreateTeam, this method draws no new id.
        tempTeamName = teamName;
        WWWForm w = new WWWForm();
        w.AddField("teamName", teamName);
        w.AddField("name", MultiPlayerCharacter.Name);
        Crypting crypting = new Crypting();
        w.AddField("password", crypting.CreateHash(password));
        w.AddField("code", (int)ServerCodes.JoinTeam);
        WWW www = new WWW(ServerConstants.GetServerUrl("team"), w);
        StartCoroutine(TeamRoutine(www, sr));
    }

    public void QuitTeam(serverResponse sr)
    {
        WWWForm w = new WWWForm();
        w.AddField("teamName", MultiPlayerCharacter.TeamName);
        w.AddField("placement", MultiPlayerCharacter.WorldCupTeamPlacement);
        w.AddField("name", MultiPlayerCharacter.Name);
        w.AddField("code", (int)ServerCodes.QuitTeam);
        w.AddField("safeId", MultiPlayerCharacter.IdTeam.ToString());
        w.AddField("safeIdC", MultiPlayerCharacter.Id.ToString());
        w.AddField("a", GlobalStates.g().ToString());
        WWW www = new WWW(ServerConstants.GetServerUrl("team"), w);
        StartCoroutine(TeamRoutine(www, sr));
    }

    /// <summary>
    /// The leaderboard request sends only the request code.
    /// </summary>
    public void GetLeaderboard(serverResponse sr)
    {
        WWWForm w = new WWWForm();
        w.AddField("code", (int)ServerCodes.GetLeaderboardTeam);
        WWW www = new WWW(ServerConstants.GetServerUrl("team"), w);
        StartCoroutine(TeamRoutine(www, sr));
    }

    private IEnumerator TeamRoutine(WWW www, serverResponse sr)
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
