/*
 * Builds and switches the World Cup screens. ShowStartUpScreen and CreateWorldCupMainGUI load
 * prefabs from Resources and find child objects by exact name, storing them in the public fields
 * that the controller and button handler use. The startup prefab holds three sibling screens, and
 * SetStartUpScreenTo keeps one of them active. The main prefab holds a LevelScores panel and a
 * Leaderboard panel, with two top buttons whose enabled states are always opposite. Score and
 * leaderboard text is built as strings, and the local player is highlighted with bracketed colour
 * codes such as [33FF33] closed by [-].
 */
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class WorldCupGUI : MonoBehaviour
{
		
		public GameObject StartupTeamJoinCreate;
		public GameObject mainGUI;
		public GameObject JoinScreen;
		public GameObject CreateScreen;
		public GameObject CreateJoinScreen;
		public GameObject LevelScores;
		public GameObject LeaderBoard;
		public GameObject QuitTeam;
		public GameObject MainMenuButton;
		public UIButton buttonLevelScores;
		public UIButton buttonLeaderBoard;
	
		public UIInput createTeamName;
		public UIInput createTeamPassword;
		public UIInput joinTeamName;
		public UIInput joinTeamPassword;
	
		public UILabel response_Create;
		public UILabel response_Join;
	
		public UILabel lbl_totalscore;
		public UILabel leaderbordName;
		public UILabel leaderbordScore;
		/// <summary>
		/// Position of this team's entry in the last leaderboard list, counting every entry from 1
		/// including zero-score ones; 0 when not found.
		/// </summary>
		public static int pointerTournament = 0;
		public GameObject ScrollView;
		
		public void ShowStartUpScreen ()
		{
				// Each call creates a new copy of the prefab and rebinds the fields, and
				// DestroyStartUpScreen removes the copy stored last.
				StartupTeamJoinCreate = Instantiate (Resources.Load ("GUIWorldCupJoinCreate")) as GameObject;
				foreach (Transform child in StartupTeamJoinCreate.transform) {
						if (child.name == "Create/Join") {
								CreateJoinScreen = child.gameObject;
								CreateJoinScreen.SetActive (true);

						} else if (child.name == "Join") {
								JoinScreen = child.gameObject;
								JoinScreen.SetActive (false);
								// These fields are overwritten with the new prefab's children,
								// replacing whatever they pointed to before.
								joinTeamPassword = child.FindChild ("PasswordInput").GetComponent<UIInput> ();
								joinTeamName = child.FindChild ("TeamNameInput").GetComponent<UIInput> ();
								response_Join = child.FindChild ("res_Join").GetComponent<UILabel> ();

						} else if (child.name == "Create") {
								CreateScreen = child.gameObject;
								CreateScreen.SetActive (false);
								createTeamPassword = child.FindChild ("PasswordInput").GetComponent<UIInput> ();
								createTeamName = child.FindChild ("TeamNameInput").GetComponent<UIInput> ();
								response_Create = child.FindChild ("res_Create").GetComponent<UILabel> ();
						}
				}	
		}
	
		public void DestroyStartUpScreen ()
		{
				Destroy (StartupTeamJoinCreate);
		}
	
		/// <summary>
		/// An unknown name changes nothing; the accepted names match the child names searched in
		/// ShowStartUpScreen.
		/// </summary>
		public void SetStartUpScreenTo (string screen)
		{
				if (screen == "Create/Join") {
						CreateJoinScreen.SetActive (true);
						CreateScreen.SetActive (false);
						JoinScreen.SetActive (false);
				} else if (screen == "Join") {
						CreateJoinScreen.SetActive (false);
						CreateScreen.SetActive (false);
						JoinScreen.SetActive (true);
				} else if (screen == "Create") {
						CreateJoinScreen.SetActive (false);
						CreateScreen.SetActive (true);
						JoinScreen.SetActive (false);
				}
		}
	
		public void CreateWorldCupMainGUI ()
		{
				// Loaded once; later calls show the existing panel and then refresh the level text
				// and team name.
				if (mainGUI == null) {
						mainGUI = Instantiate (Resources.Load ("GUIWorldCupMain")) as GameObject;
				} else {
						ToggleMainGui (true);
				}
				SetMainGuiReqData ();
				// Must come after SetMainGuiReqData, which assigns the two buttons this call
				// switches.
				ToogleTopButtons(true);
		}
	
		public void ToggleMainGui (bool isVisible)
		{
				if (mainGUI != null) {
						mainGUI.SetActive (isVisible);				
				} else {
						CreateWorldCupMainGUI ();
				}
				// Always resets the top buttons to the level-score state, whatever isVisible is.
				ToogleTopButtons(true);		
				
				if (isVisible) {
						GUIGame.ToggleDiedMenuButton (isVisible);
				}
		}
	
		public void SetMainGuiReqData ()
		{
				if (mainGUI != null) {
						foreach (Transform child in mainGUI.transform) {
								if (child.name == "Leaderboard") {
										if (LeaderBoard == null) {
												LeaderBoard = child.gameObject;
										}

										ScrollView = LeaderBoard.transform.FindChild("Scroll View").gameObject;
								} else if (child.name == "LevelScores") {
										if (LevelScores == null) {
												LevelScores = child.gameObject;
										}
										
										foreach (Transform child2 in child.transform) {
												if (child2.name == "reqs") {
														child2.GetComponent<UILabel> ().text = GlobalStates.ActiveLevel.GetLevelString ();
												}
										}
								} else if (child.name == "btn_Leaderboard") {
										// nothing
								} else if (child.name == "btn_LevelScore") {
								}
						}
						// These lookups run after the loop and need LevelScores set, so the prefab
						// must contain LevelScores, btn_Leaderboard and btn_LevelScore children.
						buttonLeaderBoard = mainGUI.transform.FindChild ("btn_Leaderboard").GetComponent<UIButton> ();
						buttonLevelScores = mainGUI.transform.FindChild ("btn_LevelScore").GetComponent<UIButton> ();
						lbl_totalscore = LevelScores.transform.FindChild ("lbl_teamname").GetComponent<UILabel> ();
						lbl_totalscore.text = MultiPlayerCharacter.TeamName;
				}
		}
		/// <summary>
		/// Writes only the active level's requirement string into the "reqs" label, searching
		/// mainGUI by name when LevelScores is not yet stored.
		/// </summary>
		public void SetOnlyLevelDataAndHighlightMe(){
			if(LevelScores == null){
				if (mainGUI != null) {
						foreach (Transform child in mainGUI.transform) {
						if (child.name == "LevelScores") {

								foreach (Transform child2 in child.transform) {
										if (child2.name == "reqs") {
												child2.GetComponent<UILabel> ().text = GlobalStates.ActiveLevel.GetLevelString ();
										}
								}
						}
					}
				}
			} else {
				foreach (Transform child2 in  LevelScores.transform) {
					if (child2.name == "reqs") {
						child2.GetComponent<UILabel> ().text = GlobalStates.ActiveLevel.GetLevelString ();
					}
				}
			}
			
		}
	
		public void ToogleMainMenuButton (bool isActive)
		{
				MainMenuButton.SetActive (isActive);
		}
	
		/// <summary>
		/// The button for the panel being shown is disabled: true disables the level-score button
		/// and enables the leaderboard button.
		/// </summary>
		public void ToogleTopButtons (bool isLevelScoreShowing)
		{
				
				buttonLeaderBoard.isEnabled = isLevelScoreShowing;
				buttonLevelScores.isEnabled = !isLevelScoreShowing;
		}
	
		/// <summary>
		/// teamScore and memberNames are parallel arrays indexed together; the string "null" as a
		/// name shows that slot as a dash.
		/// </summary>
		public void SetMainGuiServerData (string totScore, string[] teamScore, string[] memberNames)
		{
				if (mainGUI != null) {
						foreach (Transform child in mainGUI.transform) {
								if (child.name == "Leaderboard" && LeaderBoard == null) {
										LeaderBoard = child.gameObject;
								}
								if (child.name == "LevelScores") {
										if (LevelScores == null) {

												LevelScores = child.gameObject;
										}
										foreach (Transform child2 in child.transform) {
												if (child2.name == "scr") {
														child2.GetComponent<UILabel> ().text = totScore;
												} else if (child2.name == "scr_t") {
														string s = string.Empty;
														// score placement = keep track of which position
														// corresponds to this device in world cup leaderbord
														int scorePlacement = 0; 
							
														foreach (string scr in teamScore) {
																if (memberNames [scorePlacement] == "null") {
																		//null
																		s += "-\n\n";
																} else {
																		// name
																		if (scorePlacement == MultiPlayerCharacter.WorldCupTeamPlacement - 1) {
																				// The slot at WorldCupTeamPlacement minus 1 is this
																				// player, so placement 2 highlights index 1.
																				s += "[33FF33]" + memberNames [scorePlacement] + "  " + scr + "[-]\n\n";
																		} else {
																				s += memberNames [scorePlacement] + "  " + scr + "\n\n";
																		}
																}
																scorePlacement++;
														}
					
														child2.GetComponent<UILabel> ().text = s;
												}
										}
								}
						}
				}
		}
	
		public void CreateQuitTeam ()
		{
				QuitTeam = Instantiate (Resources.Load ("GUIQuitTeam")) as GameObject;
		}
	
		public void DestroyQuitTeam ()
		{
				Destroy (QuitTeam);
		}
	
		public void SetMainToLevelScore ()
		{
				LevelScores.SetActive (true);
				LeaderBoard.SetActive (false);
		}
	
		public void SetMainToLeaderboard ()
		{
				LevelScores.SetActive (false);
				LeaderBoard.SetActive (true);
		}
		
		
		/// <summary>
		/// Placement counts only entries scoring above 0, while pointer counts all of them, so with
		/// scores 50, 0, 30 the third entry is shown as "2." but gets pointer 3.
		/// </summary>
		public void SetLeaderBoardLabel (List<MedalEntry> tl)
		{
				StringBuilder sbName = new StringBuilder ();
				StringBuilder sbScore = new StringBuilder ();		
				int placement = 1;		
				bool foundMe = false;
				if (tl.Count > 0) {
						sbName.Append ("\n");
						sbScore.Append ("\n");
				}	
				int pointer = 1;
				pointerTournament = 0;
				foreach (MedalEntry te in tl) {
						//only shows entries with a score
						if (te.MedalScore > 0) {
								// Only the first entry matching the team name gets the highlight
								// and arrow.
								if (!foundMe && te.Name == MultiPlayerCharacter.TeamName) {
										pointerTournament = pointer;
										foundMe = true;
										sbName.Append ("[33FF33]" + placement.ToString () + ". " + te.Name + " [-]\n\n");
										sbScore.Append ("[33FF33]" + te.MedalScore + " <- [-]\n\n");
								} else {
										sbName.Append (placement.ToString () + ". " + te.Name + " \n\n");
										sbScore.Append (te.MedalScore + "\n\n");
								}
								placement++;
						}
						pointer++;
						
				}
				// Fixes that scroll view is too high
				for (int i = 0; i < 5; i++) {
						sbName.Append ("\n");
						sbScore.Append ("\n");
				}
				// The labels are looked up under the Leaderboard's second child by the names
				// labelName and labelScore.
				LeaderBoard.transform.GetChild (1).Find ("labelName").GetComponent<UILabel> ().text = sbName.ToString ();
				LeaderBoard.transform.GetChild (1).Find ("labelScore").GetComponent<UILabel> ().text = sbScore.ToString ();
				ScrollToMe (pointerTournament);
		}
	
		/// <summary>
		/// Moves the panel and sets clipOffset to the negative of the same amount, the pair of
		/// changes that scroll its content. Pointers up to 6 stay at 21; pointer 10 gives 21 + 58 ×
		/// 6 = 369.
		/// </summary>
		private void ScrollToMe (int pointer)
		{
				float position = 0;
				
					if (pointer > 6) {
					position = 21f + 58f * (pointer - 4);
				} else {
						position = 21f;
				}

				ScrollView.transform.localPosition = new Vector2 (0, position);
				ScrollView.GetComponent<UIPanel> ().clipOffset = new Vector2 (0, -position);
		}
}
