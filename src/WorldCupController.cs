/*
 * Drives the World Cup team mode. StartWorldCup stores this object as the static instance and
 * shows either the create/join screens or, for a player who already has a team, the main panel
 * with a score request. Create, join, quit, score and leaderboard requests go to WorldCupServer
 * with one of the Response methods as callback. Each response splits the reply, reads a
 * ServerCodes value from its first field, and updates MultiPlayerCharacter, the GUI, the saved
 * prefs and CachedMedalList. The saved "BestWc" value decides in FinishedLevel whether a run is
 * uploaded, and it is set to 0 whenever the player creates, joins or quits a team.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class WorldCupController : MonoBehaviour
{
		
		/// <summary>
		/// Raised only on wrong-password replies; JoinTeam refuses to send once it reaches
		/// maxJoinTries.
		/// </summary>
		public ObscuredInt numberOfJoinTries;
		public ObscuredInt maxJoinTries = 5;
	
		/// <summary>
		/// Assigned in StartWorldCup; the button handler reaches the controller through this field,
		/// so that call has to come first.
		/// </summary>
		public static WorldCupController instance = null;
		public WorldCupGUI wcGUI;
	
		/// <summary>
		/// Holds the points of the last finished run so the update response can store them as
		/// BestWc when the reply arrives.
		/// </summary>
		public static ObscuredInt latestScoreWcRunTemp;
		/// <summary>
		/// True when FinishedLevel sent a score update; the score button then skips its own
		/// GetScore.
		/// </summary>
		public static ObscuredBool updatedScore;
	
		public void StartWorldCup ()
		{
				instance = this;				
				GUIGame.isShowingGUI = true;
				numberOfJoinTries = 0;
				// A null or empty team name means no team, so the player is offered create or
				// join.
				if (MultiPlayerCharacter.TeamName == null || MultiPlayerCharacter.TeamName == string.Empty) {
						wcGUI.ShowStartUpScreen ();
				} else {
						wcGUI.CreateWorldCupMainGUI ();
						WorldCupServer.instance.GetScore (ResponseGetTeamScore);
				}
				GUIGame.ToggleThrottleAndJoystick (false);
		}
	
		public void CreateTeam ()
		{
				string tempTeamName = wcGUI.createTeamName.value;
				string tempPassword = wcGUI.createTeamPassword.value;
			
				// Names that are empty or contain a semicolon or either quote character are
				// dropped with no message; accepted names are sent in lower case.
				if (tempTeamName != string.Empty && !tempTeamName.Contains (";") && !tempTeamName.Contains ("\"") && !tempTeamName.Contains ("'")) {
						WorldCupServer.instance.CreateTeam (ResponseCreateTeam, tempTeamName.ToLower (), tempPassword);
						// The main-menu button stays hidden until the response handler turns it
						// back on.
						wcGUI.ToogleMainMenuButton (false);
				}
			
		}
	
		public void ResponseCreateTeam (string responseString)
		{
				string[] splitResponse = ServerConstants.GetResponseStringArray (responseString);
				ObscuredInt code = ServerConstants.GetResponseCode (splitResponse [0]);
				if (code == (int)ServerCodes.OK) {
						// Team name and id come from WorldCupServer's temp fields filled by the
						// request, and they are cleared straight after.
						MultiPlayerCharacter.SetPlayerToTeam (WorldCupServer.tempTeamName, WorldCupServer.tempId, 1);
						WorldCupServer.tempTeamName = string.Empty;
						WorldCupServer.tempId = 0;
						wcGUI.DestroyStartUpScreen ();				
						wcGUI.CreateWorldCupMainGUI ();
						// A new team starts with total 0, five zero scores and only this player's
						// name in the first slot; "null" marks an empty slot for the GUI.
						wcGUI.SetMainGuiServerData ("0", new string[]{"0", "0", "0", "0", "0"}, new string[]{MultiPlayerCharacter.Name, "null", "null", "null", "null"});
					
			
						MultiPlayerCharacter.Save ();
						ObscuredPrefs.SetInt ("BestWc", 0);
						ObscuredPrefs.Save ();
				} else if (code == (int)ServerCodes.UsernameExists) {
						wcGUI.createTeamName.value = string.Empty;
						// Reads tempTeamName before the lines below clear it; only the name input
						// is emptied, the password is kept.
						wcGUI.response_Create.text = "Team " + WorldCupServer.tempTeamName + " already exists";
				}
				// Runs for every code, including unhandled ones, so the menu button returns and
				// the temp fields are cleared whatever the reply.
				wcGUI.ToogleMainMenuButton (true);
				WorldCupServer.tempTeamName = string.Empty;
				WorldCupServer.tempId = 0;
		}
	
	
		public void JoinTeam ()
		{
				string tempTeamName = wcGUI.joinTeamName.value;
				string tempPassword = wcGUI.joinTeamPassword.value;
		
				// Checked before sending; after maxJoinTries wrong passwords, a 20-second Invoke
				// puts the count back to 0.
				if (numberOfJoinTries >= maxJoinTries) {
						wcGUI.response_Join.text = "Wait a bit before trying again . . .";
						Invoke ("ResetJoinTries", 20.0f);
				} else if (tempTeamName != string.Empty && !tempTeamName.Contains (";") && !tempTeamName.Contains ("\"") && !tempTeamName.Contains ("'")) {
						WorldCupServer.instance.JoinTeam (ResponseJoinTeam, tempTeamName.ToLower (), tempPassword);
						wcGUI.ToogleMainMenuButton (false);
				}		
		}
	
		private void ResetJoinTries ()
		{
				numberOfJoinTries = 0;
		}
	
		public void ResponseJoinTeam (string responseString)
		{
				string[] splitResponse = ServerConstants.GetResponseStringArray (responseString);
				ObscuredInt code = ServerConstants.GetResponseCode (splitResponse [0]);
				if (code == (int)ServerCodes.OK) {					
						// Field 2 is parsed with long.Parse into the id position, and field 1 goes
						// through GetResponseCode into the third argument.
						MultiPlayerCharacter.SetPlayerToTeam (WorldCupServer.tempTeamName, long.Parse (splitResponse [2]), ServerConstants.GetResponseCode (splitResponse [1]));
						MultiPlayerCharacter.Save ();		
						wcGUI.DestroyStartUpScreen ();
						wcGUI.ToggleMainGui (true);
						WorldCupServer.instance.GetScore (ResponseGetTeamScore);	
						ObscuredPrefs.SetInt ("BestWc", 0);
						ObscuredPrefs.Save ();
				} else if (code == (int)ServerCodes.IsFull) {
						wcGUI.response_Join.text = "Team is full";				
						wcGUI.joinTeamName.value = string.Empty;
						wcGUI.joinTeamPassword.value = string.Empty;
				} else if (code == (int)ServerCodes.WrongPassword) {
						wcGUI.response_Join.text = "Wrong Password";
						// Only a wrong password counts toward maxJoinTries; full or unknown teams
						// do not.
						numberOfJoinTries++;
						wcGUI.joinTeamName.value = string.Empty;
						wcGUI.joinTeamPassword.value = string.Empty;
				} else if (code == (int)ServerCodes.CouldNotFindUser) {
						wcGUI.response_Join.text = "No team with that name";
						wcGUI.joinTeamName.value = string.Empty;
						wcGUI.joinTeamPassword.value = string.Empty;
				}
				wcGUI.ToogleMainMenuButton (true);
				WorldCupServer.tempTeamName = string.Empty;
		}
	
		public void FinishedLevel (bool died)
		{
				// Stopping the timer first freezes the time that GetPointsLevel reads.
				TimeKeeper.StopRecord ();
				WorldCupLevel wcl = GlobalStates.ActiveLevel as WorldCupLevel;
		
				latestScoreWcRunTemp = GetPointsLevel (wcl, !died);
				// A run is uploaded only when it beats the saved BestWc. Example: BestWc 120 and a
				// run of 150 uploads; a run of 100 only fetches the score, and only if the player
				// survived.
				if (latestScoreWcRunTemp > ObscuredPrefs.GetInt ("BestWc")) {
						WorldCupServer.instance.UpdateTeamScore (ResponseUpdateTeamScore, GetPointsLevel (wcl, !died));
						updatedScore = true;
			
						if (!died)
								wcGUI.ToggleMainGui (true);
				} else {
						updatedScore = false;
						if (!died) {
								WorldCupServer.instance.GetScore (ResponseGetTeamScore);
								wcGUI.ToggleMainGui (true);
						}
				}
		}
	
		private int GetPointsLevel (WorldCupLevel wcl, ObscuredBool finishedLevel)
		{
				// Points come from the level's GetPoints with the plane's total goals and the
				// timer truncated to 2 decimals, so 12.3456 s is passed as 12.34.
				return wcl.GetPoints (PlaneController.planeInctance.goalsEntredTotal, TimeKeeper.GetRoundedTime (2), finishedLevel);
		}		
	
		public void ResponseUpdateTeamScore (string responseString)
		{
				string[] splitResponse = ServerConstants.GetResponseStringArray (responseString);
				ObscuredInt code = ServerConstants.GetResponseCode (splitResponse [0]);
				// On these codes, field 1 is the team total, fields 2 to 6 are the five member
				// scores, and fields 7 to 11 are the five member names.
				if (code == (int)ServerCodes.NewRecord) {
						wcGUI.SetMainGuiServerData (splitResponse [1],
			                          new string[] {splitResponse [2], splitResponse [3], splitResponse [4], splitResponse [5], splitResponse [6]}, 
			                          new string[] {splitResponse [7], splitResponse [8], splitResponse [9], splitResponse [10], splitResponse [11]});
						ObscuredPrefs.SetInt ("BestWc", latestScoreWcRunTemp);
						CachedMedalList.SetMyTournamentEntry(int.Parse(splitResponse [1]));
						wcGUI.SetOnlyLevelDataAndHighlightMe();
				} else if (code == (int)ServerCodes.RecordWasBetterAtServer) {
						wcGUI.SetMainGuiServerData (splitResponse [1],
			                          new string[] {splitResponse [2], splitResponse [3], splitResponse [4], splitResponse [5], splitResponse [6]}, 
			                          new string[] {splitResponse [7], splitResponse [8], splitResponse [9], splitResponse [10], splitResponse [11]});
						ObscuredPrefs.SetInt ("BestWc", latestScoreWcRunTemp);
						CachedMedalList.SetMyTournamentEntry(int.Parse(splitResponse [1]));
						wcGUI.SetOnlyLevelDataAndHighlightMe();
				} else if (code == (int)ServerCodes.NoDataInServer) {
						string[] s = new string[]{"0", "0", "0", "0", "0"};
						s [MultiPlayerCharacter.WorldCupTeamPlacement - 1] = latestScoreWcRunTemp.ToString ();
						wcGUI.SetMainGuiServerData (latestScoreWcRunTemp.ToString (), s, new string[]{splitResponse [1], splitResponse [2], splitResponse [3], splitResponse [4], splitResponse [5]});
						ObscuredPrefs.SetInt ("BestWc", latestScoreWcRunTemp);
						CachedMedalList.SetMyTournamentEntry(latestScoreWcRunTemp);
						wcGUI.SetOnlyLevelDataAndHighlightMe();
				}
		}
	
		public void ResponseGetTeamScore (string responseString)
		{
				string[] splitResponse = ServerConstants.GetResponseStringArray (responseString);
				ObscuredInt code = ServerConstants.GetResponseCode (splitResponse [0]);
		
				if (code == (int)ServerCodes.OK) {
						wcGUI.SetMainGuiServerData (splitResponse [1],
			                          new string[] {splitResponse [2], splitResponse [3], splitResponse [4], splitResponse [5], splitResponse [6]}, 
			                          new string[] {splitResponse [7], splitResponse [8], splitResponse [9], splitResponse [10], splitResponse [11]});
						CachedMedalList.SetMyTournamentEntry (int.Parse (splitResponse [1]));
						wcGUI.SetOnlyLevelDataAndHighlightMe();

				} else if (code == (int)ServerCodes.NoDataInServer) {
						wcGUI.SetMainGuiServerData ("0", new string[]{"0", "0", "0", "0", "0"}, new string[]{splitResponse [1], splitResponse [2], splitResponse [3], splitResponse [4], splitResponse [5]});
			
						CachedMedalList.SetMyTournamentEntry (0);
						wcGUI.SetOnlyLevelDataAndHighlightMe();
				}

		}
	
		public void QuitTeam ()
		{
				WorldCupServer.instance.QuitTeam (ResponseQuitTeam);
		}
	
		public void ResponseQuitTeam (string responseString)
		{
				string[] splitResponse = ServerConstants.GetResponseStringArray (responseString);
				ObscuredInt code = ServerConstants.GetResponseCode (splitResponse [0]);
				// CouldNotFindUser is handled like OK, so a team the server does not know is still
				// cleared locally.
				if (code == (int)ServerCodes.OK || code == (int)ServerCodes.CouldNotFindUser) {
						MultiPlayerCharacter.ResetTeam ();
						MultiPlayerCharacter.Save ();
						wcGUI.ToggleMainGui (false);
						wcGUI.ShowStartUpScreen ();
						// BestWc is read for the cached tournament entry before it is reset to 0
						// below.
						CachedMedalList.SetMyTournamentEntryWhenQuting(ObscuredPrefs.GetInt("BestWc"));
						GUIGame.instance.SetMiscLabel ("You have quit your team!", 4);
						ObscuredPrefs.SetInt ("BestWc", 0);
						ObscuredPrefs.Save ();
						wcGUI.SetOnlyLevelDataAndHighlightMe();
						
				}
				GUIGame.ToggleDiedMenuButton (true);
		}
	
		public void SwitchToLevelScores ()
		{
				wcGUI.SetMainToLevelScore ();
		}
	
		public void SwitchToLeaderBoard ()
		{
				// The first opening fetches from the server, sets the cache flag and schedules
				// CachedMedalList.TournamentReset through MedalListInvoker; later openings draw
				// from CachedMedalList.tournamentList.
				if (!CachedMedalList.useCachedListTorunament) {
						Logger.Log("Non cached");
						WorldCupServer.instance.GetLeaderboard (ResponseLeaderbord);
						CachedMedalList.useCachedListTorunament = true;
						MedalListInvoker.instance.StartInvokeToResetCacheTournament(CachedMedalList.TournamentReset);
				}else{
						wcGUI.SetLeaderBoardLabel(CachedMedalList.tournamentList);
				}
				wcGUI.SetMainToLeaderboard ();
		}
	
		public void ResponseLeaderbord (string responseString)
		{
				// The reply is parsed together with the cached tournament list, and the labels are
				// filled from the resulting MedalEntrys.
				TournamentList tl = new TournamentList (responseString, CachedMedalList.tournamentList);
				wcGUI.SetLeaderBoardLabel (tl.MedalEntrys);
		}
}
