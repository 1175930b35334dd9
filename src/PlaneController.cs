/*
 * Drives the player's plane. Each frame it turns the plane toward the joystick, moves it forward
 * by throttlePower, and raises or lowers the throttle from the throttle button. It crashes the
 * plane when the throttle runs out after the first boost. A crash saves dieVector and dieSpeed and
 * parks the plane off-screen; TurnOnWrenchMode then lets the player drag it near dieVector, and
 * the next SetPressingThrottle call resumes flight. Start collects goals from the children of the
 * "Goals" object, and GoalEntred clears the level once enough are entered. Other scripts reach
 * this component through the static planeInctance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlaneController : MonoBehaviour
{
    /// <summary>
    /// Local start position captured in Start and restored by PutPlaneInStartPosition.
    /// </summary>
    ObscuredFloat startX;

    ObscuredFloat startY;

    /// <summary>
    /// Set 0.5 s after the first IncThrottle of a run; until then zero throttle does not crash the
    /// plane and the grow-in scaling does not run.
    /// </summary>
    ObscuredBool haveUsedFirstThrottle;

    /// <summary>
    /// Makes the first-throttle setup in IncThrottle run once per run; PlaneCrashed clears it and
    /// haveUsedFirstThrottle.
    /// </summary>
    ObscuredBool initHaveUsedFirstThrottle;

    /// <summary>
    /// visitId of the goal that SetNextGoalVisible highlights; reset to 1 by
    /// PutPlaneInStartPosition.
    /// </summary>
    public ObscuredInt goalPointer;

    /// <summary>
    /// Counted in Start, one per child of "Goals".
    /// </summary>
    public ObscuredInt totalGoalsInGame;

    /// <summary>
    /// Incremented by GoalEntred; the level is cleared when it reaches totalGoalsInGame.
    /// </summary>
    public ObscuredInt goalsEntredLastLap;

    public ObscuredInt goalsEntredTotal;

    /// <summary>
    /// Taken from the active level; Start turns 0 into 1.
    /// </summary>
    public ObscuredInt laps;

    /// <summary>
    /// World position at the moment of the crash; wrench mode puts the plane and wrench zone back
    /// here and limits dragging around it.
    /// </summary>
    ObscuredVector3 dieVector;

    public ObscuredBool isAlive;

    public	ObscuredBool isUsingWrench;

    Quaternion startRotation;

    /// <summary>
    /// Incremented by TurnOnWrenchMode and reset to 0 by PutPlaneInStartPosition.
    /// </summary>
    public ObscuredInt UsedWrenchesThisRun = 0;
    public readonly ObscuredInt MaxAmountUsesWrenches = 2;

    static public PlaneController planeInctance;

    private UIJoyStick uiJoystick;

    private bool lerpSizeFinished;

    /// <summary>
    /// Grow-in progress from planeSizeMin to planeSizeMax; at 1.2 per second it completes in about
    /// 0.83 s.
    /// </summary>
    private float lerpSizeReached;

    private ObscuredVector3 planeSizeMin = new Vector3(0.6f,0.6f,0.6f);

    private ObscuredVector3 planeSizeMax = new Vector3(1,1,1);

    private GameObject goals;

    private SpriteRenderer flame;

    private GameController gameController;

    /// <summary>
    /// throttlePower at the crash, restored when leaving wrench mode with the speed option on, and
    /// used to size the flame.
    /// </summary>
    private ObscuredFloat dieSpeed = 0f;

    public List<Goal> listGoals = new List<Goal>();

    private SmokeRotating smokeRotation;

    private GameObject wrenchZone;

    public DeathType latestDeathType;
    
    Animator anim;


    void Awake()
    {                   
         // Assigned in Awake so other scripts can use planeInctance from their own Start.
         uiJoystick = GameObject.Find("JoystickLeft").GetComponent<UIJoyStick>();

         planeInctance = GetComponent<PlaneController>();
    }

    void Start()
    {        
         smokeRotation = GameObject.Find("Smoke").GetComponent<SmokeRotating>();

         wrenchZone = GameObject.Find("WrenchZone");

         anim = GetComponent<Animator>();   

         goals = GameObject.Find("Goals");

         gameController = GameObject.Find("GameController").GetComponent<GameController>();

	     flame = transform.FindChild("flame").GetComponent<SpriteRenderer>();     

         // Acceleration and deceleration scale with reSizeVal, so ScreenSizeSetter.SetSize must
         // already have run; maxThrottle and the low-throttle values do not scale.
         throttleAcceleration  = 1.5f * ScreenSizeSetter.reSizeVal;

         throttleDeacceleration = 3.25f * ScreenSizeSetter.reSizeVal;

	     lowThrottleSpeed  = 0.33f;

	     lowThrottleThreshold = 1.5f;

         throttlePower = 0f;		

	     maxThrottle = 12f;
	
		 startX = this.transform.localPosition.x;

		 startY = this.transform.localPosition.y;

         startRotation = this.transform.localRotation;

         isAlive = true;

         ToogleFlame(false);

         // Every child of "Goals" is expected to carry a Goal component.
         foreach(Transform childTransform in goals.transform)
         {
             Goal goal = childTransform.GetComponent<Goal>();
             listGoals.Add(goal);
             totalGoalsInGame++;

             // goalPointer becomes 1 if any goal has a nonzero visitId; otherwise it keeps its
             // default of 0.
             if(goal.visitId != 0)
             	goalPointer = 1;
         }           

		 transform.localScale = planeSizeMin;

		 wrenchZone.transform.localScale = wrenchZone.transform.localScale * ScreenSizeSetter.reSizeVal;		

	     laps = GlobalStates.ActiveLevel.Laps;

	     if (laps == 0)
	     {			
		     laps = 1;
	     }

	     GUIGame.SetLapsText();

         CheatCheck.SetCheatData();

         // First check after 15 s; LightCheck then reschedules itself every 60 s.
         Invoke("LightCheck", 15f);

         isPressingJoystick = false;

         Killer.isOnKiller = false;
    }


    private void LightCheck()
    {
         CheatCheck.CheckDataLight();

         Invoke("LightCheck", 60f);

        foreach(LinearMovment enemy in LinearMovment.enemyList)
        {
            // Flags any enemy whose speed differs from speed2.
            if(enemy.speed != enemy.speed2)
                CheatCheck.AddEnemySpeedFlag();
        }
    }
     
	void Update() 
	{       	 
       if (isUsingWrench)
       {
          SetPlanePositionWhenUsingWrench();
       }

	   // Animation speed follows throttle: at throttle 12 the animation runs at double speed.
	   anim.speed = throttlePower/6;

	   // Joystick input below a combined magnitude of 0.01 keeps the current heading.
	   if (isPressingJoystick && Mathf.Abs(uiJoystick.joyStickPosX) + Mathf.Abs(uiJoystick.joyStickPosY) > 0.01f)
	   {
		   // Translate moves along local x, so the nose points along the joystick direction;
		   // joystick (0,1) gives 90 degrees, nose up.
		   float angle = Mathf.Atan2(uiJoystick.joyStickPosY, uiJoystick.joyStickPosX) * Mathf.Rad2Deg;

		   transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	   }		

	   // move the plane forward constantly
	   if (throttlePower >= 0)
	   	 transform.Translate(new Vector3(throttlePower * Time.deltaTime, 0, 0));

	   // Throttle rises only while the button is held, no GUI is shown, the button is ready and
	   // the plane is alive; otherwise it decays while non-negative and can end one step below
	   // zero.
	   if (isPressingThrottle && !GUIGame.isShowingGUI && ThrottleButton.isReady && isAlive)	   
	   	IncThrottle();	
	   
	   else if(throttlePower >= 0)
	   {	
	   	DecThrottle();
	   }

	   // PlaneCrashed clears isAlive and haveUsedFirstThrottle, so this fires once per run.
	   if (throttlePower <= 0f && isAlive && haveUsedFirstThrottle) 
	   {
         planeInctance.latestDeathType = DeathType.NotEnoughThrottle;

         PlaneCrashed(true);	
	   }


       // Resizing the plane
	   if(!lerpSizeFinished && haveUsedFirstThrottle && isAlive)
	   {
			lerpSizeReached += 1.2f * Time.deltaTime;

            transform.localScale = Vector3.Lerp(planeSizeMin, planeSizeMax, lerpSizeReached);

			if(lerpSizeReached >= 1)
			{
				lerpSizeFinished = true;
			}
	   }
	} 

	public void SetPressingThrottle(bool isPressing)
	{
       // Outside wrench mode a press only sets the flag; inside it, a press on a killer is ignored
       // and any other press leaves wrench mode.
       if (!isUsingWrench)
       {
   		  isPressingThrottle = isPressing;			   
       }
       else if(Killer.isOnKiller)
       {
            // Do nothing
       }
       else
       {

       	 // Hide tutorial and remove quit gamebutton
       	 GUITutorial.instance.DestroyWrenchTutorial2();
         BackButtonGame.DestroyQuitGame();
         GUIGame.ToogleCheckBoxKeepSpeed(false);
         
       	 // Moves the wrench zone out of the play area.
       	 wrenchZone.transform.localPosition = new Vector2(-3f,10f);

       	 if(GUIGame.IsSpeedOn())
       		throttlePower = dieSpeed;

       	 isUsingWrench = false;
         ToogleFlame(false);
   		 isAlive = true;
   		 isPressingThrottle = isPressing;
       }
	}

	bool isPressingThrottle;

	bool isPressingJoystick;

    public float throttlePower;

	public float throttleAcceleration;

	public float throttleDeacceleration;

	public float maxThrottle;

	public float lowThrottleThreshold;

	public float lowThrottleSpeed;

	public void SetPressingJoystick(bool isPressing)
	{
		isPressingJoystick = isPressing;
	}

	public bool GetIsPressingJoystick()
	{
		return isPressingJoystick;
	}

	public void IncThrottle()
	{
		// The limit is checked before adding, so throttle can overshoot maxThrottle by one frame's
		// step.
		if (throttlePower <= maxThrottle)
		 	throttlePower += throttleAcceleration * Time.deltaTime;		

	 	// Runs once per run: schedules haveUsedFirstThrottle for 0.5 s later, moves the menu
	 	// button and starts time recording.
	 	if (!initHaveUsedFirstThrottle)
	 	{
	 		initHaveUsedFirstThrottle = true;

			Invoke("SetHaveUsedFirstThrottleTrue", 0.5f);

            GUIGame.TweenMenuButtonUp();

            TimeKeeper.StartRecord();
	 	}		
	}

	public void ToogleFlame(bool isVisible)
	{
        flame.gameObject.SetActive(isVisible);

        // Flame width follows the speed at death: dieSpeed 6 with maxThrottle 12 gives an x scale
        // of 0.75.
        if (isVisible)
            flame.transform.localScale = new Vector3(dieSpeed / maxThrottle * 1.5f, flame.transform.localScale.y, flame.transform.localScale.z);
	}

	public void	TurnOnWrenchMode()
	{
		isUsingWrench = true;

		// Brings the plane back from its off-screen parking spot.
		this.transform.position = dieVector;

        if (GUIGame.IsSpeedOn())
        {
            ToogleFlame(true);
        }
        else
        {
            ToogleFlame(false);        
        }

       wrenchZone.transform.position = dieVector;

       UsedWrenchesThisRun++;
	}

    private void SetPlanePositionWhenUsingWrench()
    {
         // In the Windows editor a single mouse click moves the plane; on other platforms the
         // first touch moves it every frame it is held.
         if(Application.platform == RuntimePlatform.WindowsEditor)
         {
             if (Input.GetMouseButtonDown(0))
             {
                 Vector2 pressedVector = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                 MovePlaneUsingWrench(pressedVector);
             }           
         }
         else
         {   
             if(Input.touchCount > 0)
             {
                 Vector2 pressedVector = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);             
                 
                 MovePlaneUsingWrench(pressedVector);
             }
         }
    }

    private void MovePlaneUsingWrench(Vector2 pressedVector)
    {
        if(!GetIsPressingJoystick())
        {
            // Drags are ignored while the joystick is held, and only presses within 2 units of
            // dieVector count. The result is clamped to a box of 0.5 around dieVector: with
            // dieVector (0,0), a press at (1.5,0.2) moves the plane to (0.5,0.2), and a press at
            // (3,0) is ignored.
            Vector2 clampedVector = new Vector2(Mathf.Clamp(pressedVector.x, dieVector.x - 0.5f, dieVector.x + 0.5f),Mathf.Clamp(pressedVector.y, dieVector.y - 0.5f, dieVector.y + 0.5f));

            if(Vector3.Distance(pressedVector,dieVector) < 2f)
                transform.position = clampedVector;

        }        
    }

    private void SetHaveUsedFirstThrottleTrue()
    {
        haveUsedFirstThrottle = true;
    }

    public void DecThrottle()
    {
    	// At or below the threshold the decay slows: with reSizeVal 1 it is 3.25 per second above
    	// 1.5 and about 1.07 per second below.
    	if (throttlePower <= lowThrottleThreshold)
    	{
    	    throttlePower -= throttleDeacceleration * lowThrottleSpeed * Time.deltaTime;		    
    	}
    	else
    	{
    		throttlePower -= throttleDeacceleration * Time.deltaTime;
    	}
    }

    /// <summary>
    /// isDead false resets the plane at once without the death sequence.
    /// </summary>
    public void PlaneCrashed(bool isDead)
	{
         BackButtonGame.DestroyQuitGame();
        
		 if(GlobalStates.ActiveLevel.LevelType == LevelType.WorldCup && isDead)
		 {
			WorldCupController.instance.FinishedLevel(true);
		 }

        if(isDead)
        {
            SoundPlayer.instance.PlayCrashSound();
        }

	     // Always show ad
        AdHandler.ShowInterstitialInGame();

        // The position and speed are saved before the plane is parked at (-500,-500) and throttle
        // is zeroed.
        dieVector = transform.position;

		transform.position = new Vector2(-500,-500);		

		dieSpeed = throttlePower;

		isAlive = false;		

        if(isDead)
        {
            // After the smoke ends, the parameterless ResetPositionData matches the callback
            // delegate and shows the died GUI.
            smokeRotation.StartSmokeAnim(ResetPositionData,this.dieVector);
        }
        else
        {
            ResetPositionData(isDead);
        }

		throttlePower = 0f;

		haveUsedFirstThrottle = false; 		

        initHaveUsedFirstThrottle = false;

        TimeKeeper.PauseTimer(false);

        // Cancels a pending first-throttle flag so that it cannot re-arm the zero-throttle crash
        // after this reset.
        CancelInvoke("SetHaveUsedFirstThrottleTrue");

        ThrottleButton.instance.SetThrottleButtonDimensions(true);

        SetPressingThrottle(false);
	}

	public void PutPlaneInStartPosition()
	{
	    planeInctance.isAlive = true;

	    // Unlike Start, this does not turn 0 laps into 1.
	    laps = GlobalStates.ActiveLevel.Laps;

	    TimeKeeper.ResetTimer();

	    this.transform.localPosition = new Vector2(startX, startY);

	    this.transform.localRotation =startRotation;

        transform.localScale = planeSizeMin;

        UsedWrenchesThisRun = 0;

	    goalsEntredLastLap = 0;

	    goalsEntredTotal = 0;

	    goalPointer = 1;

		PrepareGoals();

		lerpSizeReached = 0f;

		lerpSizeFinished = false;

		GUIGame.SetLapsText();

        GUIGame.instance.SetPoleCountLabel(string.Empty);
	}

    public void ResetPositionData()
    {
        ResetPositionData(true);
	}

    public void ResetPositionData(bool isDead)
	{
        if(isDead)
        {
             GUIGame.instance.CreateGUIDiedSP();

             GUITutorial.instance.ShowWrenchTutorial1();
        }
        else
        {
            // Non-death reset: puts the plane straight back at the start.
            isAlive = true;
            PutPlaneInStartPosition();
        }
	}


	public void GoalEntred()
	{			
		goalsEntredLastLap++;
		// Test if player win
		if (goalsEntredLastLap >= totalGoalsInGame && isAlive)
		{
            SoundPlayer.instance.PlayBlingSoundLong();

            TimeKeeper.StopRecord();

            CheatChecking();

            isAlive = false;

            throttlePower = 0f;

            isPressingThrottle = false;

            ThrottleButton.instance.SetThrottleButtonDimensions(true);

			GUIGame.SetLapsToZero();

			gameController.LevelCleared();

			GUIGame.ToggleThrottleAndJoystick(false);

            uiJoystick.joyStickPosX = 0f;

            uiJoystick.joyStickPosY = 0f;

            uiJoystick.transform.GetChild(0).transform.localPosition = new Vector3(0f,0f,0f);

		} else {
            // Any goal short of the total only plays the short sound.
            SoundPlayer.instance.PlayBlingSound();
		}
	}	

    public void CheatChecking()
    {
        foreach(Goal goal in listGoals)
        {
            goal.CheatCheckGoal();
        }

        // Passes the y value of every enemy path point to CheatCheck.
        if(LinearMovment.enemyList != null)
        {
            foreach(LinearMovment enemy in LinearMovment.enemyList)
            {
                foreach(Vector2 vector in enemy.pointList)
                {
                    CheatCheck.CheckData(vector.y);
                }
            }
        }
    }


    public void PrepareGoals()
    {
        foreach (Goal goal in listGoals)
        {
            // Unlike SetAllGoalsNotVisited, this also resets each goal's color.
            goal.SetIsVisited(false);

			goal.SetVisitedColor(false);
        }
    }

    public void SetAllGoalsNotVisited()
    {
        foreach (Goal goal in listGoals)
        {
            goal.isVisited = false;
        }        
    }


    public void SetNextGoalVisible()
	{
		foreach (Goal goal in listGoals)
		{
			// Highlights every goal whose visitId matches goalPointer, so goals sharing an id
			// light together.
			if (goal.visitId == goalPointer)			
			    goal.SetPoleSpritesYellow();				
		}
	}
}
