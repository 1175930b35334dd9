/// <summary>
/// A leaderboard row holding a display name, a medal or team score, and a country.
/// </summary>
public class MedalEntry
{
    public string Name { get; set; }

    public int MedalScore { get; set; }

    public string Country { get; set; }
}
