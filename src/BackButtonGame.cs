/*
 * Toggles a quit-to-main-menu prompt with the Escape key. While the plane's isUsingWrench flag is
 * set, one press instantiates the GUIGoToMainMenu resource and the next press destroys it. The
 * prompt object and the showing flag are static, so the public DestroyQuitGame can close the
 * prompt from elsewhere.
 */
using UnityEngine;

public class BackButtonGame : MonoBehaviour
{
    private static GameObject GoToMainMenuScreen;

    public static bool isShowingQuitGame = false;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PressedBackButton();
        }
    }

    private void PressedBackButton()
    {
        // Escape is ignored unless isUsingWrench is true.
        if (PlaneController.planeInctance.isUsingWrench)
        {
            if (!isShowingQuitGame)
            {
                PressingBackWithoutBackScreenShowing();
            }
            else
            {
                PressingBackWhenBackScreenShowing();
            }
        }
    }

    private void PressingBackWithoutBackScreenShowing()
    {
        isShowingQuitGame = true;
        CreateQuitGameScreen();
    }

    private void PressingBackWhenBackScreenShowing()
    {
        DestroyQuitGame();
    }

    private void CreateQuitGameScreen()
    {
        GoToMainMenuScreen = Instantiate(Resources.Load("GUIGoToMainMenu")) as GameObject;
    }

    public static void DestroyQuitGame()
    {
        isShowingQuitGame = false;
        Destroy(GoToMainMenuScreen);
    }
}
