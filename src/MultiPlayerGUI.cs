/*
 * Holds the multiplayer menu's UI references and switches between its panels: the single-player
 * list, challenges, top lists and profile. Top menu buttons are disabled for the panel that is
 * open. Popups for naming, the daily wrench, rating and updating are built from Resources prefabs,
 * and some take over the panels' input fields and labels. Top lists come from CachedMedalList when
 * it is flagged as cached; otherwise they are requested from a server, and the callback fills the
 * list, marks the cache valid and schedules its reset. Other scripts reach all of this through the
 * static instance set in Start.
 */
using UnityEngine;
using System.Collections.Generic;


public class MultiPlayerGUI : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Start; every caller uses this rather than holding its own reference.
	/// </summary>
	public static MultiPlayerGUI instance;
	
	public GameObject uiRoot;
	
	/// <summary>
	/// nameInput, nameInputButton and responseLabelCreateCharacter are replaced by children of the
	/// name popup when that popup is created.
	/// </summary>
	public UIInput nameInput;
	public UIInput giveWrenchInput;
	
	public GameObject nameInputButton;
	/// <summary>
	/// Unity objects compare equal to null once destroyed, so after HideNamePopUp a later call
	/// builds a fresh popup.
	/// </summary>
	private GameObject createNamePopUp;
	
	public GameObject UpdateGameObject;
	public GameObject GUIChallanges;
	public GameObject SmallRate;
	public GameObject GUIChallangesMissionHolder;
	public GameObject GUISinglePlayer;
	public GameObject GUIProfile;
	public GameObject topLists;
	
	public GameObject missionHolderChallangesButton;
	public GameObject missionHolderSinglePlayerButton;
	public GameObject topListButton;
	public GameObject profileButton;
	public GUITopList guiToplist;
	
	public GameObject ButtonGlobalList;
	public GameObject ButtonLocalList;
	public GameObject ButtonTeamList;
	
	public GameObject MedalInTopList;
	public GameObject TrophyInMedalList;
	
	public GameObject langExplaination;
	
	public UIButton backButton;
	
	private GameObject DailyFreeWrench;
	
	public UILabel medalCount;
	
	public UILabel listTopLabel;
	
	public UILabel responseLabelGiveAway;
	public UILabel collectLabel;
	public UILabel responseLabelCreateCharacter;
	
	public UILabel nameProfile;
	public UILabel teamProfile;
	public UILabel coworkProfile;
	public UILabel wrenchesProfile;
	
	public UILabel promoteWrenchesLabel;
	
	void Start()
	{
		instance = this;
	}
	
	public void CreateMultiPlayerNamePopUp()
	{
		// Only one name popup exists at a time; repeated calls do nothing.
		if(createNamePopUp == null)
		{
			createNamePopUp = Instantiate(Resources.Load("GUICreateCharacter")) as GameObject;
			// Parented under uiRoot so it renders within this UI, with its scale set to 1.
			createNamePopUp.transform.parent = uiRoot.transform;
			createNamePopUp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			createNamePopUp.transform.localPosition = new Vector3(1.0f, 1.0f, 1.0f);
			
			// Searches direct children only, matching "NameInput", "ButtonOkName" and "rlab" by
			// exact name.
			foreach(Transform child in createNamePopUp.transform)
			{
				if(child.name == "NameInput")
				{
					nameInput = child.GetComponent<UIInput>();
				}
				else if(child.name == "ButtonOkName")
				{
					nameInputButton = child.gameObject;
				}
				else if(child.name == "rlab")
				{
					responseLabelCreateCharacter = child.GetComponent<UILabel>();
				}
			}
		}
	}
	
	public void SetResponseLabelCharCreation(string text)
	{
		responseLabelCreateCharacter.text = text;
	}
	
	public void SetMedalLabel(int count)
	{
		medalCount.text = count.ToString();
	}

	public void SetBackButtonEnabled(bool IsEnabled)
	{
		backButton.isEnabled = IsEnabled;
	}
	
	public void CreateDailyFreeWrench()
	{
		if(DailyFreeWrench == null)
		{
			DailyFreeWrench = Instantiate(Resources.Load("GUIDailyWrench")) as GameObject;
			// Starts 1320 units to the left and slides to the origin over 0.8 seconds.
			DailyFreeWrench.transform.localPosition = new Vector3(-1320.0f, 0.0f, 0.0f);
			TweenPosition.Begin(DailyFreeWrench, 0.8f, new Vector3(0.0f, 0.0f, 0.0f));
		
			// Panels and top buttons stay off until DestroyDailyFreeWrench restores them.
			TurnOffEverything();
			
			// The "RatePart" child is hidden when the "Rate" pref is 1 or on the first popup ever.
			// Setting "FirstPopUp" here means the rate part shows from the second popup on, unless
			// "Rate" is 1.
			if(PlayerPrefs.GetInt("Rate") == 1 || PlayerPrefs.GetInt("FirstPopUp", 0) == 0)
			{
				PlayerPrefs.SetInt("FirstPopUp", 1);
				//hide rate
				foreach(Transform child in DailyFreeWrench.transform)
				{
					if(child.name == "RatePart")
					{
						child.gameObject.SetActive(false);
					}
				}	
			}
		}
	}
	
	public void DestroyDailyFreeWrench()
	{
		// Restores the single-player panel and re-enables three top buttons that TurnOffEverything
		// disabled.
		Destroy(DailyFreeWrench);
		
		SetSinglePlayerMissionHolderVisability(true);
		profileButton.GetComponent<UIButton>().isEnabled = true;
		missionHolderChallangesButton.GetComponent<UIButton>().isEnabled = true;
		topListButton.GetComponent<UIButton>().isEnabled = true;
	}
	
	public void ShowSmallRate()
	{
		TurnOffEverything();

		// The new instance replaces whatever SmallRate referred to; DestroySmallRate removes it.
		SmallRate = Instantiate(Resources.Load("SmallRate")) as GameObject;
	}
	
	public void DestroySmallRate()
	{
		// Restores the same panel and buttons as DestroyDailyFreeWrench.
		Destroy(SmallRate);
		
		SetSinglePlayerMissionHolderVisability(true);
		profileButton.GetComponent<UIButton>().isEnabled = true;
		missionHolderChallangesButton.GetComponent<UIButton>().isEnabled = true;
		topListButton.GetComponent<UIButton>().isEnabled = true;
	}
	
	public void HideNamePopUp()
	{
		if(createNamePopUp != null)
		{
			Destroy(createNamePopUp);
		}
	}
	
	public void SetNameInputButtonVisbility(bool isActive)
	{
		// The button exists only after the name popup has been created.
		if(nameInputButton != null)
		{
			nameInputButton.SetActive(isActive);
		}
	}
	
	public void SetResponseLabelGiveAway(string text)
	{
		responseLabelGiveAway.text = text;
	}
	
	public void SetCollectLabel(string text)
	{
		collectLabel.text = text;
	}
	
	public void TogglePromoteWrenches(bool isVisible)
	{
		promoteWrenchesLabel.gameObject.SetActive(isVisible);
	}
	
	public void SetProfileName()
	{
		// A null value shows "-".
		if(MultiPlayerCharacter.Name != null)
		{
			nameProfile.text = "Name: " + MultiPlayerCharacter.Name;
		}
		else
		{
			nameProfile.text = "Name: -";
		}
	}
	
	public void SetTeamName()
	{
		if(MultiPlayerCharacter.TeamName != null)
		{
			teamProfile.text = "Team: " + MultiPlayerCharacter.TeamName;
		}
		else
		{
			teamProfile.text = "Team: -";
		}
	}
	
	public void SetCoworkName()
	{
		if(MultiPlayerCharacter.FriendName != null)
		{
			coworkProfile.text = "Teammate: " + MultiPlayerCharacter.FriendName;
		}
		else
		{
			coworkProfile.text = "Teammate: -";
		}
	}
	
	public void SetProfileWrench()
	{
		wrenchesProfile.text = MultiPlayerCharacter.WrenchAmount.ToString();
	}
	
	public void SetMultiPlayerChallangesVisability(bool isVisible)
	{
		GUIChallanges.SetActive(isVisible);
	}
	
	public void SetSinglePlayerMissionHolderVisability(bool isVisible)
	{
		GUISinglePlayer.SetActive(isVisible);
	}

	public void SetTopListVisability(bool isVisible)
	{
		topLists.SetActive(isVisible);
	}
	
	public void SetProfileVisabilty(bool isVisible)
	{
		// Hiding clears the give-away and collect labels and the input so the next visit starts
		// blank; showing refreshes name, wrenches, team and teammate from MultiPlayerCharacter.
		if(isVisible == false)
		{
			instance.SetResponseLabelGiveAway(string.Empty);
			instance.SetCollectLabel(string.Empty);
			giveWrenchInput.value = string.Empty;
		}
		else
		{
			SetProfileName();
			SetProfileWrench();
			SetTeamName();
			SetCoworkName();
		}
		
		GUIProfile.SetActive(isVisible);
	}

	public void CreateUpdateGame()
	{
		UpdateGameObject = Instantiate(Resources.Load("GUIUpdate")) as GameObject;
	}

	public void DestroyUpdateGame()
	{
		Destroy(UpdateGameObject);
	}
	
	public void SetMultiPlayerProgress()
	{
		// Each child of the holder must be named by its integer mission id. Locked missions are
		// disabled with a fully transparent medal. Unlocked ones are enabled, and the medal
		// becomes opaque only if cleared, so an unlocked but uncleared mission keeps its current
		// medal alpha.
		List<int> unlockedIDList = MultiPlayerCharacter.GetIdListUnlockedMultiplayerMissions();
		List<int> clearedIDList  = MultiPlayerCharacter.GetIdListClearedMultiplayerMissions();
		
		foreach(Transform child in GUIChallangesMissionHolder.transform)
		{
			int missionID = int.Parse(child.name);
			
			if(!unlockedIDList.Contains(missionID))
			{
				child.GetComponent<UIButton>().isEnabled = false;
				child.FindChild("finishiedMedal").GetComponent<UISprite>().color = new Color32(255, 255, 255, 0);
			}
			else
			{
				child.GetComponent<UIButton>().isEnabled = true;
				
				if(clearedIDList.Contains(missionID))
				{
					child.FindChild("finishiedMedal").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				}
			}
		}
	}
	
	public void SetSinglePlayerMissionProgress()
	{
		List<int> unlockedIDList = MultiPlayerCharacter.GetIdListUnlockedSingleMissions();
		List<int> clearedIDList = MultiPlayerCharacter.GetIdListClearedSingleMissions();
		
		// Same rule as SetMultiPlayerProgress, applied to the "MissionHolder" child of the
		// single-player panel.
		Transform missionHolder = GUISinglePlayer.transform.FindChild("MissionHolder");
		
		foreach(Transform child in missionHolder)
		{
			int missionID = int.Parse(child.name);

			if(!unlockedIDList.Contains(missionID))
			{
				child.FindChild("finishiedMedal").GetComponent<UISprite>().color = new Color32(255, 255, 255, 0);
				child.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				child.GetComponent<UIButton>().isEnabled = true;
				
				if(clearedIDList.Contains(missionID))
				{
					child.FindChild("finishiedMedal").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
				}
			}
		}
	}
	
	/// <summary>
	/// Hides all four panels and disables the four top buttons and the back button. Used before
	/// popups and while waiting on the server.
	/// </summary>
	public void TurnOffEverything()
	{
		SetMultiPlayerChallangesVisability(false);
		SetTopListVisability(false);
		SetSinglePlayerMissionHolderVisability(false);
		SetProfileVisabilty(false);
		
		missionHolderSinglePlayerButton.GetComponent<UIButton>().isEnabled = false;
		missionHolderChallangesButton.GetComponent<UIButton>().isEnabled = false;
		topListButton.GetComponent<UIButton>().isEnabled = false;
		profileButton.GetComponent<UIButton>().isEnabled = false;
		
		SetBackButtonEnabled(false);
	}
	
	public void ToogleMultiPlayerCategories(GameObject button)
	{
		// Routes by the clicked button's GameObject name.
		ToogleMultiPlayerCategories(button.name);
	}
	
	public void ToogleMultiPlayerCategories(string s)
	{
		// Unknown names change nothing. The top list button always opens the global medal list.
		switch(s)
		{
		case "ButtonChallanges":
			SetMultiPlayerChallangesVisability(true);
			SetTopListVisability(false);
			SetSinglePlayerMissionHolderVisability(false);
			SetProfileVisabilty(false);
			ToggleTopMenuButtonVisability("multi");
			break;
			
		case "ButtonSinglePlayer":
			SetMultiPlayerChallangesVisability(false);
			SetTopListVisability(false);
			SetProfileVisabilty(false);
			SetSinglePlayerMissionHolderVisability(true);
			ToggleTopMenuButtonVisability("single");
			break;
			
		case "ButtonTopList":
			SetMultiPlayerChallangesVisability(false);
			SetTopListVisability(true);
			SetSinglePlayerMissionHolderVisability(false);
			SetProfileVisabilty(false);
			ToggleTopMenuButtonVisability("leaderboard");
			ResetLabels();
			SetTopList(true, false);
			break;
			
		case "Profile":
			SetMultiPlayerChallangesVisability(false);
			SetTopListVisability(false);
			SetSinglePlayerMissionHolderVisability(false);
			SetProfileVisabilty(true);
			ToggleTopMenuButtonVisability("profile"); 
			break;
		}
	}
	
	/// <summary>
	/// Three combinations are handled: global, local, and global world cup. The pressed list's
	/// button is disabled and the other two are enabled, while isGlobal false with isWorldCup true
	/// changes nothing.
	/// </summary>
	public void SetTopList(bool isGlobal, bool isWorldCup)
	{
		if(isGlobal && !isWorldCup)
		{
			MedalInTopList.SetActive(true);
			TrophyInMedalList.SetActive(false);
			
			ButtonGlobalList.GetComponent<UIButton>().isEnabled = false;
			ButtonLocalList.GetComponent<UIButton>().isEnabled = true;
			ButtonTeamList.GetComponent<UIButton>().isEnabled = true;
			
			// Without a valid cache, the global list is requested and GetTopListNotCached fills
			// it; otherwise the cached entries are shown straight away.
			if(!CachedMedalList.useCachedListGlobal)
			{
				MedalHandler.instance.GetMedals(new serverResponse(instance.GetTopListNotCached), false);
				
				Logger.Log("Non cahced global");
			}
			else
			{
				guiToplist.SetTopList(CachedMedalList.medalEntrysGlobal, true, false);
				
				Logger.Log("Cahced global");
			}
			
			listTopLabel.text = "World Ranking";
		}
		else if(!isGlobal && !isWorldCup)
		{
			MedalInTopList.SetActive(true);
			TrophyInMedalList.SetActive(false);
			
			ButtonGlobalList.GetComponent<UIButton>().isEnabled = true;
			ButtonLocalList.GetComponent<UIButton>().isEnabled = false;
			ButtonTeamList.GetComponent<UIButton>().isEnabled = true;
			
			if(!CachedMedalList.useCachedListLocal)
			{
				MedalHandler.instance.GetMedals(new serverResponse(instance.GetTopListLocalNotCached), true);
				
				Logger.Log("Non cahced local");
			}
			else
			{
				guiToplist.SetTopList(CachedMedalList.medalEntrysLocal, false, false);
				
				Logger.Log("Cahced Local");
			}		
			
			// English gets its own label; any other language is shown as "<language> Ranking".
			if(MultiPlayerCharacter.Language == "English")
			{
				listTopLabel.text = "US & English speaking";
			}
			else
			{
				listTopLabel.text = MultiPlayerCharacter.Language + " Ranking";
			}
		}
		else if(isGlobal && isWorldCup)
		{
			MedalInTopList.SetActive(false);
			TrophyInMedalList.SetActive(true);
			
			ButtonGlobalList.GetComponent<UIButton>().isEnabled = true;
			ButtonLocalList.GetComponent<UIButton>().isEnabled = true;
			ButtonTeamList.GetComponent<UIButton>().isEnabled = false;

			// The world cup leaderboard comes from WorldCupServer, and GetTeamTopListNotCached
			// handles the reply.
			if(!CachedMedalList.useCachedListTorunament)
			{
				WorldCupServer.instance.GetLeaderboard(new serverResponse(instance.GetTeamTopListNotCached));
				
				Logger.Log("Non cahced WC");
			}
			else
			{
				guiToplist.SetTopList(CachedMedalList.tournamentList, true, true);
				
				Logger.Log("Cahced WC");
			}
			
			listTopLabel.text = "Weekly World Cup";
		}
	}
	
	public void ToggleTopMenuButtonVisability(string menu)
	{
		// The profileButton is not touched here; "profile" enables all three other buttons and
		// unknown values change nothing.
		switch(menu)
		{
		case "multi":
			missionHolderSinglePlayerButton.GetComponent<UIButton>().isEnabled = true;
			missionHolderChallangesButton.GetComponent<UIButton>().isEnabled = false;
			topListButton.GetComponent<UIButton>().isEnabled = true;

			break;
			
		case "single":
			missionHolderSinglePlayerButton.GetComponent<UIButton>().isEnabled = false;
			missionHolderChallangesButton.GetComponent<UIButton>().isEnabled = true;
			topListButton.GetComponent<UIButton>().isEnabled = true;
			break;
			
		case "leaderboard":
			missionHolderSinglePlayerButton.GetComponent<UIButton>().isEnabled = true;
			missionHolderChallangesButton.GetComponent<UIButton>().isEnabled = true;
			topListButton.GetComponent<UIButton>().isEnabled = false;
			break;
			
		case "profile":
			missionHolderSinglePlayerButton.GetComponent<UIButton>().isEnabled = true;
			missionHolderChallangesButton.GetComponent<UIButton>().isEnabled = true;
			topListButton.GetComponent<UIButton>().isEnabled = true;
			break;
		}
	}
	
	public void GetTeamTopListNotCached(string serverResponse)
	{
		// The list is built from the reply together with the cached tournament list. The cache is
		// flagged valid before a slow reset is scheduled, so the next visits reuse it until that
		// reset runs.
		TournamentList newList = new TournamentList(serverResponse, CachedMedalList.tournamentList);
		
		guiToplist.SetTopList(newList.MedalEntrys, true, true);
		CachedMedalList.useCachedListTorunament = true;
		MedalListInvoker.instance.StartInvokeToResetCacheTournament(CachedMedalList.SlowReset);
	}
	
	public void GetTopListNotCached(string serverResponse)
	{
		// Same flow as the tournament callback, using the global medal cache and the shared reset
		// timer.
		MedalList newList = new MedalList(serverResponse, CachedMedalList.medalEntrysGlobal);
		
		guiToplist.SetTopList(newList.MedalEntrys, true, false);
		CachedMedalList.useCachedListGlobal = true;
		MedalListInvoker.instance.StartInvokeToResetCache(CachedMedalList.SlowReset);
	}
	
	public void GetTopListLocalNotCached(string serverResponse)
	{
		// Same flow, using the local medal cache.
		MedalList newList = new MedalList(serverResponse, CachedMedalList.medalEntrysLocal);
		
		guiToplist.SetTopList(newList.MedalEntrys, false, false);
		CachedMedalList.useCachedListLocal = true;
		MedalListInvoker.instance.StartInvokeToResetCache(CachedMedalList.SlowReset);
	}
	
	public void ResetLabels()
	{
		guiToplist.ResetLabels();
	}
	
	public void SetLangExplaintaion(bool isVisible)
	{
		langExplaination.SetActive(isVisible);
	}
	
	#region Missions
	public void StartMission(GameObject missionId)
	{
		// Same parsing as StartMultiPlayerMission, but it loads GameScene directly.
		GlobalStates.ActiveLevel = WorldLevelData.GetLevel((int.Parse(missionId.name)));
		Application.LoadLevel("GameScene");
	}
	
	#endregion
}
