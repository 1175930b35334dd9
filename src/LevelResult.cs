using System;

[Serializable]
public class LevelResult
{
    public int LevelId { get; set; }

    // Time left on the clock at the finish; more is better.
    public float LevelTime { get; set; }

    // The teammate's time on this level, as the server told it last.
    public float LevelTimeFriend { get; set; }
}
