/*
 * Ends a level according to its type. A single-player clear updates the pilot's record and
 * wrenches locally, a World Cup clear goes to WorldCupController, and a co-op clear sends the time
 * to the server. Server answers come back as strings split by ServerConstants, with a code in the
 * first field. A co-op clear passes two callbacks: ServerResponseOwnScore reports the record, and
 * ServerResponseNewRecordFriendData fills the teammate's time, the total and any first-clear
 * wrench. A successful teammate search asks again through CoworkFriend and reuses that same
 * callback.
 */
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the level's controller before any Start runs.
    /// </summary>
    public static GameController gameController;

    // Runs the World Cup part of a 50xx level; if not set, looked up on this object.
    public WorldCupController worldCupController;

    // This run's co-op score (time left at the finish).
    private float latestScore;

    void Awake()
    {
        gameController = this;
    }

    void Start()
    {
        // A panel of the previous level may have left this on, which would keep the throttle from working.
        GUIGame.isShowingGUI = false;

        FunnyComment.CreateAllComments();

        if (GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
        {
            if (worldCupController == null)
            {
                // Falls back to a WorldCupController on this same object.
                worldCupController = GetComponent<WorldCupController>();
            }
            worldCupController.StartWorldCup();
        }

        AdHandler.RequestInterstitial();
    }

    // The last goal of the last lap was entered.
    public void LevelCleared()
    {
        if (GlobalStates.ActiveLevel.LevelType == LevelType.SinglePlayer)
        {
            // The panel goes up first: on a first clear it plays the medal animation with the wrench.
            GUIGame.ToogleLevelClearedGui(true);

            // A wrench is added only when ClearedSinglePlayer returns true.
            if (MultiPlayerCharacter.ClearedSinglePlayer(GlobalStates.ActiveLevel.Id))
            {
                MultiPlayerCharacter.WrenchAmount = MultiPlayerCharacter.WrenchAmount + 1;
            }

            MultiPlayerCharacter.Save();
        }
        else if (GlobalStates.ActiveLevel.LevelType == LevelType.MultiPlayer)
        {
            latestScore = TimeKeeper.GetRoundedTime(2);
            int levelId = GlobalStates.ActiveLevel.Id;

            // Read before the progress is sent to the server.
            bool isFirstClear = !MultiPlayerCharacter.HaveClearedMultiPlayerLevel(levelId);
            // Short-circuit evaluation: ShowCoworkTutorial, which shows the tutorial, is called
            // only on a first clear without a teammate. It returns false if the tutorial was
            // already seen.
            bool showsTutorial = isFirstClear && MultiPlayerCharacter.FriendName == null && GUITutorial.instance.ShowCoworkTutorial();

            GUIGame.SetServerResponseLabel(string.Empty);
            GUIGame.SetTimeToBeatLabel("Time to beat: " + GlobalStates.ActiveLevel.TimeScoreToBeat);
            GUIGame.instance.SetLoadingLabelDuo("Loading . . .");

            if (showsTutorial)
            {
                // The tutorial's OK button shows the panel with no teammate's time.
                MultiPlayerCharacter.SetProgressAndCheckServer(levelId, latestScore, ServerResponseOwnScore, null);
            }
            else
            {
                GUIGame.ToogleLevelClearedGui(true);
                MultiPlayerCharacter.SetProgressAndCheckServer(levelId, latestScore, ServerResponseOwnScore, ServerResponseNewRecordFriendData);
            }

            MultiPlayerCharacter.Save();
        }
        else if (GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
        {
            // A World Cup clear is handled entirely by WorldCupController.
            WorldCupController.instance.FinishedLevel(false);
        }
    }

    // Answer of the server to this run's co-op score: 101 new record, 102;best the server has a better one.
    private void ServerResponseOwnScore(string responseString)
    {
        string[] response = ServerConstants.GetResponseStringArray(responseString);
        int code = ServerConstants.GetResponseCode(response[0]);

        if (code == (int)ServerCodes.NewRecord)
        {
            GUIGame.SetServerResponseLabel("New record!");
            GUIGame.SetYourBestTime("Your best: " + latestScore);
        }
        else if (code == (int)ServerCodes.RecordWasBetterAtServer)
        {
            // Falls back to this run's time when the server sent no second field.
            float best = latestScore;
            if (response.Length > 1)
            {
                best = ParseTime(response[1]);
            }

            LevelResult levelResult = MultiPlayerCharacter.GetLevelResultMultiPlayer(GlobalStates.ActiveLevel.Id);
            // The local best is raised to the server's value only when the server's is larger. For
            // example, a local 12.5 and a server 14.1 store 14.1.
            if (levelResult != null && levelResult.LevelTime < best)
            {
                levelResult.LevelTime = best;
            }

            GUIGame.SetServerResponseLabel("Your record is better");
            GUIGame.SetYourBestTime("Your best: " + best);
        }
    }

    // Your best time, the time to beat and the teammate's time from the local data.
    public static void ServerResponseWithLocalMyLocalData(LevelResult levelResult)
    {
        GUIGame.SetTimeToBeatLabel("Time to beat: " + GlobalStates.ActiveLevel.TimeScoreToBeat);

        if (levelResult != null)
        {
            // Shows the local best and teammate times, or "-" for both when no local result
            // exists.
            GUIGame.SetYourBestTime("Your best: " + levelResult.LevelTime);
            GUIGame.SetFriendTime(levelResult.LevelTimeFriend.ToString());
        }
        else
        {
            GUIGame.SetYourBestTime("Your best: -");
            GUIGame.SetFriendTime("-");
        }

        SetFriendNameLabel();
    }

    // Answer to friend code 820: 100;friendName;friendTime or 360 (no teammate).
    public void ServerResponseNewRecordFriendData(string responseString)
    {
        string[] response = ServerConstants.GetResponseStringArray(responseString);
        int code = ServerConstants.GetResponseCode(response[0]);

        int levelId = GlobalStates.ActiveLevel.Id;
        LevelResult levelResult = MultiPlayerCharacter.GetLevelResultMultiPlayer(levelId);
        // Treated as 0 when this level has no local result yet.
        float ownTime = levelResult != null ? levelResult.LevelTime : 0f;
        float friendTime = 0f;

        // Needs the code and both the name and the time fields.
        if (code == (int)ServerCodes.OK && response.Length > 2)
        {
            MultiPlayerCharacter.FriendName = response[1];
            friendTime = ParseTime(response[2]);

            if (levelResult != null)
            {
                levelResult.LevelTimeFriend = friendTime;
            }

            GUIGame.SetFriendTime(friendTime.ToString());
            GUIGame.ToogleAddFriendButton(false);
            GUIGame.ToogleRemoveFriendButton(true);
        }
        else if (code == (int)ServerCodes.HasNoFriend)
        {
            if (MultiPlayerCharacter.FriendName != null)
            {
                MultiPlayerCharacter.ResetFriend();
            }

            GUIGame.SetFriendTime("-");
            GUIGame.ToogleAddFriendButton(true);
            GUIGame.ToogleRemoveFriendButton(false);
        }
        else
        {
            GUIGame.instance.SetLoadingLabelDuo(string.Empty);
            return;
        }

        SetFriendNameLabel();

        // Own time first, then the teammate's, which SetTotTime combines.
        GUIGame.tempTimes.Clear();
        GUIGame.tempTimes.Add(ownTime);
        GUIGame.tempTimes.Add(friendTime);
        GUIGame.SetTotTime();
        GUIGame.instance.SetLoadingLabelDuo(string.Empty);

        bool wasCleared = MultiPlayerCharacter.HaveClearedMultiPlayerLevel(levelId);

        // The combined time is checked, for example 20.3 plus 15.1 gives 35.4. The wrench and
        // medal animation come only when the level was not already recorded as cleared.
        if (MultiPlayerCharacter.CheckIfTimeIsEnoughToClearMultiplayer(ownTime + friendTime) && !wasCleared)
        {
            // First co-op clear: medal animation with its wrench.
            MultiPlayerCharacter.WrenchAmount = MultiPlayerCharacter.WrenchAmount + 1;
            GUIGame.instance.CorutineStarter(LevelType.MultiPlayer);
        }

        MultiPlayerCharacter.Save();
    }

    // Answer to friend code 800: 100 teammate set, 350 no such pilot, 355 the pilot already has a teammate.
    public void SetServerResponseAfterFriendSearch(string responseString)
    {
        string[] response = ServerConstants.GetResponseStringArray(responseString);
        int code = ServerConstants.GetResponseCode(response[0]);

        if (code == (int)ServerCodes.OK)
        {
            // The name typed for the search is taken from CoworkFriend, since the answer does not
            // carry it.
            MultiPlayerCharacter.FriendName = CoworkFriend.tempFriendName;
            MultiPlayerCharacter.Save();

            GUIGame.instance.SetFriendLabel(string.Empty);
            GUIGame.ToogleSearchFriendGui(false);
            GUIGame.ToogleLevelClearedMultiplayerGui(true);
            GUIGame.ToogleAddFriendButton(false);
            GUIGame.ToogleRemoveFriendButton(true);
            SetFriendNameLabel();

            // The new teammate's time on this level.
            CoworkFriend.instance.CheckIfIGotAFriendAndGetTime(ServerResponseNewRecordFriendData);
        }
        else if (code == (int)ServerCodes.CouldNotFindUser)
        {
            GUIGame.instance.SetFriendLabel(string.Empty);
            GUIGame.SetAddFriendLabelResult("No pilot with that name");
        }
        else if (code == (int)ServerCodes.AlreadyHasFriends)
        {
            GUIGame.instance.SetFriendLabel(string.Empty);
            GUIGame.SetAddFriendLabelResult("That pilot already has a teammate");
        }
    }

    // Answer to friend code 815.
    public void SetServerResponseAfterRemoveFriend(string responseString)
    {
        string[] response = ServerConstants.GetResponseStringArray(responseString);
        int code = ServerConstants.GetResponseCode(response[0]);

        if (code == (int)ServerCodes.OK)
        {
            MultiPlayerCharacter.ResetFriend();
            MultiPlayerCharacter.Save();

            GUIGame.ToogleRemoveFriendGui(false);
            GUIGame.ToogleLevelClearedMultiplayerGui(true);
            GUIGame.ToogleRemoveFriendButton(false);
            GUIGame.ToogleAddFriendButton(true);

            // With the teammate removed, the total uses a teammate time of 0.
            LevelResult levelResult = MultiPlayerCharacter.GetLevelResultMultiPlayer(GlobalStates.ActiveLevel.Id);
            GUIGame.tempTimes.Clear();
            GUIGame.tempTimes.Add(levelResult != null ? levelResult.LevelTime : 0f);
            GUIGame.tempTimes.Add(0f);
            GUIGame.SetTotTime();
            GUIGame.SetFriendTime("-");
            SetFriendNameLabel();
        }
    }

    public void LoadMultiplayerMainMenu(ComingFrom comingFrom)
    {
        // Set before the load, so the multiplayer scene can read where the player came from.
        MultiPlayerController.playerComingFrom = comingFrom;
        AdHandler.ShowInterstitial();
        Application.LoadLevel("MultiPlayerScene");
    }

    private static void SetFriendNameLabel()
    {
        if (MultiPlayerCharacter.FriendName != null)
        {
            GUIGame.SetFriendName("Teammate " + MultiPlayerCharacter.FriendName + ":");
        }
        else
        {
            GUIGame.SetFriendName("No teammate");
        }
    }

    private static float ParseTime(string text)
    {
        float time = 0f;
        // An unparseable field gives 0. Invariant culture reads the server's decimal point the
        // same under any locale.
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out time);
        return time;
    }
}
