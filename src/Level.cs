using CodeStage.AntiCheat.ObscuredTypes;

public abstract class Level
{
    public ObscuredInt Id { get; set; }

    // Medal group that decides when the level opens (GetMedalReqForRequrment).
    public int RequirmentGroup { get; set; }

    public LevelType LevelType { get; set; }

    public int Laps { get; set; }

    // Seconds on the clock; 0 means the level has no clock.
    public float TimeRequired { get; set; }

    // The clock counts up from 0 instead of down from TimeRequired.
    public bool TimeTickUp { get; set; }

    // Co-op: own plus teammate time left must reach this for the medal.
    public float TimeScoreToBeat { get; set; }

    public virtual string GetLevelString()
    {
        string levelString = "Laps: " + (Laps > 0 ? Laps : 1);

        if (TimeRequired > 0f)
        {
            levelString += "\nTime: " + TimeRequired;
        }

        return levelString;
    }
}
