/*
 * Extension helpers: one returns the product of two random seven-digit draws as a long, and the
 * other capitalizes a string's first character.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

public static class ExtensionMethods
{
    public static long NextInt64(this System.Random rnd)
    {
        ObscuredLong obscuredLong = rnd.Next(1000000, 9999999);
        // Next's upper bound is exclusive, so each factor is 1000000 to 9999998, and the product
        // is at least 10^12 and below 10^14.
        obscuredLong = obscuredLong * rnd.Next(1000000, 9999999);
        return obscuredLong;
    }

    public static string ToUpperFirstLetter(this string source)
    {
        // Null or empty input returns an empty string instead of failing on letters[0].
        if (string.IsNullOrEmpty(source))
            return string.Empty;
        char[] letters = source.ToCharArray();
        letters[0] = char.ToUpper(letters[0]);
        return new string(letters);
    }
}
