/*
 * Defines game context enums and a scene component that plays one-shot effect clips through its
 * AudioSource when sound is enabled, exposed through a static instance.
 */
using UnityEngine;


public enum ComingFrom
{
    mainMenu,
    singlePlayerGame,
    multiPlayerGame

}

public enum DeathType
{
    Default,
    Pole,
    Tower,
    ScreenEnd,
    NoTime,
    NotEnoughThrottle
}

public enum LevelType
{
    SinglePlayer,
    MultiPlayer,
    WorldCup
}


public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer instance;

    public AudioClip CrashSound;
    public AudioClip BlingSound;
    public AudioClip BlingSoundLong;
    public AudioClip FireWorkSound;
    public AudioClip GetMedalSound;
    public AudioClip Repair;
    public AudioClip GoalThud;

    void Start()
    {
        // The last component to run Start becomes the instance; before any Start runs, instance is
        // null.
        instance = this;
    }

    /// <summary>
    /// Skips unassigned clips and checks SoundEnabler on each call, so toggling sound takes effect
    /// at once; PlayOneShot lets clips overlap.
    /// </summary>
    void playSound(AudioClip clip)
    {
        if (clip != null && SoundEnabler.GetIsSoundEnabled())
        {
            audio.PlayOneShot(clip);
        }
    }

    public void PlayCrashSound()
    {
        playSound(CrashSound);
    }
    public void PlayBlingSound()
    {
        playSound(BlingSound);
    }

    public void PlayBlingSoundLong()
    {
        playSound(BlingSoundLong);
    }

    public void PlayFireWork()
    {
        playSound(FireWorkSound);
    }

    public void PlayGetMedalSound()
    {
        playSound(GetMedalSound);
    }
    public void PlayRepairSound()
    {
        playSound(Repair);
    }
    public void PlayGoalThudSound()
    {
        playSound(GoalThud);
    }

}
