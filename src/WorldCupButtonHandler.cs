/*
 * Turns the release of a press on a World Cup button into a controller or GUI action, picking the
 * action by the pressed GameObject's exact name, so a renamed button falls through to the default
 * and does nothing. Create and join requests are limited by static counters shared by every
 * handler instance. After 12 accepted presses, each further press shows a wait message and
 * schedules a counter reset 35 seconds later.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class WorldCupButtonHandler : MonoBehaviour
{
		
		/// <summary>
		/// Static, so every handler instance shares one count; only the delayed ResetCreateTries
		/// sets it back to 0, not a successful create.
		/// </summary>
		private static int CreateTries = 0;
		private static int JoinTries = 0;
	
		private void ResetJoinTries ()
		{
				JoinTries = 0;
		}
	
		private void ResetCreateTries ()
		{
				CreateTries = 0;
		}
	
		private void OnPress (bool isDown)
		{
				// Acts on release only; the press-down call does nothing.
				if (!isDown) {
			            				switch (gameObject.name) {
										case "CreateTeamButton":
												WorldCupController.instance.wcGUI.SetStartUpScreenTo ("Create");
												break;				
										case "FindTeamButton":
												WorldCupController.instance.wcGUI.SetStartUpScreenTo ("Join");
												break;				
										// Returns to the chooser and blanks both response labels
										// and all four input fields, so text from one attempt does
										// not show on the next screen.
										case "Back":
												WorldCupController.instance.wcGUI.SetStartUpScreenTo ("Create/Join");
												WorldCupController.instance.wcGUI.response_Create.text = string.Empty;
												WorldCupController.instance.wcGUI.response_Join.text = string.Empty;
												WorldCupController.instance.wcGUI.joinTeamName.value = string.Empty;
												WorldCupController.instance.wcGUI.joinTeamPassword.value = string.Empty;
												WorldCupController.instance.wcGUI.createTeamPassword.value = string.Empty;
												WorldCupController.instance.wcGUI.createTeamName.value = string.Empty;
												break;				
			
										case "CreateTeam":
												// With the limit at 12, the thirteenth press is
												// refused and no request is sent.
												if (CreateTries < 12) {
														CreateTries++;
														WorldCupController.instance.CreateTeam ();
												} else {
														WorldCupController.instance.wcGUI.response_Create.text = "Wait before trying again . . .";	
														// Cancelling first restarts the 35-second wait on
														// each refused press, so pressing repeatedly keeps
														// postponing the reset.
														CancelInvoke ("ResetCreateTries");
														Invoke ("ResetCreateTries", 35.0f);
												}
										
												break;				
										case "FlyWorldCup":
												WorldCupController.instance.wcGUI.ToggleMainGui (false);
												PlaneController.planeInctance.PlaneCrashed (false);
		                            			WorldCupController.instance.wcGUI.SetMainToLevelScore ();
		                            			GUIGame.isShowingGUI = false;
		                            			// Hands control back to the flight by clearing the
		                            			// GUI flag and re-enabling throttle and joystick
		                            			// after the World Cup panel is hidden.
		                            			GUIGame.ToggleThrottleAndJoystick (true);
												break;				
		
										case "JoinTeam":
												if (JoinTries < 12) {
														JoinTries++;
														WorldCupController.instance.JoinTeam ();
												} else {
														WorldCupController.instance.wcGUI.response_Join.text = "Wait before trying again . . .";	
														CancelInvoke ("ResetJoinTries");
														Invoke ("ResetJoinTries", 35.0f);
												}
												break;				
			
										case "QuitTeam":
												WorldCupController.instance.wcGUI.ToggleMainGui (false);
												WorldCupController.instance.wcGUI.CreateQuitTeam ();
												break;				
			
										// Fetches the team score only when the last finished run
										// did not already send an update, because the response to
										// that update fills the same panel.
										case "WcScorebutton":
												if (!WorldCupController.updatedScore)
														WorldCupServer.instance.GetScore (WorldCupController.instance.ResponseGetTeamScore);
							
							
												WorldCupController.instance.wcGUI.ToggleMainGui (true);
												GUITutorial.instance.DestroyWrenchTutorial1 ();
												GUIGame.instance.ToogleGUIDieSp (false);
												GUIGame.ToggleDiedMenuButton (true);
												break;			
			
										case "btn_LevelScore":
												WorldCupController.instance.SwitchToLevelScores ();
												WorldCupController.instance.wcGUI.ToogleTopButtons (true);
												break;				
										case "btn_Leaderboard":
												WorldCupController.instance.SwitchToLeaderBoard ();
												WorldCupController.instance.wcGUI.ToogleTopButtons (false);
												break;				
			
										case "Button_QuitTeam":
												WorldCupController.instance.QuitTeam ();
												WorldCupController.instance.wcGUI.DestroyQuitTeam ();
												break;				
			
										case "Button_BackQuitTeam":
		                            			WorldCupController.instance.wcGUI.DestroyQuitTeam ();
		                            			WorldCupController.instance.wcGUI.ToggleMainGui (true);
												break;
										default:
												break;
										}
			
								}
		}
}
