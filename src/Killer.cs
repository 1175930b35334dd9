/*
 * Turns each obstacle trigger into a crash with the obstacle's death type. While the plane is
 * being placed by a wrench repair, entering only blocks the throttle through the shared isOnKiller
 * flag. Leaving then either makes the throttle ready or asks for the joystick, depending on
 * whether it is held.
 */
using UnityEngine;
using System.Collections.Generic;

public class Killer : MonoBehaviour
{
    // The plane, placed by a wrench repair, is on an obstacle.
    public static bool isOnKiller;

    // Obstacles of the loaded level.
    public static List<Killer> killerList = new List<Killer>();

    public DeathType deathType = DeathType.Pole;

    void Awake()
    {
        // Drops entries for destroyed obstacles, which Unity's == null reports as null, so the
        // list holds only live ones.
        killerList.RemoveAll(killer => killer == null);
        killerList.Add(this);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        PlaneController plane = PlaneController.planeInctance;

        if (plane == null)
            return;

        if (plane.isUsingWrench)
        {
            isOnKiller = true;
            ThrottleButton.instance.SetThrottleOnObsticle();
        }
        else if (plane.isAlive)
        {
            plane.latestDeathType = deathType;
            plane.PlaneCrashed(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        PlaneController plane = PlaneController.planeInctance;

        if (plane == null || !plane.isUsingWrench)
            return;

        isOnKiller = false;

        if (plane.GetIsPressingJoystick())
            ThrottleButton.instance.SetThrottleIsReady();
        else
            ThrottleButton.instance.SetThrottleNeedToPushJoyStick();
    }
}
