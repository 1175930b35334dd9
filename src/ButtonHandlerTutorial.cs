/*
 * Closes tutorial popups when their OK button is pressed down, choosing the popup by the pressed
 * object's name. The cowork case also opens the level-cleared view with the locally stored result
 * and resets the shown times.
 */
using UnityEngine;

public class ButtonHandlerTutorial : MonoBehaviour
{

    void OnPress(bool isDown)
    {

        if (isDown)
        {

            switch (gameObject.name)
            {
                case "ButtonOkTutorial1":
                    GUITutorial.instance.DestroyTutorial1();
                    break;
                case "OkTutCowork":
                    GUITutorial.instance.DestroyCoworkTutorial();
                    GUIGame.ToogleLevelClearedGui(true);
                    LevelResult levelResult = MultiPlayerCharacter.GetActiveLevelResultLocal(GlobalStates.ActiveLevel.Id);
                    GameController.ServerResponseWithLocalMyLocalData(levelResult);
                    GUIGame.ToogleAddFriendButton(true);

                    // Leaves exactly two zero entries in the time list, so SetTotTime runs on two
                    // zero times rather than on earlier ones.
                    GUIGame.tempTimes.Clear();
                    GUIGame.tempTimes.Add(0f); 
                    GUIGame.tempTimes.Add(0f); 
                    GUIGame.SetTotTime();
                    GUIGame.instance.SetLoadingLabelDuo(string.Empty);

                    break;
                case "ButtonOkTutorialLaps":
                    GUITutorial.instance.DestroyTutorialLaps();
                    break;
                case "ButtonOkTutorialKill":
                    GUITutorial.instance.DestroyTutorialKill();
                    break;
            }
        }
        
    }
    
}
