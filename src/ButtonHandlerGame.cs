/*
 * Routes presses on in-game buttons to game, menu, friend, wrench and purchase actions, choosing
 * the action from the pressed object's name, so renaming a button in the scene quietly disconnects
 * it. Most cases only toggle panels through GUIGame and GUITutorial or forward to GameController,
 * CoworkFriend, PlaneController and IAPManager, passing GameController callbacks that receive the
 * server answers. The one piece of state is a static friend-search counter, shared by every
 * instance and cleared by a delayed call after too many searches.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using P31RestKit;

public class ButtonHandlerGame : MonoBehaviour
{
    /// <summary>
    /// Counts friend searches since the last reset; it is static, so presses on any instance add to
    /// the same count.
    /// </summary>
    private static int searchFriendTries = 0;
    /// <summary>
    /// Called by name through Invoke after 30 seconds, so renaming this method breaks the search
    /// cooldown.
    /// </summary>
    public void ResetSearchFriendTries()
    {
        searchFriendTries = 0;
    }

    void OnPress(bool isDown)
    {

        // Acts only on press down, so a press followed by its release runs the action once.
        if (isDown)
        {
            switch (gameObject.name)
            {
                case "Button_PlayAgain":
                    GUIGame.ToogleLevelClearedGui(false);
                    PlaneController.planeInctance.PlaneCrashed(false);
					GUIGame.ToggleThrottleAndJoystick(true);
                    break;
                case "Button_MainMenu_Multiplayer":
                    GameController.gameController.LoadMultiplayerMainMenu(ComingFrom.multiPlayerGame);
                    break;
                case "Button_Addfriend":
                    // Both friend buttons do the same thing: with no friend stored, open the
                    // add-friend view, otherwise the remove-friend view.
                    if (MultiPlayerCharacter.FriendName == null)
                    {
                        GUIGame.instance.CreateAddFriend();
                    }
                    else
                    {
                        GUIGame.instance.CreateRemoveFriend();
                    }
                    break;
                case "Button_Removefriend":
                    if (MultiPlayerCharacter.FriendName == null)
                    {
                        GUIGame.instance.CreateAddFriend();
                    }
                    else
                    {
                        GUIGame.instance.CreateRemoveFriend();
                    }
                    break;
                case "Button_SearchFriendBack":
                    GUIGame.ToogleLevelClearedMultiplayerGui(true);
                    GUIGame.ToogleSearchFriendGui(false);
                    GUIGame.instance.SetFriendLabel(string.Empty);
                    break;
                case "Button_RemoveFriendBack":
                    GUIGame.ToogleLevelClearedMultiplayerGui(true);
                    GUIGame.ToogleRemoveFriendGui(false);
                    GUIGame.friendsNameLabel.value = string.Empty;
                    break;
                case "Button_SearchFriend":
                    // Clears the earlier result first so an old answer is not left showing during
                    // a new search.
                    GUIGame.SetAddFriendLabelResult(string.Empty);
                    string nameTyped = GUIGame.friendsNameLabel.value;
                    // Counts 0 to 14 pass and are incremented, so 15 searches are allowed and the
                    // 16th press reaches the else branch; every attempt counts, including an empty
                    // name or the player's own.
                    if (searchFriendTries < 15)
                    {
                        string myName = MultiPlayerCharacter.Name;
                        myName = myName.ToLower();
                        searchFriendTries++;
                        // Lower-cased comparison keeps the player from adding themselves in any
                        // casing; the name is sent lower-cased and the answer arrives through
                        // GameController's callback.
                        if (myName != nameTyped.ToLower() && nameTyped != null && nameTyped != string.Empty)
                        {
                            CoworkFriend.instance.AddFriend(nameTyped.ToLower(), GameController.gameController.SetServerResponseAfterFriendSearch);
                        }
                        else
                        {
                            GUIGame.friendsNameLabel.value = string.Empty;
                        }
                    }
                    else
                    {
                        GUIGame.SetAddFriendLabelResult("Wait a bit before trying again . . .");
                        // Cancelling first keeps a single pending reset, so each blocked press
                        // restarts the 30-second wait and counting resumes from 0 only 30 seconds
                        // after the last blocked press.
                        CancelInvoke("ResetSearchFriendTries");
                        Invoke("ResetSearchFriendTries", 30f);
                    }

                    break;
                case "Button_RemoveFriend":
                    CoworkFriend.instance.RemoveFriend(GameController.gameController.SetServerResponseAfterRemoveFriend);
                    break;
                case "Button_DuoMenu":
					GUIGame.instance.ToogleGUIDieSp(false);
                    GUIGame.ToogleLevelClearedGui(true);
                    GUITutorial.instance.DestroyWrenchTutorial2();
                    GUITutorial.instance.DestroyWrenchTutorial1();
                    // Shows the locally stored result for the active level at once, then asks for
                    // friend data whose answer arrives through the callback.
                    LevelResult levelResult = MultiPlayerCharacter.GetActiveLevelResultLocal(GlobalStates.ActiveLevel.Id);
                    GameController.ServerResponseWithLocalMyLocalData(levelResult);
                    CoworkFriend.instance.CheckIfIGotAFriendAndGetTime(GameController.gameController.ServerResponseNewRecordFriendData);
                    break;
                case "Button_MainMenu":
                    CallMainMenu();
                    break;
                case "Menubutton":
                    CallMainMenu();
                    break;
                case "DieSPButton":
                    GUIGame.instance.ResetMiscLabel();
					PlaneController.planeInctance.PutPlaneInStartPosition();
					GUIGame.instance.ToogleGUIDieSp(false);
                    GUIGame.ToggleThrottleAndJoystick(true);
                    GUITutorial.instance.DestroyWrenchTutorial1();
                    break;
                case "Wrenchbutton":

                    // Checks run in order: use limit, then time, then stock; with
                    // MaxAmountUsesWrenches 3 and 3 already used, only the message is shown and no
                    // wrench is spent.
                    if(PlaneController.planeInctance.UsedWrenchesThisRun >= PlaneController.planeInctance.MaxAmountUsesWrenches)
                    {
                        GUIGame.instance.SetWrenchLabel("You have already used "+PlaneController.planeInctance.MaxAmountUsesWrenches.ToString()+ " wrenches. You can use again after restart.");
                        break;
                    }
                    else if (TimeKeeper.currentTime <= 0f && GlobalStates.ActiveLevel.TimeRequired > 0)
                    {
                        // Applies only to levels that require a time: once the clock has reached
                        // 0, no wrench is spent.
                        GUIGame.instance.SetWrenchLabel("Time is 0. You have to restart");
                    }
                    else if (MultiPlayerCharacter.WrenchAmount > 0)
                    {
                    	// With no wrenches in stock nothing happens; otherwise one is taken and
                    	// saved before the plane resumes.
                    	GUITutorial.instance.DestroyWrenchTutorial1();
                    	GUITutorial.instance.ShowWrenchTutorial2();

                        MultiPlayerCharacter.WrenchAmount = MultiPlayerCharacter.WrenchAmount - 1;
                        MultiPlayerCharacter.Save();
                        SoundPlayer.instance.PlayRepairSound();

                        GUIGame.instance.ToogleGUIDieSp(false);
                        GUIGame.TweenMenuButtonUp();
                        GUIGame.ToggleThrottleAndJoystick(true);
                        GUIGame.ToogleCheckBoxKeepSpeed(true);
						PlaneController.planeInctance.TurnOnWrenchMode();
                   	}
                    break;
                case "BuyWrenches":
                    GUIGame.instance.ToogleGUIDieSp(false);
                    GUIIAP.instance.ToggleIAPGui(true);
                    break;
                case "BuyWrenchClose":
                    GUIGame.instance.ToogleGUIDieSp(true);
                    GUIIAP.instance.ToggleIAPGui(false);
                    break;
                // Each of these buttons buys one fixed store product, chosen by the button's name.
                case "20":
                    IAPManager.Buy("wrench001");
                    break;
                case "50":
				    IAPManager.Buy("wrench002");
                    break;
                case "150":
                    IAPManager.Buy("wrench003");
                    break;
                 case "500":
                    IAPManager.Buy("wrench004");
                    break;
                 case "Button_YesQuit":
                    // Clears the quit-dialog flag before leaving, and tells the menu which kind of
                    // level the player came from.
                    BackButtonGame.isShowingQuitGame = false;
                    GameController.gameController.LoadMultiplayerMainMenu(GlobalStates.GetComingFromActiveLevel());
                    break;
                 case "Button_NoQuit":
                    BackButtonGame.DestroyQuitGame();
                    break;
            }
        }
    }


    /// <summary>
    /// Multiplayer and World Cup levels both return as a multiplayer game; any other level type
    /// makes this press do nothing.
    /// </summary>
    private void CallMainMenu()
    {
        if (GlobalStates.ActiveLevel.LevelType == LevelType.MultiPlayer || GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
        {
            GameController.gameController.LoadMultiplayerMainMenu(ComingFrom.multiPlayerGame);
        }
        else if (GlobalStates.ActiveLevel.LevelType == LevelType.SinglePlayer)
        {
            GameController.gameController.LoadMultiplayerMainMenu(ComingFrom.singlePlayerGame);
        }
    }
}
