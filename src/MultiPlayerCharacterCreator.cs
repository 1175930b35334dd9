using System;
using System.Collections;
using System.Security.Cryptography;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MultiPlayerCharacterCreator : MonoBehaviour
{
    public static MultiPlayerCharacterCreator instance;

    public ObscuredString tempName;
    public ObscuredLong tempId;

    private void Start()
    {
        instance = this;
    }

    // Skapa ett multiplayer karaktär och sätt namn
    public void CreateMultiPlayerCharacter(string name, serverResponse sr)
    {
        // Create the WWW object with the Url of our page and add the information inside it 
        // with a WWWForm object named w.
        string url = ServerConstants.GetServerUrl("flyinggame");
        byte[] randomBytes = new byte[8];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            rng.GetBytes(randomBytes);
        }
        tempName = name;
        tempId = BitConverter.ToInt64(randomBytes, 0) & long.MaxValue;
        WWWForm w = new WWWForm();
        if (!name.Contains("\""))
        {
            w.AddField("name", name);
            w.AddField("device", MobileProvider.GetMobileId());
            w.AddField("safeId", tempId.ToString());
            w.AddField("lang", MultiPlayerCharacter.Language);
            WWW www = new WWW(url, w);
            StartCoroutine(CharachterCreation(www, sr));
        }
    }

    private IEnumerator CharachterCreation(WWW www, serverResponse sr)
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
