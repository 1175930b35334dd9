/*
 * Saves the character on every second call to DelayedSaveTwo; a lock guards the shared counter.
 */
using UnityEngine;

public class SaveHandler
{
    static int PointerTwo = 0;
    static object mylock = new object();

    /// <summary>
    /// Call 1 only counts, call 2 saves and resets, and call 3 counts again.
    /// </summary>
    public static void DelayedSaveTwo()
    {
        lock (mylock) {
            if (PointerTwo == 0)
            {
                PointerTwo++;
                Logger.Log("First");
            }
            else
            {
                Logger.Log("Second");
                MultiPlayerCharacter.Save();
                PointerTwo = 0;
            }
        }
    }
}
