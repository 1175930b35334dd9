using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Goal : MonoBehaviour
{
    // 0: the goal can be entered in any order, else its place in the order (1, 2, ...).
    public int visitId;

    public ObscuredBool isVisited;

    // Copy of visitId taken at start, to notice when it was changed.
    private ObscuredInt visitIdSafe;

    private Color notVisitedColor = new Color(1f, 1f, 1f, 1f);

    private Color visitedColor = new Color(0.3f, 1f, 0.3f, 1f);

    private Color nextGoalColor = new Color(1f, 1f, 0f, 1f);

    void Start()
    {
        visitIdSafe = visitId;

        if (visitId == 1)
            SetPoleSpritesYellow();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        PlaneController plane = PlaneController.planeInctance;

        if (plane == null || !plane.isAlive || isVisited)
            return;

        // Not its turn yet
        if (visitId != 0 && visitId != plane.goalPointer)
        {
            SoundPlayer.instance.PlayGoalThudSound();
            return;
        }

        SetIsVisited(true);
        SetVisitedColor(true);

        plane.goalsEntredTotal++;

        if (visitId != 0)
        {
            plane.goalPointer++;
            plane.SetNextGoalVisible();
        }

        if (GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
        {
            GUIGame.instance.SetPoleCountLabel(plane.goalsEntredTotal.ToString());
        }

        bool isLastGoalOfLap = plane.goalsEntredLastLap + 1 >= plane.totalGoalsInGame;

        if (isLastGoalOfLap && plane.laps > 1)
        {
            // Lap done with laps left: count down and start the next lap.
            plane.laps--;
            GUIGame.SetLapsText();
            StartNextLap(plane);
            SoundPlayer.instance.PlayBlingSound();
        }
        else
        {
            plane.GoalEntred();
        }
    }

    private void StartNextLap(PlaneController plane)
    {
        plane.goalsEntredLastLap = 0;
        plane.goalPointer = 1;
        plane.PrepareGoals();
    }

    public void SetIsVisited(bool visited)
    {
        isVisited = visited;
    }

    // Visited goals turn green; an unvisited goal is white, or yellow when it is the next one in the order.
    public void SetVisitedColor(bool visited)
    {
        if (visited)
        {
            SetSpriteColor(visitedColor);
        }
        else if (visitId != 0 && PlaneController.planeInctance != null && visitId == PlaneController.planeInctance.goalPointer)
        {
            SetPoleSpritesYellow();
        }
        else
        {
            SetSpriteColor(notVisitedColor);
        }
    }

    // Marks this goal as the next one to fly through.
    public void SetPoleSpritesYellow()
    {
        SetSpriteColor(nextGoalColor);
    }

    public void CheatCheckGoal()
    {
        if (visitIdSafe != visitId)
        {
            CheatCheck.AddGoalIdFlag();
        }
    }

    private void SetSpriteColor(Color color)
    {
        SpriteRenderer ownSprite = GetComponent<SpriteRenderer>();
        if (ownSprite != null)
            ownSprite.color = color;

        foreach (Transform pole in transform)
        {
            SpriteRenderer poleSprite = pole.GetComponent<SpriteRenderer>();
            if (poleSprite != null)
                poleSprite.color = color;
        }
    }
}
