/*
 * Holds a World Cup level's thresholds, which AddRequrment sorts into pole counts and time limits.
 * GetPoints scores a run against them, and GetLevelString lists them for display.
 */
using System.Collections.Generic;
using System.Text;

public class WorldCupLevel : Level
{
    private List<int> poleRequrments = new List<int>();

    private List<int> timeRequrments = new List<int>();

    public WorldCupLevel(int id, LevelType levelType)
    {
        Id = id;
        LevelType = levelType;
    }

    public void AddRequrment(int value, WorldCupReqiurmentType type)
    {
        // A value of any type other than pole or time is not stored.
        if (type == WorldCupReqiurmentType.pole)
        {
            poleRequrments.Add(value);
        }
        else if (type == WorldCupReqiurmentType.time)
        {
            timeRequrments.Add(value);
        }
    }

    // A point for each pole requirement reached and, when the level was finished,
    // a point for each time requirement met (time at or under it).
    public int GetPoints(int goalsEntred, float time, bool finishedLevel)
    {
        int points = 0;

        foreach (int poles in poleRequrments)
        {
            if (goalsEntred >= poles)
            {
                points++;
            }
        }

        // Time points count only for a finished run. For example, with poles 5 and 10 and times 60
        // and 90, 7 poles in 70 s gives 1 + 1 = 2 points if the run was finished, and 1 if not.
        if (finishedLevel)
        {
            foreach (int seconds in timeRequrments)
            {
                if (time <= seconds)
                {
                    points++;
                }
            }
        }

        return points;
    }

    public override string GetLevelString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("1 point for each\n");
        sb.Append("Poles passed: ");
        sb.Append(string.Join(", ", poleRequrments));
        sb.Append("\nFinished within (s): ");
        sb.Append(string.Join(", ", timeRequrments));
        return sb.ToString();
    }
}
