using UnityEngine;

public class GUITutorial : MonoBehaviour
{
    public static GUITutorial instance;

    private GameObject tutorial1;
    private GameObject tutorialLaps;
    private GameObject tutorialKill;
    private GameObject coworkTutorial;
    private GameObject wrenchTutorial1;
    private GameObject wrenchTutorial2;

    // PlayerPrefs flags, 1 once the tutorial has been shown and closed ("Tut1" is read by MultiPlayerController).
    private const string FLAGTUTORIAL1 = "Tut1";
    private const string FLAGLAPS = "TutLaps";
    private const string FLAGKILL = "TutKill";
    private const string FLAGCOWORK = "TutCowork";
    private const string FLAGWRENCH1 = "TutWrench1";
    private const string FLAGWRENCH2 = "TutWrench2";

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ShowNextLevelTutorial();
    }

    // The tutorials shown when a level starts, one at a time: the first one, laps, obstacles.
    private void ShowNextLevelTutorial()
    {
        if (GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
            return;

        if (!HaveSeen(FLAGTUTORIAL1))
        {
            if (tutorial1 == null)
                tutorial1 = CreateTutorial("GUITutorial1");
        }
        else if (GlobalStates.ActiveLevel.Laps > 1 && !HaveSeen(FLAGLAPS))
        {
            if (tutorialLaps == null)
                tutorialLaps = CreateTutorial("GUITutorialLaps");
        }
        else if (LevelHasObstacles() && !HaveSeen(FLAGKILL))
        {
            if (tutorialKill == null)
                tutorialKill = CreateTutorial("GUITutorialKill");
        }
    }

    private bool LevelHasObstacles()
    {
        foreach (Killer killer in Killer.killerList)
        {
            if (killer != null && killer.deathType != DeathType.ScreenEnd)
                return true;
        }
        return false;
    }

    public void DestroyTutorial1()
    {
        if (CloseTutorial(tutorial1, FLAGTUTORIAL1))
            ShowNextLevelTutorial();
    }

    public void DestroyTutorialLaps()
    {
        if (CloseTutorial(tutorialLaps, FLAGLAPS))
            ShowNextLevelTutorial();
    }

    public void DestroyTutorialKill()
    {
        CloseTutorial(tutorialKill, FLAGKILL);
    }

    // Shown at the first co-op clear without a teammate; true when it was shown now.
    public bool ShowCoworkTutorial()
    {
        if (HaveSeen(FLAGCOWORK) || coworkTutorial != null)
            return false;

        coworkTutorial = CreateTutorial("GUITutorialCowork");
        return true;
    }

    public void DestroyCoworkTutorial()
    {
        CloseTutorial(coworkTutorial, FLAGCOWORK);
    }

    // After the first crash: how the wrench repairs the plane.
    public void ShowWrenchTutorial1()
    {
        if (!HaveSeen(FLAGWRENCH1) && wrenchTutorial1 == null)
            wrenchTutorial1 = CreateTutorial("GUITutorialWrench1");
    }

    public void DestroyWrenchTutorial1()
    {
        CloseTutorial(wrenchTutorial1, FLAGWRENCH1);
    }

    // After the first repair: move the plane by touch, then throttle.
    public void ShowWrenchTutorial2()
    {
        if (!HaveSeen(FLAGWRENCH2) && wrenchTutorial2 == null)
            wrenchTutorial2 = CreateTutorial("GUITutorialWrench2");
    }

    public void DestroyWrenchTutorial2()
    {
        CloseTutorial(wrenchTutorial2, FLAGWRENCH2);
    }

    private GameObject CreateTutorial(string prefabName)
    {
        GameObject tutorial = Instantiate(Resources.Load(prefabName)) as GameObject;
        tutorial.transform.parent = transform;
        tutorial.transform.localScale = new Vector3(1f, 1f, 1f);
        tutorial.transform.localPosition = new Vector3(0f, 0f, 0f);
        return tutorial;
    }

    // Removes a shown tutorial and remembers that it was seen; false when it was not showing.
    private bool CloseTutorial(GameObject tutorial, string flag)
    {
        if (tutorial == null)
            return false;

        Destroy(tutorial);
        PlayerPrefs.SetInt(flag, 1);
        PlayerPrefs.Save();
        return true;
    }

    private bool HaveSeen(string flag)
    {
        return PlayerPrefs.GetInt(flag) == 1;
    }
}
