/*
 * Drives the in-race HUD and the end-of-race overlays for one scene. Awake looks up the shared
 * controls, then builds only the level-cleared panel for the active mode from a Resources prefab.
 * Every widget it finds goes into a static field, so other game code can call the static setters
 * without holding a reference. The level-cleared, died, add-friend and remove-friend panels are
 * instantiated under this object the first time they are needed and afterwards only switched on
 * and off. The finish screens run as coroutines that grow the medal, fire four particle systems in
 * turn, and only then reveal the after-game buttons. Each static setter assumes that Awake, and
 * the Create method that finds its widget, has already run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static fields keep their values across scene loads, but a destroyed Unity object compares equal
/// to null, so the null checks on the cached panels also pass once a previous scene's panel has
/// been destroyed.
/// </summary>
public class GUIGame : MonoBehaviour 
{
	/// <summary>
	/// Holds whichever level-cleared prefab the current mode loaded, single-player or multiplayer;
	/// CreateGUIWorldCup does not assign it.
	/// </summary>
	private static GameObject LevelClearedGUI;
	private static GameObject GUIDiedSP;
	private static GameObject AddFriend;
	private static GameObject RemoveFriendButton;
	private static GameObject RemoveFriend;
	private static GameObject PlayButtonAfterGame;
	private static GameObject MenuButtonAfterGame;
	private static GameObject MenuButtonDied; 
	private static GameObject AddFriendButton;
	/// <summary>
	/// Repair button on the died panel; CreateGUIDiedSP enables or disables it according to the
	/// remaining time and the wrench uses left in this run.
	/// </summary>
	private static GameObject wrenchButton;
	private static UIButton RestartButton;
	private static GameObject gainedWrench;
	private static GameObject BuyWrenchButton;
	private static UITexture joystickTexture;
	private static GameObject throttleGameObject;
	private static UIToggle checkBoxKeepSpeed;

	static UILabel timeLabel;
	static UILabel serverResponseLabel;
	static UILabel timeToBeatLabel;
	static UILabel yourBestTime;
	static UILabel friendTime;
	static UILabel friendName;
	static UILabel addFriendLabelResult;
	static UISprite medal;
	static UILabel funnyCommentText;
	static UILabel levelClearedText;
	static UILabel totTime;
	static UILabel wrenchAmountLabel;
	static UILabel miscLabel;
	static UILabel lapsLabel;
	static UILabel wrenchLabel;
	static UILabel loadingMultiplayer;
	/// <summary>
	/// Unlike the static widgets, this label is set on the component itself rather than found by
	/// name, and it is written only in world cup levels.
	/// </summary>
	public UILabel poleCountLabel;

	static ParticleSystem fireWork1;
	static ParticleSystem fireWork2;
	static ParticleSystem fireWork3;
	static ParticleSystem fireWork4;

	public static UIInput friendsNameLabel;
	
	/// <summary>
	/// Mirrors the last value passed to either level-cleared toggle, so it tracks the panel and not
	/// the died screen.
	/// </summary>
	public static bool isShowingGUI;
	public static GUIGame instance;
	public static bool showMpMedalAnim;
	/// <summary>
	/// Read only by SetTotTime; nothing here clears it, so entries stay until other code removes
	/// them.
	/// </summary>
	public static List<float> tempTimes = new List<float>(); 

	/// <summary>
	/// 0 means the clock is still white, 1 means it has turned pink below 8 seconds, and 2 means it
	/// has turned red below 4; ResetColorStep returns it to 0.
	/// </summary>
	private static int timeColorStep = 0;

	/// <summary>
	/// The lookups come first because the two toggles called next use them. GameObject.Find only
	/// returns active objects, so these controls must be active in the scene when Awake runs.
	/// </summary>
	void Awake()
	{
		instance = this;
		BuyWrenchButton = GameObject.Find("BuyWrenches");
		joystickTexture = GameObject.Find("JoystickLeft").transform.GetChild(0).GetComponent<UITexture>();
		throttleGameObject = GameObject.Find("ParentThrottle");
		checkBoxKeepSpeed = GameObject.Find("KeepSpeedCheckBox").GetComponent<UIToggle>();
		miscLabel = GameObject.Find("miscLabel").GetComponent<UILabel>();
		lapsLabel = GameObject.Find("lapslabel").GetComponent<UILabel>();

		// Hiding skips the isGuiSet check in ToggleBuyWrenchBUtton, so this call always reaches
		// SetActive.
		ToggleBuyWrenchBUtton(false);
		ToogleCheckBoxKeepSpeed(false);
		// GUIIAP is set up here so that later calls which show the buy button can pass its
		// isGuiSet check.
		GUIIAP.SetInstance();
		GUIIAP.instance.SetGuiIAP(IAPManager.skusList);
		
		// Only one mode's panel is built, so the fields belonging to the other modes keep whatever
		// an earlier scene left in them.
		if(GlobalStates.ActiveLevel.LevelType == LevelType.SinglePlayer)
		{
			CreateGUI();
		}
		else if(GlobalStates.ActiveLevel.LevelType == LevelType.MultiPlayer)
		{
			CreateGUIMultiPlayer();
		}
		else if(GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
		{
			CreateGUIWorldCup();
		}
		// The same Laps > 1 gate controls SetLapsText and SetLapsToZero, so single-lap levels
		// leave both laps labels untouched.
		if(GlobalStates.ActiveLevel.Laps > 1)
			GameObject.Find("lapsTopLabel").GetComponent<UILabel>().text = "laps";
	}

	/// <summary>
	/// Passes the checkbox's current value to the plane, so it must run after the toggle has taken
	/// its new value.
	/// </summary>
	public void ToogleFlame()
	{
		PlaneController.planeInctance.ToogleFlame(checkBoxKeepSpeed.value);
	}

	/// <summary>
	/// World cup levels have no panel and only set the flag; the other two modes also switch the
	/// panel and update their medal and buttons.
	/// </summary>
	public static void ToogleLevelClearedGui(bool isShowing)
	{
		if(LevelClearedGUI != null)
			LevelClearedGUI.SetActive(isShowing);
		if(GlobalStates.ActiveLevel.LevelType == LevelType.SinglePlayer)
		{
			SetAfterGameGUISP(isShowing);
		}
		else if(GlobalStates.ActiveLevel.LevelType == LevelType.MultiPlayer)
		{
			SetAfterGameGUIMP(isShowing);
		}

		isShowingGUI = isShowing;
	}

	public static void ToogleCheckBoxKeepSpeed(bool isActive)
	{
		checkBoxKeepSpeed.gameObject.SetActive(isActive);
	}

	public static bool IsSpeedOn()
	{
		return checkBoxKeepSpeed.value;
	}

	public static void SetLapsText()
	{
		if(GlobalStates.ActiveLevel.Laps > 1)
			lapsLabel.text = PlaneController.planeInctance.laps.ToString();
	}

	public void SetPoleCountLabel(string s)
	{
		if (GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
		{
			poleCountLabel.text = s;
		}
	}

	public static void SetLapsToZero()
	{
		if(GlobalStates.ActiveLevel.Laps > 1)
			lapsLabel.text = "0";
	}

	/// <summary>
	/// Sums every entry and shows the raw float: 12.5 and 14.25 give "26.75", and an empty list
	/// gives "0". totTime is found only in CreateGUIMultiPlayer.
	/// </summary>
	public static void SetTotTime()
	{
		float temp = 0;
		foreach(var time in tempTimes)
		{
			temp += time;
		}
		totTime.text = temp.ToString();
	}

	/// <summary>
	/// When shown, the menu button slides down. If the level is not yet cleared, the medal stays
	/// tiny because this path does not start the animation. A level that was already cleared shows
	/// the full medal at once, with no wrench reward.
	/// </summary>
	public static void SetAfterGameGUIMP(bool isShowing)
	{
		if(isShowing)
		{
			TweenMenuButtonDown();
			if(!MultiPlayerCharacter.HaveClearedMultiPlayerLevel(GlobalStates.ActiveLevel.Id))
			{
				SetMultiPlayerGuiToSmall();
			}
			else
			{
				medal.transform.localScale = new Vector3(1f, 1f, 1f);
				gainedWrench.SetActive(false);
				PlayButtonAfterGame.SetActive(true);
			}
		}
		else
		{
			SetMultiPlayerGuiToSmall();
		}
	}

	private static void SetMultiPlayerGuiToSmall()
	{
		// Scaling to 0.001 rather than deactivating keeps the medal active, so TweenScale can
		// later grow it back to 1.
		medal.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		PlayButtonAfterGame.SetActive(true);
	}
	
	/// <summary>
	/// A first clear hands over to the coroutine, which reveals the buttons when it finishes. A
	/// repeat clear shows the full medal and both buttons at once, without the wrench reward.
	/// </summary>
	private static void SetAfterGameGUISP(bool isShowing)
	{
		if(isShowing)
		{
			if(!MultiPlayerCharacter.HaveClearedSinglePlayerLevel(GlobalStates.ActiveLevel.Id))
			{
				instance.CorutineStarter(LevelType.SinglePlayer);
			}
			else
			{
				gainedWrench.SetActive(false);
				medal.transform.localScale = new Vector3(1f, 1f, 1f);
				PlayButtonAfterGame.SetActive(true);
				MenuButtonAfterGame.SetActive(true);
			}
		}
		else
		{
			medal.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
			PlayButtonAfterGame.SetActive(false);
			MenuButtonAfterGame.SetActive(false);
		}
	}
	/// <summary>
	/// Coroutines are started by name, so the strings must match the method names exactly, and the
	/// same names can be used with StopCoroutine.
	/// </summary>
	public void CorutineStarter(LevelType lt)
	{
		if(lt == LevelType.SinglePlayer)
		{
			StartCoroutine("AfterGameAnim");
		}
		else if(lt == LevelType.MultiPlayer)
		{
			StartCoroutine("AfterGameAnimMP");
		}
	}
	
	/// <summary>
	/// Timeline from the start: the medal begins its 2 s grow at 0 s, the title moves and firework
	/// 1 fires at 1 s, fireworks 2 and 3 follow at 1.4 s and 1.8 s, firework 4 and the wrench
	/// reward come at 2.2 s, and the buttons appear at 3.3 s. WaitForSeconds uses scaled time, so a
	/// time scale of zero stalls this sequence.
	/// </summary>
	public IEnumerator AfterGameAnim()
	{
		SoundPlayer.instance.PlayGetMedalSound();
		TweenScale.Begin(medal.gameObject, 2f, new Vector3(1f, 1f, 1f));
		yield return new WaitForSeconds(1f);
		
		TweenPosition.Begin(levelClearedText.gameObject, 1f, new Vector3(0f,222f,0f));
		fireWork1.Play();
		SoundPlayer.instance.PlayFireWork();
		yield return new WaitForSeconds(.4f);
		
		fireWork2.Play();
		SoundPlayer.instance.PlayFireWork();
		yield return new WaitForSeconds(.4f);	
		
		fireWork3.Play();
		SoundPlayer.instance.PlayFireWork();
		yield return new WaitForSeconds(.4f);
		
		fireWork4.Play();
		SoundPlayer.instance.PlayFireWork();
		gainedWrench.gameObject.SetActive(true);
		TweenScale.Begin(gainedWrench.gameObject, 2f, new Vector3(1f, 1f, 1f));
		yield return new WaitForSeconds(1.1f);
		
		PlayButtonAfterGame.SetActive(true);
		MenuButtonAfterGame.SetActive(true);
	}
	
	/// <summary>
	/// Same sequence after an extra one-second lead, with no firework sounds and a different title
	/// position. Only the play-again button is revealed, at about 4.3 s.
	/// </summary>
	public IEnumerator AfterGameAnimMP()
	{
		yield return new WaitForSeconds(1f);
		SoundPlayer.instance.PlayGetMedalSound();
		TweenScale.Begin(medal.gameObject, 2f, new Vector3(1f, 1f, 1f));
		yield return new WaitForSeconds(1f);
		
		TweenPosition.Begin(levelClearedText.gameObject, 1f, new Vector3(280f,238f,0f));
		fireWork1.Play();
		yield return new WaitForSeconds(.4f);
		
		fireWork2.Play();
		yield return new WaitForSeconds(.4f);	
		
		fireWork3.Play();
		yield return new WaitForSeconds(.4f);
		
		fireWork4.Play();
		gainedWrench.gameObject.SetActive(true);
		TweenScale.Begin(gainedWrench.gameObject, 2f, new Vector3(1f, 1f, 1f));
		yield return new WaitForSeconds(1.1f);
		 
		PlayButtonAfterGame.SetActive(true);
	}
	
	/// <summary>
	/// Unlike ToogleLevelClearedGui, this leaves the medal and buttons in whatever state they are
	/// in.
	/// </summary>
	public static void ToogleLevelClearedMultiplayerGui(bool isShowing)
	{
		LevelClearedGUI.SetActive(isShowing);
		isShowingGUI = isShowing;
	}
	
	public static void ToogleRemoveFriendGui(bool isShowing)
	{
		RemoveFriend.SetActive(isShowing);
	}
	
	public static void ToogleSearchFriendGui(bool isShowing)
	{
		// AddFriend exists only after the first CreateAddFriend call, hence the guard.
		if(AddFriend != null)
		   AddFriend.SetActive(isShowing);
	}
	
	/// <summary>
	/// Each call schedules its own clear and does not cancel earlier ones, so an older timer can
	/// also clear text set later.
	/// </summary>
	public void SetMiscLabel(string text, float timeReset)
	{
		miscLabel.text = text;
		Invoke("ResetMiscLabel", timeReset);
	}

	public void SetMiscLabel(string text)
	{
		miscLabel.text = text;
	}
	
	public void ResetMiscLabel()
	{
		miscLabel.text = string.Empty;
	}
	
	//Load and sets up GUILevelCleared
	private void CreateGUI()
	{
		// Replaces a panel left over from an earlier setup before loading a fresh copy.
		if(LevelClearedGUI != null)
		   Destroy(LevelClearedGUI);
		
		LevelClearedGUI = Instantiate(Resources.Load("GUILevelCleared")) as GameObject;
		LevelClearedGUI.transform.parent = 		transform;
		LevelClearedGUI.transform.localScale = 	new Vector3(1f,1f,1f);
		LevelClearedGUI.transform.localPosition = new Vector3(1f,1f,1f);
		// Stays hidden until ToogleLevelClearedGui shows it.
		LevelClearedGUI.SetActive(false);
		//Core gui
		timeLabel = GameObject.Find("label_time").GetComponent<UILabel>(); //also used for multiplayer +  world cup
		//level clear gui
 		medal = LevelClearedGUI.transform.Find("Medal").GetComponent<UISprite>();
		fireWork1 = LevelClearedGUI.transform.Find("Fireworks1").GetComponent<ParticleSystem>();
		fireWork2 = LevelClearedGUI.transform.Find("Fireworks2").GetComponent<ParticleSystem>();
		fireWork3 = LevelClearedGUI.transform.Find("Fireworks3").GetComponent<ParticleSystem>();
		fireWork4 = LevelClearedGUI.transform.Find("Fireworks4").GetComponent<ParticleSystem>();
		PlayButtonAfterGame = LevelClearedGUI.transform.Find("Button_PlayAgain").gameObject;
		MenuButtonAfterGame = LevelClearedGUI.transform.Find("Button_MainMenu").gameObject;
		levelClearedText = 	LevelClearedGUI.transform.Find("label_levelCleared").GetComponent<UILabel>();
		// The medal and the wrench start almost invisible so that the TweenScale calls in the
		// coroutines can grow them to full size.
		medal.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		gainedWrench = LevelClearedGUI.transform.Find("GainedWrench").gameObject; 
		gainedWrench.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		PlayButtonAfterGame.SetActive(false);
		MenuButtonAfterGame.SetActive(false);
		//GUI
		MenuButtonDied = GameObject.Find("Menubutton");
	}

	//Load and sets up LevelClearedGUIMultiplayer
	private void CreateGUIMultiPlayer()
	{
		if(LevelClearedGUI != null)
		   Destroy(LevelClearedGUI);
		
		LevelClearedGUI = Instantiate(Resources.Load("GUILevelClearedMultiplayer")) as GameObject;
		LevelClearedGUI.transform.parent = 			transform;
		LevelClearedGUI.transform.localScale = 		new Vector3(1f,1f,1f);
		LevelClearedGUI.transform.localPosition = 	new Vector3(1f,1f,1f);
		LevelClearedGUI.SetActive(false);
		//level cleared MP'
		fireWork1 = 		LevelClearedGUI.transform.Find("Fireworks1").GetComponent<ParticleSystem>();
		fireWork2 = 		LevelClearedGUI.transform.Find("Fireworks2").GetComponent<ParticleSystem>();
		fireWork3 = 		LevelClearedGUI.transform.Find("Fireworks3").GetComponent<ParticleSystem>();
		fireWork4 = 		LevelClearedGUI.transform.Find("Fireworks4").GetComponent<ParticleSystem>();
		medal = 			LevelClearedGUI.transform.Find("Medal").GetComponent<UISprite>();
		medal.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		timeLabel = 		GameObject.Find("label_time").GetComponent<UILabel>();
		AddFriendButton = 	LevelClearedGUI.transform.Find("Button_Addfriend").gameObject;
		PlayButtonAfterGame = LevelClearedGUI.transform.Find("Button_PlayAgain").gameObject;
		RemoveFriendButton = LevelClearedGUI.transform.Find("Button_Removefriend").gameObject;
		totTime = 			LevelClearedGUI.transform.Find("label_TotalTime").GetComponent<UILabel>();
		levelClearedText =  LevelClearedGUI.transform.Find("label_levelCleared").GetComponent<UILabel>();
		gainedWrench = 		LevelClearedGUI.transform.Find("GainedWrench").gameObject; 
		gainedWrench.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		loadingMultiplayer = LevelClearedGUI.transform.Find("label_Loading").GetComponent<UILabel>();
		
		// Only direct children are searched, and each name must match exactly as written,
		// including "labal_serverresponse".
		foreach(Transform t in LevelClearedGUI.transform)
		{
			if(t.name == "labal_serverresponse")
				serverResponseLabel = t.GetComponent<UILabel>();
			else if(t.name =="label_TimeToBeat")
				timeToBeatLabel = t.GetComponent<UILabel>();
			else if(t.name =="label_YourBestTime")
				yourBestTime = t.GetComponent<UILabel>();
			else if(t.name =="label_FriendBestTime_desc")
				friendName = t.GetComponent<UILabel>();
			else if(t.name =="label_FriendBestTime")
				friendTime = t.GetComponent<UILabel>();
		}
		PlayButtonAfterGame.SetActive(false);

		MenuButtonDied = GameObject.Find("Menubutton");
		// Both friend buttons start hidden until other code shows one of them.
		ToogleRemoveFriendButton(false);
		ToogleAddFriendButton(false);
	}

	public void ToggleRestartButtonEnables(bool isEnabled)
	{
		RestartButton.isEnabled = isEnabled;
	}

	/// <summary>
	/// The two tweens differ only in y, 36 against -36, over 0.1 s; ToggleDiedMenuButton uses this
	/// one when hiding.
	/// </summary>
	public static void TweenMenuButtonUp()
	{
		TweenPosition.Begin(MenuButtonDied.gameObject, .1f, new Vector3(57f, 36f, 0f));
	}
	
	/// <summary>
	/// ToggleDiedMenuButton uses this position when the button is visible.
	/// </summary>
	public static void TweenMenuButtonDown()
	{
		TweenPosition.Begin(MenuButtonDied.gameObject, .1f, new Vector3(57f, -36f, 0f));
	}
	
	private void CreateGUIWorldCup()
	{
		timeLabel = GameObject.Find("label_time").GetComponent<UILabel>(); //also used for multiplayer +  world cup
		MenuButtonDied = GameObject.Find("Menubutton"); 	
	}

	/// <summary>
	/// Hides the level-cleared panel, builds the add-friend panel once and caches its result label
	/// and name input from direct children, then clears the result text on every call.
	/// </summary>
	public void CreateAddFriend()
	{
		LevelClearedGUI.SetActive(false);
		if(AddFriend == null)
		{
			AddFriend = Instantiate(Resources.Load("GUIAddFriend")) as GameObject;
			AddFriend.transform.parent = 		transform;
			AddFriend.transform.localScale = 	new Vector3(1f,1f,1f);
			AddFriend.transform.localPosition = new Vector3(1f,1f,1f);
			foreach(Transform child in AddFriend.transform)
			{
				if(child.name == "label_searchResult")
					addFriendLabelResult = child.GetComponent<UILabel>();
				else if(child.name == "FriendNameInput")
					friendsNameLabel = child.GetComponent<UIInput>();
			}
		}
		else
			AddFriend.SetActive(true);
		SetAddFriendLabelResult(string.Empty);
	}

	/// <summary>
	/// Empties the name input, which exists only after CreateAddFriend has run.
	/// </summary>
	public void SetFriendLabel(string text)
	{
		friendsNameLabel.value = string.Empty; 
	}
	
	/// <summary>
	/// Built once and re-shown on later calls; no child widgets are cached.
	/// </summary>
	public void CreateRemoveFriend()
	{
		LevelClearedGUI.SetActive(false);
		if(RemoveFriend == null)
		{
			RemoveFriend = Instantiate(Resources.Load("GUIRemoveFriend")) as GameObject;
			RemoveFriend.transform.parent =			transform;
			RemoveFriend.transform.localScale = 	new Vector3(1f,1f,1f);
			RemoveFriend.transform.localPosition = 	new Vector3(1f,1f,1f);
		}
		else
		   RemoveFriend.SetActive(true);
	}
	
	/// <summary>
	/// The first call builds the died panel, caches its widgets and shows only the extra button for
	/// the current mode; later calls just show it again. Both paths then hide the flight controls
	/// and refresh the wrench count, the comment and the repair button.
	/// </summary>
	public void CreateGUIDiedSP()
	{
		if(GUIDiedSP == null)
		{
			GUIDiedSP = Instantiate(Resources.Load("GUIDied")) as GameObject;
			GUIDiedSP.transform.parent = 			transform;
			GUIDiedSP.transform.localScale = 		new Vector3(1f,1f,1f);
			GUIDiedSP.transform.localPosition = 	new Vector3(1f,1f,1f);

			funnyCommentText = 	GUIDiedSP.transform.FindChild("funnyTextLabel").GetComponent<UILabel>();
			wrenchButton = 		GUIDiedSP.transform.Find("Wrenchbutton").gameObject;
			wrenchAmountLabel = wrenchButton.transform.Find("label_amountWrench").GetComponent<UILabel>();
			funnyCommentText.text = FunnyComment.GetComment(PlaneController.planeInctance.latestDeathType);
			wrenchLabel = 		GUIDiedSP.transform.Find("labelUsedWrenchRun").GetComponent<UILabel>();

			RestartButton = GUIDiedSP.transform.Find("DieSPButton").GetComponent<UIButton>();
			ToogleGUIDieSp(true);
			ToggleThrottleAndJoystick(false);
			if(GlobalStates.ActiveLevel.LevelType == LevelType.SinglePlayer)
			{
				GUIDiedSP.transform.Find("WcScorebutton").gameObject.SetActive(false);
				GUIDiedSP.transform.Find("Button_DuoMenu").gameObject.SetActive(false);
			}
			else if(GlobalStates.ActiveLevel.LevelType == LevelType.MultiPlayer)
			{
				GUIDiedSP.transform.Find("WcScorebutton").gameObject.SetActive(false);
				GUIDiedSP.transform.Find("Button_DuoMenu").gameObject.SetActive(true);
			}
			else if(GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
			{
				GUIDiedSP.transform.Find("WcScorebutton").gameObject.SetActive(true);
				GUIDiedSP.transform.Find("Button_DuoMenu").gameObject.SetActive(false);
			}
		}
		else
		{
			ToogleGUIDieSp(true);
			ToggleThrottleAndJoystick(false);
		}
		SetWrenchAmoutLabel();
		funnyCommentText.text = FunnyComment.GetComment(PlaneController.planeInctance.latestDeathType);
		// Running out of time is checked before the wrench limit. With a limit of 3, one use shows
		// "Uses left this run: 2", and three uses disable the button.
		if(TimeKeeper.currentTime <= 0 && GlobalStates.ActiveLevel.TimeRequired > 0)
		{
			instance.SetWrenchLabel("Time is 0. You have to restart");
			wrenchButton.GetComponent<UIButton>().isEnabled = false;
		}
		else if(PlaneController.planeInctance.UsedWrenchesThisRun >= PlaneController.planeInctance.MaxAmountUsesWrenches)
		{
			instance.SetWrenchLabel( PlaneController.planeInctance.MaxAmountUsesWrenches + " wrenches used. Restart needed");
			wrenchButton.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			if(PlaneController.planeInctance.UsedWrenchesThisRun > 0)
			{
				SetWrenchLabel("Uses left this run: " + (PlaneController.planeInctance.MaxAmountUsesWrenches - PlaneController.planeInctance.UsedWrenchesThisRun));
			}
			else
			{
				SetWrenchLabel(string.Empty);
			}
			wrenchButton.GetComponent<UIButton>().isEnabled = true;
		}
	}

	public void SetWrenchAmoutLabel()
	{
		// These labels exist only once the died panel has been built, hence the guards here and in
		// SetWrenchLabel.
		if(GUIDiedSP != null)
			wrenchAmountLabel.text = MultiPlayerCharacter.WrenchAmount.ToString();
	}

	public void SetWrenchLabel(string text)
	{
		if(GUIDiedSP != null)
			wrenchLabel.text = text;
	}
	
	//Kept SP because of bad prefab creation in the beginning
	public void ToogleGUIDieSp(bool show)
	{
		// Hiding does not move the menu button back; only showing slides it down. The buy button
		// follows show in both cases.
		if(GUIDiedSP != null)
		{
			GUIDiedSP.SetActive(show);
		}
		if(show)
			ToggleDiedMenuButton(show);
		ToggleBuyWrenchBUtton(show);
	}

	public static void ToggleBuyWrenchBUtton(bool isVisible)
	{
		// Hiding always goes through; showing is allowed only once GUIIAP reports that its GUI is
		// set.
		if(!isVisible || (isVisible && GUIIAP.instance.isGuiSet))
		{
			BuyWrenchButton.SetActive(isVisible);
		}
	}

	public static void ToggleDiedMenuButton(bool isVisible)
	{
		if(MenuButtonDied != null)
		{
			if(isVisible)
				TweenMenuButtonDown();
			else
				TweenMenuButtonUp();
		}
	}

	public static void ToogleAddFriendButton(bool isVisible)
	{
		AddFriendButton.SetActive(isVisible);
	}
	
	public static void ToogleRemoveFriendButton(bool isVisible)
	{
		RemoveFriendButton.SetActive(isVisible);
	}

	public void SetLoadingLabelDuo(string text)
	{
		loadingMultiplayer.text = text;
	}

	public static void ToggleThrottleAndJoystick(bool isVisible)
	{
		// Recentres the joystick knob so that it never reappears at a stale offset.
		joystickTexture.transform.localPosition = new Vector3(0f,0f,0f);
		joystickTexture.gameObject.SetActive(isVisible);
		throttleGameObject.SetActive(isVisible);
		ThrottleButton.instance.infoLabelGameObject.SetActive(isVisible);
	}
	/// <summary>
	/// Under 60 seconds, or always in world cup levels, the time is shown with two decimals: 45.678
	/// gives "45.68" and a world cup 75.3 gives "75.30". Otherwise 125.7 gives 2 minutes and
	/// floor(5.7) = 5 seconds, shown as "2:05".
	/// </summary>
	public static void SetTime()
	{
		if (TimeKeeper.currentTime < 60 || GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup)
			timeLabel.text = TimeKeeper.currentTime.ToString("0.00");
		else
		{
			int minutes = Mathf.FloorToInt(TimeKeeper.currentTime / 60F);
			int seconds = Mathf.FloorToInt(TimeKeeper.currentTime - minutes * 60);
			string text = string.Format("{0:0}:{1:00}", minutes, seconds);
			timeLabel.text = text;
		}
		if(GlobalStates.ActiveLevel.LevelType!= LevelType.WorldCup)
		{
			// Each step advances at most once per call. If the time drops from above 8 to below 4
			// in one frame, this call only turns the clock pink, and the next call turns it red.
			if(TimeKeeper.currentTime < 8 && timeColorStep == 0)
			{
				timeLabel.color = new Color32(253,141,141,255);
				timeColorStep = 1;
			}
			else if(TimeKeeper.currentTime < 4 && timeColorStep == 1)
			{
				timeLabel.color = Color.red;
				timeColorStep = 2;
			}
		}
	}

	/// <summary>
	/// Must run before a new run starts, or the clock keeps the pink or red it reached earlier.
	/// </summary>
	public static void ResetColorStep()
	{
		timeLabel.color = Color.white;
		timeColorStep = 0;
	}
	
	public static void SetTimeEmpty()
	{
		timeLabel.text = string.Empty;
	}

	/// <summary>
	/// These setters write to labels found in CreateGUIMultiPlayer, so they serve the multiplayer
	/// level-cleared panel.
	/// </summary>
	public static void SetServerResponseLabel(string text)
	{
		serverResponseLabel.text = text;
	}

	/// <summary>
	/// The label is cached by CreateAddFriend, which also clears it each time the panel opens.
	/// </summary>
	public static void SetAddFriendLabelResult(string text)
	{
		addFriendLabelResult.text = text;
	}
	
	public static void SetTimeToBeatLabel(string text)
	{
		timeToBeatLabel.text = text;
	}
	
	public static void SetYourBestTime(string text)
	{
		yourBestTime.text = text;
	}
	
	public static void SetFriendName(string text)
	{
		friendName.text = text;
	}
	
	public static void SetFriendTime(string text)
	{
		friendTime.text = text;
	}
}
