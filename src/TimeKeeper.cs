/*
 * Runs the level timer. Start reads the active level's required time and direction, then sets
 * currentTime to 0 when counting up or to maxTime when counting down. FixedUpdate moves the time
 * only while record is set, refreshes the GUI every step, and crashes a living plane with
 * DeathType.NoTime once the value reaches zero or below. The static methods let other code start,
 * stop, pause, reset and read the timer. StartRecord and PauseTimer leave record unchanged on
 * levels whose required time is zero.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class TimeKeeper : MonoBehaviour
{
		
		public static ObscuredBool record;
		public static ObscuredFloat maxTime = 0f;
		public static ObscuredFloat currentTime;
		
		private static ObscuredBool _countUp;
	
		private void Start ()
		{
				maxTime = GlobalStates.ActiveLevel.TimeRequired;
				_countUp = GlobalStates.ActiveLevel.TimeTickUp;
				if (GlobalStates.ActiveLevel.TimeRequired == 0.0f)
						GUIGame.SetTimeEmpty ();
				if (_countUp)
						currentTime = 0.0f;
				else
						currentTime = maxTime;
				if (maxTime > 0.0f)
						GUIGame.SetTime ();
				else
						GUIGame.SetTimeEmpty ();
		}
	
		private void FixedUpdate ()
		{
				if (record) {
						if (!_countUp)
								currentTime -= 1.0f * Time.deltaTime;
						else
								currentTime += 1.0f * Time.deltaTime;
						
						GUIGame.SetTime ();
						
						if (currentTime <= 0.0f && PlaneController.planeInctance != null && PlaneController.planeInctance.isAlive) {
								PlaneController.planeInctance.latestDeathType = DeathType.NoTime;
								PlaneController.planeInctance.PlaneCrashed (true);
						}
				}
		}
	
		public static void StartRecord ()
		{
				if (GlobalStates.ActiveLevel.TimeRequired != 0f)
						record = true;
		}
	
		public static void StopRecord ()
		{
				record = false;
		}
	
		public static void ResetTimer ()
		{
				if (!_countUp)
						currentTime = maxTime;
				else
						currentTime = 0.0f;
		
				if (GlobalStates.ActiveLevel.TimeRequired > 0f) {
						GUIGame.SetTime ();
						GUIGame.ResetColorStep ();
				}
		}
	
		public static void PauseTimer (bool isRunning)
		{
				if (GlobalStates.ActiveLevel.TimeRequired != 0f)
						record = isRunning;
		}
	
		public static float GetRoundedTime (int digits)
		{
				return Truncate (currentTime, digits);
		}
	
		/// <summary>
		/// Cuts toward zero rather than rounding: 12.3456 with 2 digits becomes 1234.56, truncated
		/// to 1234, then 12.34; -0.016 gives -0.01.
		/// </summary>
		public static float Truncate (float value, int digits)
		{
				double multPow = Math.Pow (10, digits);
				double result = System.Math.Truncate (multPow * value) / multPow;
		
				return (float)result;
		}
}
