public class SinglePlayerLevel : Level
{
    // Single player medals needed to open each group of missions.
    public static int GetMedalReqForRequrment(int requrmentGroup)
    {
        switch (requrmentGroup)
        {
            case 1:
                return 0;
            case 2:
                return 4;
            case 3:
                return 8;
            default:
                return int.MaxValue;
        }
    }
}
