/*
 * Starts the toolkit's speed-hack detector when the object starts and, on detection, writes the
 * speed-hack code into the player record.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.Detectors;



public class SpeedHackingFlager : MonoBehaviour
{
	private void Start()
	{
		//speed hack偵測啟動
		SpeedHackDetector.StartDetection(new Action(OnSpeedHackDetected));
	}

	private void OnSpeedHackDetected()
	{
		//回報偵測到speed hack
		CheatCheck.AddSpeedHackFlag();
	}

	private void OnInjectionDetected()
	{
	}
}
