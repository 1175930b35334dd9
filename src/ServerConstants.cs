/*
 * Builds server URLs from a local or world base chosen by GlobalStates.local, and parses replies
 * split on ';'.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class ServerConstants
{
    static private ObscuredString urlLocal = "http://localhost:8888/";
    static private ObscuredString urlWorld = "http://game-server.example/";

    public static string GetServerUrl(string endString)
    {
        if (!GlobalStates.local)
        {
            return urlWorld + endString;
        }
        return urlLocal + endString;
    }

    public static string[] GetResponseStringArray(string rawServerString)
    {
        return rawServerString.Split(';');
    }

    public static int GetResponseCode(string stringResponseCode)
    {
        // If parsing fails, the result stays 0: "abc" gives 0, while "12" gives 12.
        int responseCode = 0;
        int.TryParse(stringResponseCode, out responseCode);
        return responseCode;
    }
}
