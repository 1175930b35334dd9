/*
 * Holds the player's character as static state: identity, wrench count, team, lists of cleared
 * single- and multiplayer level ids, and per-level best times. Load and Save move that state
 * through a binary file in the persistent data path via CharacterSaveData. Clearing a level adds
 * its id once and grants a medal through MedalHandler. Medal counts are simply list sizes, which
 * the unlock methods compare with each level's requirement group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CodeStage.AntiCheat.ObscuredTypes;


[Serializable()]
public class MultiPlayerCharacter
{
    static List<ObscuredInt> clearedSinglePlayerLevels = new List<ObscuredInt>();
    static List<ObscuredInt> clearedMultiPlayerLevels = new List<ObscuredInt>();
    static List<LevelResult> progressMultiPlayerLevels = new List<LevelResult>();
    readonly static string FILENAME = Application.persistentDataPath + "/dab.dat";

    public static ObscuredString Name { get; set; }
    public static ObscuredBool IsCreated { get; set; }
    public static ObscuredString FriendName { get; set; }
    public static ObscuredLong Id { get; set; }
    public static ObscuredInt WrenchAmount { get; set; }
    public static ObscuredString Language { get; set; }
    public static ObscuredLong LatestTimeWhenWrenchGiven { get; set; }
    public static ObscuredString TeamName { get; set; }
    public static ObscuredLong IdTeam { get; set; }
    public static ObscuredInt WorldCupTeamPlacement { get; set; }
    public static ObscuredInt CCode { get; set; }
    public static ObscuredInt CCodeWC { get; set; }
    
    public static List<LevelResult> ProgressMultiPlayerLevels
    {
        get { return progressMultiPlayerLevels; }
        set { progressMultiPlayerLevels = value; }
    }

    public static List<ObscuredInt> ClearedSinglePlayerLevels
    {
        get { return clearedSinglePlayerLevels; }
        set { clearedSinglePlayerLevels = value; }
    }

    public static List<ObscuredInt> ClearedMultiPlayerLevels
    {
        get { return clearedMultiPlayerLevels; }
        set { clearedMultiPlayerLevels = value; }
    }

    /// <summary>
    /// A character exists exactly when Name is set; the medal-granting and naming flows branch on
    /// this.
    /// </summary>
    public static bool hasCharacter()
    {
        if (Name == null)
        {
            return false;
        }
        return true;
    }

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create truncates any existing file, so each Save replaces the previous one.
        // BinaryFormatter ignores static fields, so the state travels inside a CharacterSaveData
        // instance.
        FileStream saveFile = File.Open(FILENAME, FileMode.Create);
        CharacterSaveData saveData = new CharacterSaveData();
        bf.Serialize(saveFile, saveData);
        saveFile.Close();
    }

    public static void Delete()
    {
        File.Delete(FILENAME);
    }

    public static void Load()
    {
        // Without a save file, nothing changes and the static defaults stay in place; otherwise
        // SetLoadedData applies the deserialized data.
        if (File.Exists(FILENAME))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream saveFile = File.Open(FILENAME, FileMode.Open);
            CharacterSaveData saveData = (CharacterSaveData)bf.Deserialize(saveFile);
            saveData.SetLoadedData();
            saveFile.Close();
        }
    }

    public static LevelResult GetLevelResultMultiPlayer(int levelId)
    {
        // SingleOrDefault returns null when the level has no result and throws if two exist.
        // SetProgressAndCheckServer adds a result only when none is present, which keeps at most
        // one per level.
        return ProgressMultiPlayerLevels.Where(x => x.LevelId == levelId).SingleOrDefault();
    }

    public static void SetPlayerToTeam(ObscuredString teamName, ObscuredLong idTeam, ObscuredInt worldCupTeamPlacement)
    {
        TeamName = teamName;
        // Stores the received id minus the sum of the character Id and 567811. Example: Id 10 and
        // idTeam 600000 give 600000 - 567821 = 32179.
        IdTeam = idTeam - (Id + 567811L);
        WorldCupTeamPlacement = worldCupTeamPlacement;
    }

    public static void ResetTeam()
    {
        TeamName = null;
        IdTeam = 0;
        WorldCupTeamPlacement = 0;
    }

    /// <summary>
    /// Returns true only the first time a level id is recorded. The medal is skipped when no
    /// character exists, though the level still counts toward unlocks.
    /// </summary>
    public static bool ClearedSinglePlayer(int levelId)
    {
        if (!clearedSinglePlayerLevels.Contains(levelId))
        {
            clearedSinglePlayerLevels.Add(levelId);
            if (hasCharacter())
            {
                MedalHandler.instance.AddMedal();
            }
            return true;
        }

        return false;
    }

    public static void SetProgressAndCheckServer(int levelId, float time, serverResponse ownScoreServerResponse, serverResponse friendScoreServerResponse)
    {
        LevelResult lr = new LevelResult();
        lr.LevelTime = time;
        lr.LevelId = levelId;

        // A larger time counts as better. With 30 stored and 42 reported, the entry becomes 42 and
        // a score result is created; with 42 stored and 30 reported, the stored entry is used
        // instead. The friend check runs in every case.
        LevelResult currentPlace = ProgressMultiPlayerLevels.Where(x => x.LevelId == levelId).SingleOrDefault();
        if (currentPlace == null)
        {
            ProgressMultiPlayerLevels.Add(lr);
            CoworkGame.instance.CreateScoreResult(time, ownScoreServerResponse);
        }
        else if (currentPlace.LevelTime < time)
        {
            currentPlace.LevelTime = time;
            CoworkGame.instance.CreateScoreResult(time, ownScoreServerResponse);
        }
        else
        {
            GameController.ServerResponseWithLocalMyLocalData(currentPlace);
        }

        CoworkFriend.instance.CheckIfIGotAFriendAndGetTime(friendScoreServerResponse);
    }

    public static LevelResult GetActiveLevelResultLocal(int levelId)
    {
        return ProgressMultiPlayerLevels.Where(x => x.LevelId == levelId).SingleOrDefault();
    }

    public static void ResetFriend()
    {
        // Clears the friend name and every friend time while keeping the player's own times.
        FriendName = null;

        foreach (var le in progressMultiPlayerLevels)
        {
            le.LevelTimeFriend = 0f;
        }
    }

    public static bool HaveClearedSinglePlayerLevel(int id)
    {
        return clearedSinglePlayerLevels.Contains(id);
    }

    public static bool HaveClearedMultiPlayerLevel(int id)
    {
        return clearedMultiPlayerLevels.Contains(id);
    }

    public static bool CheckIfTimeIsEnoughToClearMultiplayer(ObscuredFloat timeToCheck)
    {
        // Returns true whenever the active level's target is met, but adds the id and the medal
        // only on the first such clear.
        if (timeToCheck >= GlobalStates.ActiveLevel.TimeScoreToBeat)
        {
            if (!clearedMultiPlayerLevels.Contains(GlobalStates.ActiveLevel.Id))
            {
                clearedMultiPlayerLevels.Add(GlobalStates.ActiveLevel.Id);
                MedalHandler.instance.AddMedal();
            }
            return true;
        }
        return false;
    }

    public static List<int> GetIdListClearedSingleMissions()
    {
        List<int> idList = new List<int>();
        foreach (var id in clearedSinglePlayerLevels)
        {
            idList.Add(id);
        }
        return idList;
    }

    public static List<int> GetIdListClearedMultiplayerMissions()
    {
        List<int> idList = new List<int>();
        foreach (var id in clearedMultiPlayerLevels)
        {
            idList.Add(id);
        }
        return idList;
    }
    
    public static List<int> GetIdListUnlockedMultiplayerMissions()
    {
        List<int> idListOfOpened = new List<int>();
        int countMedals = GetMultiPlayerMedalsCount();

        // Fewer than 2 multiplayer medals unlock only levels 1001 and 1002. From 2 on, every
        // multiplayer level whose group requirement is at most the medal count is listed; for
        // example, 3 medals leave a group needing 4 locked.
        if (countMedals < 2)
        {
            idListOfOpened.Add(1001);
            idListOfOpened.Add(1002);
        }
        else
        {
            foreach (Level l in WorldLevelData.Levels)
            {
                if (l.LevelType == LevelType.MultiPlayer && countMedals >= MultiPlayerLevel.GetMedalReqForRequrment(l.RequirmentGroup))
                {
                    idListOfOpened.Add(l.Id);
                }
            }
        }

        return idListOfOpened;
    }

    public static List<int> GetIdListUnlockedSingleMissions()
    {
        List<int> idListOfOpened = new List<int>();
        int countMedals = GetSinglePlayerMedalsCount();
        
        // With no single-player medals, only level 1 is open.
        if (countMedals == 0)
        {
            idListOfOpened.Add(1);
        }
        else
        {
            foreach (Level l in WorldLevelData.Levels)
            {
                if (l.LevelType == LevelType.SinglePlayer && countMedals >= SinglePlayerLevel.GetMedalReqForRequrment(l.RequirmentGroup))
                {
                    idListOfOpened.Add(l.Id);
                }
            }
        }

        return idListOfOpened;
    }

    public static int GetSinglePlayerMedalsCount()
    {
        return clearedSinglePlayerLevels.Count;
    }

    public static int GetMultiPlayerMedalsCount()
    {
        return clearedMultiPlayerLevels.Count;
    }

    public static int GetTotalMedalCount()
    {
        // One medal per cleared level, so the total is the sum of both list sizes.
        return clearedSinglePlayerLevels.Count + clearedMultiPlayerLevels.Count;
    }
}
