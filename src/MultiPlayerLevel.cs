public class MultiPlayerLevel : Level
{
    // Co-op medals needed to open each group of challenges (below 2 medals only 1001 and 1002 are open).
    public static int GetMedalReqForRequrment(int requrmentGroup)
    {
        switch (requrmentGroup)
        {
            case 1:
                return 0;
            case 2:
                return 2;
            case 3:
                return 4;
            default:
                return int.MaxValue;
        }
    }
}
