/*
 * Routes button releases in the multiplayer menu to GUI, controller and character-creation calls.
 * The action is chosen from the name of the GameObject the component sits on, so one script serves
 * many buttons. Most cases only switch panels through MultiPlayerGUI. The name-confirm case
 * validates the input, limits attempts with a counter shared by every instance, and hands the
 * lowercased name to the character creator along with the controller's response callback.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonHandlerMultiplayer : MonoBehaviour
{
    void ResetNameTries()
    {
        nameTries = 0;
    }

    /// <summary>
    /// Static, so attempts are counted across every button carrying this script and persist until
    /// ResetNameTries runs.
    /// </summary>
    static int nameTries = 0;

    /// <summary>
    /// Acts only on release (isDown false), so a press fires once, when the button is let go.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (!isDown)
        {
            // Dispatch is by exact GameObject name, so renaming a button in the scene silently
            // disables its case.
            switch (gameObject.name)
            {
                case "ButtonOkName":

                    string name = MultiPlayerGUI.instance.nameInput.value;
                    // Up to 25 submitted names are allowed, and the counter rises only when a name
                    // passes validation, so rejected input does not use up tries.
                    if (nameTries < 25)
                    {
                        name = name.Trim(new char[] { ' ' });

                        // Names containing semicolons or quotes, empty after trimming spaces, or
                        // equal to "0" or "null" are ignored and no message is shown. Example: "
                        // Ann  " becomes "Ann" and is sent as "ann".
                        if (!name.Contains(";") && !name.Contains("\"") && !name.Contains("\'") &&
                        name != null && name != string.Empty && name != "0" && name != "null")
                        {
                            name = name.Trim(new char[] { ' ' });
                            // Back navigation and the rest of the UI are switched off and
                            // "Loading" is shown before the request, so no second submission or
                            // navigation happens while the creator works; the controller callback
                            // receives the outcome.
                            MultiPlayerController.multiPlayerController.SetBackbuttonAndroidEnabled(false);
                            MultiPlayerGUI.instance.TurnOffEverything();
                            MultiPlayerGUI.instance.SetNameInputButtonVisbility(false);
                            MultiPlayerGUI.instance.SetResponseLabelCharCreation("Loading . . .");
                            nameTries++;
                            MultiPlayerCharacterCreator.instance.CreateMultiPlayerCharacter(name.ToLower(), MultiPlayerController.multiPlayerController.SetTriedCreatingCharacterResponse);
                        }
                    }
                    else
                    {
                        MultiPlayerGUI.instance.SetResponseLabelCharCreation("Wait before trying again . . .");
                        // Cancelling first restarts the 60-second wait, so each blocked press
                        // pushes the reset a full minute out instead of stacking several resets.
                        CancelInvoke("ResetNameTries");
                        Invoke("ResetNameTries", 60f);
                    }
                    break;


                case "ButtonChallanges":
                    // Without a character, the naming popup is shown in place of the challenge
                    // category.
                    if (!MultiPlayerCharacter.hasCharacter())
                    {
                        MultiPlayerController.multiPlayerController.CreateNamePop();
                        MultiPlayerGUI.instance.ToggleTopMenuButtonVisability("multi");
                    }
                    else
                    {
                        MultiPlayerGUI.instance.ToogleMultiPlayerCategories(gameObject);
                    }
                    break;

                case "ButtonSinglePlayer":
                    MultiPlayerGUI.instance.ToogleMultiPlayerCategories(gameObject);
                    MultiPlayerGUI.instance.HideNamePopUp();
                    break;

                case "ButtonTopList":
                    MultiPlayerGUI.instance.HideNamePopUp();
                    MultiPlayerGUI.instance.ToogleMultiPlayerCategories(gameObject);
                    break;

                case "ButtonBack":
                    Application.LoadLevel("MenuScene");
                    break;

                case "TopListAll":
                    MultiPlayerGUI.instance.ResetLabels();
                    MultiPlayerGUI.instance.SetTopList(true, false);
                    MultiPlayerGUI.instance.SetLangExplaintaion(false);
                    break;

                case "TopListLang":
                    MultiPlayerGUI.instance.ResetLabels();
                    MultiPlayerGUI.instance.SetTopList(false, false);
                    MultiPlayerGUI.instance.SetLangExplaintaion(true);
                    break;

                case "TopListTeam":
                    MultiPlayerGUI.instance.ResetLabels();
                    MultiPlayerGUI.instance.SetTopList(true, true);
                    MultiPlayerGUI.instance.SetLangExplaintaion(false);
                    break;

                case "Profile":
                    MultiPlayerGUI.instance.TogglePromoteWrenches(false);
                    MultiPlayerGUI.instance.HideNamePopUp();
                    MultiPlayerGUI.instance.ToogleMultiPlayerCategories(gameObject);
                    break;

                case "GiveAwayButton":
                    MultiPlayerController.multiPlayerController.GiveWrench();
                    break;

                case "CollectButton":
                    MultiPlayerController.multiPlayerController.CollectWrench();
                    break;

                case "ButtonOkFreewrench":
                    MultiPlayerGUI.instance.DestroyDailyFreeWrench();
                    MultiPlayerGUI.instance.SetBackButtonEnabled(true);
                    break;

                case "ButtonOkUpdate":
                    MultiPlayerGUI.instance.DestroyUpdateGame();
                    // The category is passed by name rather than by GameObject, returning to the
                    // single-player view after the update notice closes.
                    MultiPlayerGUI.instance.ToogleMultiPlayerCategories("ButtonSinglePlayer");
                    MultiPlayerGUI.instance.SetBackButtonEnabled(true);
                    break;

                case "ButtonRate":
                    Rate.OpenMarket();
                    MultiPlayerGUI.instance.DestroyDailyFreeWrench();
                    MultiPlayerGUI.instance.SetBackButtonEnabled(true);
                    break;
                case "ButtonRateYes":
                    Rate.OpenMarket();
                    MultiPlayerGUI.instance.DestroySmallRate();
                    MultiPlayerGUI.instance.SetBackButtonEnabled(true);
                    break;
                case "ButtonRateNo":
                    MultiPlayerGUI.instance.DestroySmallRate();
                    // Records in PlayerPrefs that the small rating prompt was declined.
                    PlayerPrefs.SetInt("SmallRate", 1);
                    MultiPlayerGUI.instance.SetBackButtonEnabled(true);
                    break;
            }
        }
    }
}
