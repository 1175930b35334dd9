/*
 * Runs the multiplayer menu scene. On start it chooses between granting the daily wrench, showing
 * a rate prompt, or opening the panel that matches where the player came from, and then refreshes
 * mission progress and the medal label. Button handlers start missions, handle the server's reply
 * to character creation, and send wrench give and collect requests whose callbacks update the
 * wrench count, labels and prefs. All screen changes go through MultiPlayerGUI.instance, which
 * must already be assigned when Start runs. The static flags and the give-wrench counter live on
 * the class, not on the scene object.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class MultiPlayerController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start; SetTriedCreatingCharacterResponse calls back through it.
	/// </summary>
	public static MultiPlayerController multiPlayerController;

	/// <summary>
	/// Read by SetStart to decide which panel opens first.
	/// </summary>
	public static ComingFrom playerComingFrom;

	/// <summary>
	/// Gates CollectWrench: cleared when a request is sent, set again 20 seconds later, and set
	/// true on every Start.
	/// </summary>
	public static ObscuredBool canCollect;
	public static ObscuredBool haveCheckedDaily;
	/// <summary>
	/// When set, Start may grant the daily wrench; CreateGiveWrench clears it so the grant happens
	/// once per setting.
	/// </summary>
	public static ObscuredBool ShowDailyWrenchNextTime;

	/// <summary>
	/// Length of the weekly cycle that the server's day number is folded into in
	/// StartWCMissionResponse.
	/// </summary>
	private static ObscuredInt NumberOfWeeklyLevels = 12;
		
	public bool BackbuttonAndroidEnabled = true;

	/// <summary>
	/// Counts give-wrench requests actually sent; only the 30 second timer armed after the limit
	/// resets it.
	/// </summary>
	private static int giveWrenchTries = 0;

	void Start()
	{
		// Purchases are initialised only while no SKUs are listed, so re-entering the scene does
		// not run Init again.
		if(IAPManager.skusList.Count < 1)
		{
			IAPManager.Init();
		}
		
		/* Daily Wrench or Rate*/
		if(MultiPlayerCharacter.WrenchAmount < 1 && MultiPlayerCharacter.HaveClearedSinglePlayerLevel(5) && UnityEngine.Random.Range(0,3) == 0)
		{
			// The wrench promotion appears only with zero wrenches, single-player level 5 cleared,
			// and Random.Range(0,3) returning 0 out of 0, 1 and 2, about one time in three.
			MultiPlayerGUI.instance.TogglePromoteWrenches(true);
		}
		else
		{
			MultiPlayerGUI.instance.TogglePromoteWrenches(false);
		}
		
		// A pending daily wrench wins over the rate prompt. On the first visit ("FirstWrench" is
		// 0) the flag is only recorded and no wrench is given; after that the wrench is given only
		// when "Tut1" is 1.
		if(ShowDailyWrenchNextTime)
		{
			if(PlayerPrefs.GetInt("FirstWrench") == 0)
			{
				// Sätter knappar osv
				PlayerPrefs.SetInt("FirstWrench", 1);
				SetStart();	
			}
			else if(PlayerPrefs.GetInt("Tut1") == 1)
			{
				// The daily wrench popup turns off every panel itself, so SetStart is not called
				// on this path, nor when the rate prompt is shown.
				CreateGiveWrench();
			}
			else
			{
				SetStart();	
			}
		}
		else if(Rate.TimeForRate())
		{
			MultiPlayerGUI.instance.ShowSmallRate();
		}
		else
		{
			SetStart();	
		}

		
		// Update single player progress
		MultiPlayerGUI.instance.SetSinglePlayerMissionProgress();
		// Set ref
		multiPlayerController = this;
		
		// To collect wrenches
		canCollect = true;
		
		// Enables or disables challenge buttons and their medals from unlocked and cleared ids.
		MultiPlayerGUI.instance.SetMultiPlayerProgress();

		MultiPlayerGUI.instance.SetMedalLabel(MultiPlayerCharacter.GetTotalMedalCount());
	
		
		// A scheduled medal submission runs once here; the flag is cleared and saved right after,
		// so it does not repeat on the next visit.
		if(ObscuredPrefs.GetInt("ScheduleMC") == 1)
		{
			MedalHandler.instance.AddMedal();
			ObscuredPrefs.SetInt("ScheduleMC", 0);
			ObscuredPrefs.Save();
		}
	}

	void Update()
	{
		// On Android the back key arrives as Escape; SetBackbuttonAndroidEnabled can switch this
		// off.
		if(Input.GetKeyDown(KeyCode.Escape) && BackbuttonAndroidEnabled)
		{
			Application.LoadLevel("MenuScene");
		}
	}

	void CreateGiveWrench()
	{
		// The wrench is added and saved before the popup and sound are shown.
		MultiPlayerCharacter.WrenchAmount += 1;
		MultiPlayerCharacter.Save();
		MultiPlayerGUI.instance.CreateDailyFreeWrench();
		SoundPlayer.instance.PlayBlingSoundLong();
		ShowDailyWrenchNextTime = false;
	}

	public void SetStart()
	{
		// mainMenu and singlePlayerGame open the single-player list, multiPlayerGame opens
		// challenges, and any other value leaves the layout untouched.
		if(playerComingFrom == ComingFrom.mainMenu || playerComingFrom == ComingFrom.singlePlayerGame)
		{
			MultiPlayerGUI.instance.SetMultiPlayerChallangesVisability(false);
			MultiPlayerGUI.instance.SetSinglePlayerMissionHolderVisability(true);
			MultiPlayerGUI.instance.SetTopListVisability(false);
			MultiPlayerGUI.instance.SetProfileVisabilty(false);

			MultiPlayerGUI.instance.ToggleTopMenuButtonVisability("single");
		}
		else if(playerComingFrom == ComingFrom.multiPlayerGame)
		{
			MultiPlayerGUI.instance.SetMultiPlayerChallangesVisability(true);
			MultiPlayerGUI.instance.SetSinglePlayerMissionHolderVisability(false);
			MultiPlayerGUI.instance.SetTopListVisability(false);
			MultiPlayerGUI.instance.SetProfileVisabilty(false);
			

			MultiPlayerGUI.instance.ToggleTopMenuButtonVisability("multi");
		}
	}
	
	
	public void SetBackbuttonAndroidEnabled(bool b)
	{
		BackbuttonAndroidEnabled = b;
	}
	
	public void SetTriedCreatingCharacterResponse(string serverResponseString)
	{
		string[] serverResponse = serverResponseString.Split(new char[]{';'});
		
		int code = 0;
		// TryParse leaves code at 0 when the first semicolon-separated field is not a number.
		int.TryParse(serverResponse[0], out code);
		
		if(code == (int)ServerCodes.OK)
		{
			// Lyckades skapa!
			MultiPlayerGUI.instance.HideNamePopUp();
			
			// Name and id are copied from the values the creator stored before sending the
			// request.
			MultiPlayerCharacter.Name = MultiPlayerCharacterCreator.instance.tempName;
			MultiPlayerCharacter.Id = MultiPlayerCharacterCreator.instance.tempId;
			
			MultiPlayerGUI.instance.SetMultiPlayerChallangesVisability(true);
			
			MultiPlayerGUI.instance.topListButton.SetActive(true);
			MultiPlayerGUI.instance.missionHolderSinglePlayerButton.SetActive(true);
			MultiPlayerGUI.instance.missionHolderChallangesButton.SetActive(true);
			
			// A player who already has medals submits them. Each cached list that is empty cannot
			// take the player's entry, so a fast cache reset is scheduled instead.
			if(MultiPlayerCharacter.GetTotalMedalCount() > 0)
			{
				bool shouldInvokeReset = false;
				
				MedalHandler.instance.AddMedal();
				
				if(CachedMedalList.medalEntrysGlobal.Count > 0)
				{
					CachedMedalList.SetMyGlobalEntry();
				}
				else
				{
					shouldInvokeReset = true;
				}
				
				if(CachedMedalList.medalEntrysLocal.Count > 0)
				{
					CachedMedalList.SetMyLocalEntry();
				}
				else
				{
					shouldInvokeReset = true;	
				}
				
				if(shouldInvokeReset)
				{
					MedalListInvoker.instance.StartInvokeToResetCache(CachedMedalList.FastReset);
				}
			}

            // Saves the new name and id.
            MultiPlayerCharacter.Save();
		}
		else if(code == (int)ServerCodes.UsernameExists)
		{
			// Name already exixts
			MultiPlayerGUI.instance.SetNameInputButtonVisbility(true);
			MultiPlayerGUI.instance.SetResponseLabelCharCreation("Pilot name already exists");
			MultiPlayerGUI.instance.nameInput.value = string.Empty;
		}
		
		// Runs for every code, handled or not, so the buttons and back key come back after any
		// reply.
		MultiPlayerGUI.instance.SetBackButtonEnabled(true);
		MultiPlayerGUI.instance.topListButton.GetComponent<UIButton>().isEnabled = true;
		MultiPlayerGUI.instance.profileButton.GetComponent<UIButton>().isEnabled = true;
		MultiPlayerGUI.instance.missionHolderSinglePlayerButton.GetComponent<UIButton>().isEnabled = true;
		
		multiPlayerController.SetBackbuttonAndroidEnabled(true);
	}
	
	public void StartMultiPlayerMission(GameObject missionId)
	{
		// The clicked button's GameObject name is the level id; a button named "12" loads level
		// 12.
		GlobalStates.ActiveLevel = WorldLevelData.GetLevel(int.Parse(missionId.name));
		
		LoadGameScene();
	}
	
	public void StartWCMission()
	{
		MultiPlayerGUI.instance.TurnOffEverything();
		// Panels stay off until the server date string arrives in StartWCMissionResponse.
		TimeGetter.instance.GetDateString(new serverResponse(StartWCMissionResponse));
	}

	private void StartWCMissionResponse(string response)
	{
		// With 12 weekly levels, response "25" gives 25 % 12 = 1, and "24" gives 0, which becomes
		// 12, so the mission is always 1 to 12.
		ObscuredInt currentMission = int.Parse(response) % NumberOfWeeklyLevels;

		if(currentMission == 0)
		{
			currentMission = NumberOfWeeklyLevels;
		}

		// A new weekly mission resets the stored best score for it.
		if(ObscuredPrefs.GetInt("CurrentWc") != currentMission)
		{
			ObscuredPrefs.SetInt("CurrentWc", currentMission);
			ObscuredPrefs.SetInt("BestWc", 0); 
			ObscuredPrefs.Save();
		}

		try
		{
			// Weekly levels use ids 5001 to 5012. If the lookup throws InvalidOperationException,
			// the game scene is not loaded and the update popup is shown.
			GlobalStates.ActiveLevel = WorldLevelData.GetLevel(currentMission + 5000);
			LoadGameScene();
		}
		catch (InvalidOperationException)
		{
			MultiPlayerGUI.instance.TurnOffEverything();
			MultiPlayerGUI.instance.CreateUpdateGame();
		}
	}
	
	public void LoadGameScene()
	{
		Application.LoadLevel("GameScene");
	}
	
	public void CreateNamePop()
	{
		MultiPlayerGUI.instance.SetMultiPlayerChallangesVisability(false);
		MultiPlayerGUI.instance.SetSinglePlayerMissionHolderVisability(false);
		MultiPlayerGUI.instance.SetTopListVisability(false);
		MultiPlayerGUI.instance.SetProfileVisabilty(false);
		MultiPlayerGUI.instance.CreateMultiPlayerNamePopUp();
	}
	
	public void RemoveNamePopUp()
	{
		MultiPlayerGUI.instance.SetMultiPlayerChallangesVisability(false);
		MultiPlayerGUI.instance.SetSinglePlayerMissionHolderVisability(true);
		MultiPlayerGUI.instance.SetTopListVisability(false);
		MultiPlayerGUI.instance.HideNamePopUp();
	}
	
	#region NewStuff--------
	
	public void GiveWrench()
	{
		// Six requests go through; after that each press shows a wait message and restarts a 30
		// second timer, because CancelInvoke drops any pending reset first.
		if(giveWrenchTries < 6)
		{
		
			// TA EMOT ETT NAMN PÅ PILOT
			string pilotName = MultiPlayerGUI.instance.giveWrenchInput.value;
	 		
			string myName;
			myName = MultiPlayerCharacter.Name;
			// A null name stays null, so it never equals the lowercased input.
			myName = myName?.ToLower();
			// "g" is set after a success or a HaveAlreadyGiven reply and blocks further attempts
			// on this device.
			if(ObscuredPrefs.GetInt("g") == 1)
			{
				MultiPlayerGUI.instance.SetResponseLabelGiveAway("You have already done this!");
				MultiPlayerGUI.instance.giveWrenchInput.value = string.Empty;
			}
			else if(pilotName.ToLower() == myName)
			{
				MultiPlayerGUI.instance.SetResponseLabelGiveAway("Cannot give to yourself!");
			}
			else if(pilotName != string.Empty)
			{
				// SKICKA INFO TILL SERVER
				MultiPlayerGUI.instance.SetResponseLabelGiveAway("Checking . . .");
				WrenchGiving.instance.GiveWrenches(pilotName.ToLower(), new serverResponse(ResponseGiveWrench));
				giveWrenchTries++;
			}
		}
		else
		{
			MultiPlayerGUI.instance.SetResponseLabelGiveAway("Wait a little bit . . .");
			CancelInvoke("ResetWrenchTries");
			Invoke("ResetWrenchTries", 30.0f);
		}
	}
	
	private void ResetWrenchTries()
	{
		giveWrenchTries = 0;
	}
	
	public void ResponseGiveWrench(string responseString)
	{
		// The first field is the status code.
		string[] response = ServerConstants.GetResponseStringArray(responseString);
		
		ObscuredInt code = ServerConstants.GetResponseCode(response[0]);
		
		if(code == (int)ServerCodes.OK)
		{
			// Lyckades !!
			MultiPlayerGUI.instance.SetResponseLabelGiveAway("You have recivied 2 wrenches!");
			MultiPlayerGUI.instance.giveWrenchInput.value = string.Empty;
			// On success the sender gets 2 wrenches.
			MultiPlayerCharacter.WrenchAmount += 2;
			MultiPlayerGUI.instance.SetProfileWrench();
			MultiPlayerCharacter.Save();
						
			SoundPlayer.instance.PlayBlingSoundLong();
			
			ObscuredPrefs.SetInt("g", 1);
		}
		else if(code == (int)ServerCodes.HaveAlreadyGiven)
		{
			MultiPlayerGUI.instance.SetResponseLabelGiveAway("You have already done this!");
			MultiPlayerGUI.instance.giveWrenchInput.value = string.Empty;
			ObscuredPrefs.SetInt("g", 1);

		}
		else if(code == (int)ServerCodes.CouldNotFindUser)
		{
			// Error 
			MultiPlayerGUI.instance.SetResponseLabelGiveAway("No user with that name!");
			MultiPlayerGUI.instance.giveWrenchInput.value = string.Empty;
		}
	}
	
	
	
	public void CollectWrench()
	{
		// Collecting requires a named character.
		if(!MultiPlayerCharacter.hasCharacter())
		{
			MultiPlayerGUI.instance.SetCollectLabel("Name your pilot before collecting");
			return;
		}
		
		if(!canCollect)
		{
			MultiPlayerGUI.instance.SetCollectLabel("No wrenches to collect. Invite to get some!");
			return;
		}
		
		// Cleared before the request goes out and restored 20 seconds later whatever the reply,
		// which limits requests to one per 20 seconds.
		canCollect = false;
		
		MultiPlayerGUI.instance.SetCollectLabel("Searching . . .");
		WrenchGiving.instance.CollectWrenches(new serverResponse(ResponseCollectWrench));
		
		Invoke("SetCanCollectTrue", 20.0f);
	}
	
	private void SetCanCollectTrue()
	{
		canCollect = true;
	}
	
	public void ResponseCollectWrench(string responseString)
	{
		string[] response = ServerConstants.GetResponseStringArray(responseString);
		
		ObscuredInt code = ServerConstants.GetResponseCode(response[0]);
		
		if(code == (int)ServerCodes.OK)
		{
			long wrenchesIn = 0;
			// The second field is the wrench count; unparsable text leaves 0, and the value is
			// cast to int before it is added.
			long.TryParse(response[1], out wrenchesIn);
			
			MultiPlayerGUI.instance.SetCollectLabel("You recivied " + wrenchesIn + " wrenches!");
			MultiPlayerCharacter.WrenchAmount += (int)wrenchesIn;
			MultiPlayerGUI.instance.SetProfileWrench();
			
			MultiPlayerCharacter.Save();
			
			SoundPlayer.instance.PlayBlingSoundLong();
		}
		else if(code == (int)ServerCodes.NoDataInServer)
		{
			MultiPlayerGUI.instance.SetCollectLabel("No wrenches to collect. Invite to get some!");
		}
		else if(code == (int)ServerCodes.CouldNotFindUser)
		{
			MultiPlayerGUI.instance.SetCollectLabel("Something went wrong");
		}
	}
	
	#endregion
}
