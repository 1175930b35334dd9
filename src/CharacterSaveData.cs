/*
 * Serializable snapshot of the player's character state. The constructor copies every value from
 * the static MultiPlayerCharacter members, and SetLoadedData writes the same set back, so one
 * object can capture current state and, once loaded, restore it. Values are held in CodeStage
 * obscured types, which keep them encoded in memory. Adding a saved value needs a property plus
 * one line in both the constructor and SetLoadedData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class CharacterSaveData
{
	/// <summary>
	/// These initializers run before the constructor body, which then replaces all three lists with
	/// the ones read from MultiPlayerCharacter.
	/// </summary>
	List<ObscuredInt> clearedSinglePlayerLevels = new List<ObscuredInt>();
	List<ObscuredInt> clearedMultiPlayerLevels = new List<ObscuredInt>();
	List<LevelResult> progressMultiPlayerLevels = new List<LevelResult>();

	/// <summary>
	/// Reads the current static character state; keep this list of assignments in step with
	/// SetLoadedData so both directions cover the same values.
	/// </summary>
	public CharacterSaveData()
	{
		this.Name = MultiPlayerCharacter.Name;
		this.FriendName = MultiPlayerCharacter.FriendName;
		this.Id = MultiPlayerCharacter.Id;
		this.Language = MultiPlayerCharacter.Language;
		this.WrenchAmount = MultiPlayerCharacter.WrenchAmount;
		this.IsCreated = MultiPlayerCharacter.IsCreated;
		this.clearedSinglePlayerLevels = MultiPlayerCharacter.ClearedSinglePlayerLevels;
		this.clearedMultiPlayerLevels = MultiPlayerCharacter.ClearedMultiPlayerLevels;
		this.progressMultiPlayerLevels = MultiPlayerCharacter.ProgressMultiPlayerLevels;
		this.LatestTimeWhenWrenchGiven = MultiPlayerCharacter.LatestTimeWhenWrenchGiven;
		this.TeamName = MultiPlayerCharacter.TeamName;
		this.IdTeam = MultiPlayerCharacter.IdTeam;
		this.WorldCupTeamPlacement = MultiPlayerCharacter.WorldCupTeamPlacement;
		this.CCode = MultiPlayerCharacter.CCode;
		this.CCodeWC = MultiPlayerCharacter.CCodeWC;
	}

	public ObscuredString Name
	{
		get ;
		set ;
	}
	public ObscuredString FriendName
	{
		get ;
		set ;
	}
	public ObscuredLong Id
	{
		get ;
		set ;
	}
	public ObscuredInt WrenchAmount
	{
		get ;
		set ;
	}
	public ObscuredBool IsCreated
	{
		get ;
		set ;
	}
	public ObscuredString Language
	{
		get ;
		set ;
	}

    public ObscuredLong LatestTimeWhenWrenchGiven
    {
        get;
        set;
    }

    public ObscuredString TeamName
    {
        get;
        set;
    }

    public ObscuredLong IdTeam
    {
        get;
        set;
    }

    public ObscuredInt WorldCupTeamPlacement
    {
        get;
        set;
    }

    public ObscuredInt CCode
    {
        get;
        set;
    }

    public ObscuredInt CCodeWC
    {
        get;
        set;
    }

    /// <summary>
    /// Overwrites the global MultiPlayerCharacter state with this object's values, including the
    /// three level lists; call it only once this object holds the data meant to become current.
    /// </summary>
    public void SetLoadedData()
    {
	  MultiPlayerCharacter.Name = this.Name;
	  MultiPlayerCharacter.FriendName = this.FriendName;
	  MultiPlayerCharacter.Id = this.Id;
	  MultiPlayerCharacter.Language = this.Language;
	  MultiPlayerCharacter.WrenchAmount = this.WrenchAmount;
	  MultiPlayerCharacter.IsCreated = this.IsCreated;
	  MultiPlayerCharacter.ClearedSinglePlayerLevels = this.clearedSinglePlayerLevels;
	  MultiPlayerCharacter.ClearedMultiPlayerLevels = this.clearedMultiPlayerLevels;
	  MultiPlayerCharacter.ProgressMultiPlayerLevels = this.progressMultiPlayerLevels;
	  MultiPlayerCharacter.LatestTimeWhenWrenchGiven = this.LatestTimeWhenWrenchGiven;
	  MultiPlayerCharacter.TeamName = this.TeamName;
	  MultiPlayerCharacter.IdTeam = this.IdTeam;
	  MultiPlayerCharacter.WorldCupTeamPlacement = this.WorldCupTeamPlacement;
	  MultiPlayerCharacter.CCode = this.CCode;
	  MultiPlayerCharacter.CCodeWC = this.CCodeWC;
    }
}
