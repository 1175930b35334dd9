/*
 * Returns Unity's per-device unique identifier string.
 */
using UnityEngine;

public class MobileProvider
{
    public static string GetMobileId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
