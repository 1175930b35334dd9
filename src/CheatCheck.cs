/*
 * Keeps obscured copies of the plane's throttle settings and of registered y values, and compares
 * live values against them; any mismatch writes a numeric code into the player record.
 * SetCheatData must run before CheckDataLight, and SetEnemy must register a y before CheckData
 * receives it, or a mismatch is reported. The code is stored in the WorldCup field or the general
 * field, depending on the active level type.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class CheatCheck
{
	public static ObscuredFloat throttleAccelerationSafe;
	
	public static ObscuredFloat throttleDeaccelerationSafe;
	
	public static ObscuredFloat maxThrottleSafe;
	
	private static ObscuredFloat lowThrottleThresholdSafe;
	
	private static ObscuredFloat lowThrottleSpeedSafe;
	
	public static List<ObscuredFloat> listYenemy = new List<ObscuredFloat>();
	
	public static void SetCheatData()
	{
		throttleAccelerationSafe = PlaneController.planeInctance.throttleAcceleration;
		throttleDeaccelerationSafe = PlaneController.planeInctance.throttleDeacceleration;
		maxThrottleSafe = PlaneController.planeInctance.maxThrottle;
		lowThrottleThresholdSafe = PlaneController.planeInctance.lowThrottleThreshold;
		lowThrottleSpeedSafe = PlaneController.planeInctance.lowThrottleSpeed;
	}
	
	public static void SetEnemy(float y)
	{
		listYenemy.Add(y);
	}
	
	public static void CheckData(float y)
	{
		// The float argument must equal one of the values added through SetEnemy; an unregistered
		// value raises the flag.
		if (!listYenemy.Contains(y))
		{
			AddDataFlag();
		}
	}
	
	public static void CheckDataLight()
	{
		// The else-if chain reports at most one mismatch per call, the first one in this order.
		if (throttleAccelerationSafe != PlaneController.planeInctance.throttleAcceleration)
		{
			AddLightDataFlag("1");
		}
		else if (throttleDeaccelerationSafe != PlaneController.planeInctance.throttleDeacceleration)
		{
			AddLightDataFlag("2");
		}
		else if (maxThrottleSafe != PlaneController.planeInctance.maxThrottle)
		{
			AddLightDataFlag("3");
		}
		else if (lowThrottleThresholdSafe != PlaneController.planeInctance.lowThrottleThreshold)
		{
			AddLightDataFlag("4");
		}
		else if (lowThrottleSpeedSafe != PlaneController.planeInctance.lowThrottleSpeed)
		{
			AddLightDataFlag("5");
		}
	}
	
	public static void AddEnemyRateFlag()
	{
		AddFlagToCharacter(10);
	}
	
	public static void AddGoalIdFlag()
	{
		AddFlagToCharacter(20);
	}
	
	public static void AddLightDataFlag(string mismatchedSetting)
	{
		AddFlagToCharacter(30);
	}
	
	public static void AddDataFlag()
	{
		AddFlagToCharacter(40);
	}
	
	public static void AddEnemySpeedFlag()
	{
		AddFlagToCharacter(50);
	}
	
	public static void AddSpeedHackFlag()
	{
		AddFlagToCharacter(60);
	}
	
	public static void AddDllInjectFlag()
	{
		AddFlagToCharacter(70);
	}
	
	private static void AddFlagToCharacter(int code)
	{
		
		// Each flag overwrites the stored code rather than adding to it, so only the latest code
		// is kept.
		if (GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
		{
			MultiPlayerCharacter.CCodeWC = code;
		}
		else
		{
			MultiPlayerCharacter.CCode = code;
		}
	}
}
