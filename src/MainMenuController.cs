/*
 * Sets up the main menu scene: it fixes landscape autorotation, scales the logos for small screens
 * and runs startup work (level data, character load, medal check, default character values, IAP
 * and ads). It also switches among the main, contact and settings panels. Escape toggles a quit
 * dialog whose visibility is held in a static flag.
 */
using System;
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag outlives scene reloads.
    /// </summary>
    private static bool isShowingQuitgame;
    public GameObject logoGameObject1;
    public GameObject logoGameObject2;
    public GameObject buttonsMainMenu;
    public GameObject contactGameObject;
    public GameObject settingsGameObject;
    public UIToggle toogleSound;
    public static long timeAtLatestGiveCheck;
    public GameObject QuitGameGUI;

    void Awake()
    {
        SetScreenOrientation();
        ScreenSizeSetter.SetSize();

        // Logos are only ever shrunk: a resize value of 0.8 scales both to 0.8, while 1.2 leaves
        // them at their normal size.
        if (ScreenSizeSetter.reSizeVal < 1)
        {
            logoGameObject1.transform.localScale = new Vector2(ScreenSizeSetter.reSizeVal, ScreenSizeSetter.reSizeVal);
            logoGameObject2.transform.localScale = new Vector2(ScreenSizeSetter.reSizeVal, ScreenSizeSetter.reSizeVal);
        }

        GUITweening.SetInstance();

        // Level creation, character loading and the startup medal check run only while the level
        // data is not yet built, so returning to the menu just shows the logo. Loading comes
        // before the IsCreated check so saved values are seen first.
        if (!WorldLevelData.haveCreatedLevels)
        {
            GUITweening.instance.StartLogo();
            WorldLevelData.CreateLevels();
            MultiPlayerCharacter.Load();
            DoStartUpMedelCheck();
        }
        else
        {
            GUITweening.instance.SetLogoNormal();
        }

        // First-run defaults: at least 3 wrenches, the system language and a zero wrench time are
        // set, then written to the save file.
        if (!MultiPlayerCharacter.IsCreated)
        {
            MultiPlayerCharacter.IsCreated = true;

            if (MultiPlayerCharacter.WrenchAmount < 1)
            {
                MultiPlayerCharacter.WrenchAmount = 3;
            }

            MultiPlayerCharacter.Language = Application.systemLanguage.ToString();
            MultiPlayerCharacter.LatestTimeWhenWrenchGiven = 0L;
            MultiPlayerCharacter.Save();
        }
        TimeGetter.SetInstance();
        TimeGetter.instance.CheckIfBonusWrench();

        // IAP starts when no SKUs are listed yet; ads start once per process through the static
        // haveInited flag.
        if (IAPManager.skusList.Count < 1)
        {
            IAPManager.Init();
        }
        if (!haveInited)
        {
            AdHandler.Init();
            haveInited = true;
        }
    }

    void Update()
    {
        // On Android, the back key arrives as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CreateQuitGame();
        }
    }

    public void LoadMultiPlayerLevel()
    {
        MultiPlayerController.playerComingFrom = ComingFrom.mainMenu;
        Application.LoadLevel("MultiPlayerScene");
    }

    public void SetMenuContact()
    {
        contactGameObject.gameObject.SetActive(true);
        buttonsMainMenu.SetActive(false);
        settingsGameObject.SetActive(false);
    }

    public void SetMenuSetting()
    {
        // Syncs the toggle with the stored sound setting before the panel shows; each of the three
        // SetMenu methods leaves exactly one panel active.
        toogleSound.value = SoundEnabler.GetIsSoundEnabled();
        buttonsMainMenu.SetActive(false);
        contactGameObject.gameObject.SetActive(false);
        settingsGameObject.SetActive(true);
    }

    public void SetMenuMain()
    {
        buttonsMainMenu.SetActive(true);
        contactGameObject.gameObject.SetActive(false);
        settingsGameObject.SetActive(false);
    }

    public void ToogleSound()
    {
        SoundEnabler.SetIsSoundEnabled(toogleSound.value);
    }

    public void DeleteCharacter()
    {
        // Wipes PlayerPrefs, obscured prefs and the save file.
        PlayerPrefs.DeleteAll();
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
        MultiPlayerCharacter.Delete();
    }

    bool LocalHavePassedOneDay()
    {
        if (timeAtLatestGiveCheck == 0)
        {
            timeAtLatestGiveCheck = System.DateTime.Now.Ticks / 10000; // 10000 == 1 ms
        }
        return true;
    }

    static void SetScreenOrientation()
    {
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    static bool haveInited = false;

    void DoStartUpMedelCheck()
    {
        // Grants a medal at startup when a character exists and the ScheduleStartMC obscured pref
        // is 1; the pref is only read here.
        if (MultiPlayerCharacter.hasCharacter() && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("ScheduleStartMC", 0) == 1)
        {
            MedalHandler.instance.AddMedal();
        }
    }

    public void CreateQuitGame()
    {
        if (!isShowingQuitgame)
        {
            QuitGameGUI.SetActive(true);
            isShowingQuitgame = true;
        }
        else
        {
            QuitGameGUI.SetActive(false);
            isShowingQuitgame = false;
        }
        
    }    

    public void DestroyQuitGame()
    {
        QuitGameGUI.SetActive(false);
        isShowingQuitgame = false;
    }

    public void QuitGame()
    {
        Application.Quit();    
    }
}
