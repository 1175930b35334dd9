/*
 * Passes text to Unity's Debug.Log only while the private isLogging flag is true.
 */
using UnityEngine;

public class Logger
{
    private static bool isLogging = false;

    public static void Log(string text)
    {
        if (isLogging)
        {
            Debug.Log(text);
        }
    }
}
