using UnityEngine;

public static class GlobalStates
{
    // The level that is played or was played last; set when a mission is started.
    public static Level ActiveLevel;

    // Length of the leaderboards as the server sent them last.
    public static int MAXLISTAMOUNTMEDALLIST;
    public static int MAXLISTAMOUNTTORUNAMENT;

    // True points the game at the server on this machine (ServerConstants).
    public static bool local;

    // Build number of this client; sent along with scores so the server knows which build sent them.
    private static readonly int clientBuild = 24;

    public static int g()
    {
        return clientBuild;
    }

    public static ComingFrom GetComingFromActiveLevel()
    {
        if (ActiveLevel != null && ActiveLevel.LevelType == LevelType.SinglePlayer)
        {
            return ComingFrom.singlePlayerGame;
        }
        return ComingFrom.multiPlayerGame;
    }
}
