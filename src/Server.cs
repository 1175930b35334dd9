/*
 * Shared network types: a callback that takes the raw response string, a two-value world cup
 * requirement kind, and numeric codes named for server results and requests.
 */
using UnityEngine;
using P31RestKit;

public delegate void serverResponse(string responseString);

public enum WorldCupReqiurmentType
{
    time,
    pole
}

public enum ServerCodes
{
    /// <summary>
    /// Unknown is 0, the default of an unset ServerCodes value; the other members carry fixed
    /// explicit numbers.
    /// </summary>
    Unknown = 0,
    OK = 100,
    NewRecord = 101,
    RecordWasBetterAtServer = 102,
    OKandCache = 103,
    NoDataInServer = 105,
    UsernameExists = 300,
    CouldNotFindUser = 350,
    AlreadyHasFriends = 355,
    HasNoFriend = 360,
    HaveAlreadyGiven = 380,
    CreateTeam = 400,
    UpdateTeamScore = 410,
    JoinTeam = 415,
    QuitTeam = 417,
    IsFull = 418,
    GetScore = 419,
    WrongPassword = 420,
    GetLeaderboardTeam =425,
    ConnectionError = 700,
    WrongSID = 750,
    AddFriend = 800,
    UpdateMedal = 805,
    RemoveFriend = 815,
    CheckFriendAndTime = 820,
    GetMedalList = 830,
    GetMedalListLanguage = 835,
    GiveInviteWrenches = 900,
    CollectWrenches = 910
}
