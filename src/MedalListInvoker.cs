using UnityEngine;

public class MedalListInvoker : MonoBehaviour
{
    public static MedalListInvoker instance;

    public void Start()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Startar reset av listan genom att starta invoken med tiden som är given.
    public void StartInvokeToResetCache(float sec)
    {
        CancelInvoke("InvokedReset");
        Invoke("InvokedReset", sec);
    }

    // Startar reset av listan genom att starta invoken med tiden som är given.
    public void StartInvokeToResetCacheTournament(float sec)
    {
        CancelInvoke("InvokedResetTorunament");
        Invoke("InvokedResetTorunament", sec);
    }

    // Reset av listan
    private void InvokedReset()
    {
        CachedMedalList.ResetCachedList();
    }

    // Reset av listan
    private void InvokedResetTorunament()
    {
        CachedMedalList.ResetTournamentList();
    }
}
