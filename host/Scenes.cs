// The three scenes of the game as the engine would load them: the objects the scripts find by name
// or hold in public fields, their components, and the click wiring the scenes hold. No art.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds each scene's objects from an indented text tree, then wires by name the fields, clicks
/// and toggles that scene's scripts need. Each line of the tree names an object, indented under its
/// parent, with component types after the colon and a label text after '='.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each load builds a fresh tree, so handlers are added once per visit. An unknown name throws
    /// ArgumentException; when the load runs inside Session.Guard, it shows up as an [error] line.
    /// </summary>
    public static void Load(string name)
    {
        // Runs before any scene is built, so the kept components already exist when the scene's
        // scripts wake.
        EnsureListInvoker();
        switch (name)
        {
            case "MenuScene": Menu(); break;
            case "MultiPlayerScene": MultiPlayer(); break;
            case "GameScene": Game(); break;
            default: throw new ArgumentException("no scene " + name);
        }
    }

    // Kept across scenes (MedalListInvoker makes it DontDestroyOnLoad), so it is made once, as the
    // first scene that needs it would hold it; later visits find it alive.
    static void EnsureListInvoker()
    {
        // GameObject.Find sees only active objects. The kept ListInvoker from an earlier load is
        // found, so a second copy is never built.
        if (GameObject.Find("ListInvoker") == null)
            StandIn.Tree.Build("ListInvoker : MedalListInvoker TimeGetter FaceBookBridge AdHandler");
    }

    /// <summary>
    /// The object names here are the ones that Menu, Find and Get look up. A name missing here
    /// makes the wiring throw while the scene loads.
    /// </summary>
    const string MenuTree = @"
MenuScene
  Main Camera : Camera
  MedalHandler : MedalHandler
  WorldScript : GUITweening MainMenuController
  UI Root
    Logo : UITexture
    Logo2 : UITexture
    ButtonsMainMenu
      ButtonPlay : UIButton
      ButtonSettings : UIButton
      ButtonContact : UIButton
    ~Settings
      SoundToggle : UIToggle
      ButtonDeletePilot : UIButton
      ButtonBackSettings : UIButton
    ~Contact
      ContactLabel : UILabel = Contact us
      ButtonBackContact : UIButton
    ~QuitGame
      QuitLabel : UILabel = Quit the game?
      ButtonQuitYes : UIButton
      ButtonQuitNo : UIButton
";

    /// <summary>
    /// The tree must be built before any wiring, because Find and Get search the built objects.
    /// MainMenuController gets the objects it shows and hides, and each button gets its handler.
    /// </summary>
    static void Menu()
    {
        GameObject root = StandIn.Tree.Build(MenuTree);
        // Get throws InvalidOperationException if the named object lacks the component, so a
        // mismatch with MenuTree stops the load with the object's name.
        MainMenuController mmc = Get<MainMenuController>(root, "WorldScript");
        mmc.logoGameObject1 = Find(root, "Logo");
        mmc.logoGameObject2 = Find(root, "Logo2");
        mmc.buttonsMainMenu = Find(root, "ButtonsMainMenu");
        mmc.settingsGameObject = Find(root, "Settings");
        mmc.contactGameObject = Find(root, "Contact");
        mmc.toogleSound = Get<UIToggle>(root, "SoundToggle");
        mmc.QuitGameGUI = Find(root, "QuitGame");
        // GUITweening sits on the same object as MainMenuController and gets only the first logo.
        Get<GUITweening>(root, "WorldScript").logoGameObject = Find(root, "Logo");

        // Click appends to the button's onClick list and leaves any handlers already on it in
        // place.
        Click(root, "ButtonPlay", mmc.LoadMultiPlayerLevel);
        Click(root, "ButtonSettings", mmc.SetMenuSetting);
        Click(root, "ButtonContact", mmc.SetMenuContact);
        Click(root, "ButtonBackSettings", mmc.SetMenuMain);
        // Both back buttons return to the same main menu state.
        Click(root, "ButtonBackContact", mmc.SetMenuMain);
        Click(root, "ButtonDeletePilot", mmc.DeleteCharacter);
        Click(root, "ButtonQuitYes", mmc.QuitGame);
        Click(root, "ButtonQuitNo", mmc.DestroyQuitGame);
        // The sound toggle reports through onChange, not onClick, so it is bound directly rather
        // than through Click.
        Get<UIToggle>(root, "SoundToggle").onChange.Add(mmc.ToogleSound);
    }

    // MultiPlayerGUI (UI Root) and SoundPlayer start before MultiPlayerController (last).
    const string MultiPlayerTree = @"
MultiPlayerScene
  Main Camera : Camera
  MedalHandler : MedalHandler
  SoundPlayer : SoundPlayer AudioSource
  WorldCupServer : WorldCupServer
  WrenchGiving : WrenchGiving
  MultiPlayerCharacterCreator : MultiPlayerCharacterCreator
  UI Root : MultiPlayerGUI
    ButtonSinglePlayer : UIButton ButtonHandlerMultiplayer
    ButtonChallanges : UIButton ButtonHandlerMultiplayer
    ButtonTopList : UIButton ButtonHandlerMultiplayer
    Profile : UIButton ButtonHandlerMultiplayer
    ButtonBack : UIButton ButtonHandlerMultiplayer
    MedalCount : UILabel
    PromoteWrenches : UILabel = Out of wrenches? Invite a friend or buy some in a game
    GUISinglePlayer
      MissionHolder
{0}    GUIChallanges
      MissionHolderChallanges
{1}      ButtonWorldCup : UIButton
    TopLists : GUITopList
      TopListAll : UIButton ButtonHandlerMultiplayer
      TopListLang : UIButton ButtonHandlerMultiplayer
      TopListTeam : UIButton ButtonHandlerMultiplayer
      ListTopLabel : UILabel
      MedalInTopList : UISprite
      TrophyInMedalList : UISprite
      ~LangExplaination : UILabel = Ranking of the pilots who speak your language
      NoNameLabel : UILabel
      Scroll View : UIPanel
        TopListNames : UILabel
        TopListMedals : UILabel
    GUIProfile
      NameProfile : UILabel
      TeamProfile : UILabel
      CoworkProfile : UILabel
      WrenchesProfile : UILabel
      GiveWrenchInput : UIInput
      GiveAwayButton : UIButton ButtonHandlerMultiplayer
      GiveAwayResponse : UILabel
      CollectButton : UIButton ButtonHandlerMultiplayer
      CollectResponse : UILabel
      InviteProfile : UIButton FaceBookButtonHandler
      TwitterProfile : UIButton FaceBookButtonHandler
  MultiPlayerController : MultiPlayerController
";

    /// <summary>
    /// Generates the mission buttons into the tree text, builds it, then wires MultiPlayerGUI,
    /// GUITopList and the mission clicks. For example, "{0}    GUIChallanges" becomes
    /// "...finishiedMedal : UISprite\n    GUIChallanges", because each generated entry ends in a
    /// newline.
    /// </summary>
    static void MultiPlayer()
    {
        StringBuilder single = new StringBuilder();
        // Makes fifteen single-player buttons named 1 to 15, at eight spaces under MissionHolder,
        // each with a finishiedMedal child at ten.
        for (int i = 1; i <= 15; i++)
            single.Append("        " + i + " : UIButton\n          finishiedMedal : UISprite\n");
        StringBuilder coop = new StringBuilder();
        // Makes six co-op buttons named 1001 to 1006 under MissionHolderChallanges.
        for (int i = 1001; i <= 1006; i++)
            coop.Append("        " + i + " : UIButton\n          finishiedMedal : UISprite\n");
        // The generated text holds no braces, so the second Replace can only hit the {1} marker.
        GameObject root = StandIn.Tree.Build(MultiPlayerTree.Replace("{0}", single.ToString()).Replace("{1}", coop.ToString()));
        // Fills the SoundPlayer clip fields right after the build, before the scene's first frames
        // run its scripts.
        Clips(root);

        MultiPlayerGUI gui = Get<MultiPlayerGUI>(root, "UI Root");
        gui.uiRoot = Find(root, "UI Root");
        gui.giveWrenchInput = Get<UIInput>(root, "GiveWrenchInput");
        gui.GUIChallanges = Find(root, "GUIChallanges");
        gui.GUIChallangesMissionHolder = Find(root, "MissionHolderChallanges");
        gui.GUISinglePlayer = Find(root, "GUISinglePlayer");
        gui.GUIProfile = Find(root, "GUIProfile");
        gui.topLists = Find(root, "TopLists");
        gui.missionHolderChallangesButton = Find(root, "ButtonChallanges");
        gui.missionHolderSinglePlayerButton = Find(root, "ButtonSinglePlayer");
        gui.topListButton = Find(root, "ButtonTopList");
        gui.profileButton = Find(root, "Profile");
        // The same GUITopList component is reused below to wire its own labels.
        gui.guiToplist = Get<GUITopList>(root, "TopLists");
        gui.ButtonGlobalList = Find(root, "TopListAll");
        gui.ButtonLocalList = Find(root, "TopListLang");
        gui.ButtonTeamList = Find(root, "TopListTeam");
        gui.MedalInTopList = Find(root, "MedalInTopList");
        gui.TrophyInMedalList = Find(root, "TrophyInMedalList");
        gui.langExplaination = Find(root, "LangExplaination");
        gui.backButton = Get<UIButton>(root, "ButtonBack");
        gui.medalCount = Get<UILabel>(root, "MedalCount");
        gui.listTopLabel = Get<UILabel>(root, "ListTopLabel");
        gui.responseLabelGiveAway = Get<UILabel>(root, "GiveAwayResponse");
        gui.collectLabel = Get<UILabel>(root, "CollectResponse");
        gui.nameProfile = Get<UILabel>(root, "NameProfile");
        gui.teamProfile = Get<UILabel>(root, "TeamProfile");
        gui.coworkProfile = Get<UILabel>(root, "CoworkProfile");
        gui.wrenchesProfile = Get<UILabel>(root, "WrenchesProfile");
        gui.promoteWrenchesLabel = Get<UILabel>(root, "PromoteWrenches");

        GUITopList top = gui.guiToplist;
        top.topListLabel = Get<UILabel>(root, "TopListNames");
        top.medalListLabel = Get<UILabel>(root, "TopListMedals");
        top.noNameLabel = Get<UILabel>(root, "NoNameLabel");
        top.ScrollView = Find(root, "Scroll View");

        // Co-op mission buttons report to the controller rather than to the GUI.
        MultiPlayerController mpc = Get<MultiPlayerController>(root, "MultiPlayerController");
        // Medal marks start hidden: MultiPlayerGUI shows them on cleared missions only.
        foreach (Transform t in Find(root, "MissionHolder").transform)
        {
            // Declared inside the loop body, so each lambda captures its own button rather than
            // the last one.
            GameObject button = t.gameObject;
            button.GetComponent<UIButton>().onClick.Add(() => gui.StartMission(button));
            // White with alpha 0 keeps the medal sprite present but invisible until MultiPlayerGUI
            // changes its colour.
            t.Find("finishiedMedal").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
        }
        foreach (Transform t in Find(root, "MissionHolderChallanges").transform)
        {
            GameObject button = t.gameObject;
            // The clicked button object is passed in, so one handler serves all six co-op buttons.
            button.GetComponent<UIButton>().onClick.Add(() => mpc.StartMultiPlayerMission(button));
            t.Find("finishiedMedal").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
        }
        Click(root, "ButtonWorldCup", mpc.StartWCMission);
    }

    // Start order matters: the plane before Smoke (SmokeRotating.Start hides it; the plane finds it
    // in its Start); Awake: GUIGame finds the HUD objects, so they start active.
    const string GameTree = @"
GameScene
  Main Camera : Camera
  MedalHandler : MedalHandler
  SoundPlayer : SoundPlayer AudioSource
  Plane : PlaneController Animator Collider2D Rigidbody2D PlaneSound AudioSource
    flame : SpriteRenderer
  Goals
    Goal1 : Goal Collider2D SpriteRenderer
    Goal2 : Goal Collider2D SpriteRenderer
    Goal3 : Goal Collider2D SpriteRenderer
  Pole : Killer Collider2D
  Tower : Killer Collider2D
  ScreenEnd : Killer Collider2D
  MovingPole : LinearMovment Killer Collider2D
  Smoke : SmokeRotating SpriteRenderer
  WrenchZone : SpriteRenderer
  GameController : GameController CoworkGame CoworkFriend
  TimeKeeper : TimeKeeper
  BackButtonGame : BackButtonGame
  SpeedHackingFlager : SpeedHackingFlager
  WorldCup : WorldCupController WorldCupGUI WorldCupServer
  GUI : GUIGame
    JoystickLeft : UIJoyStick
      Knob : UITexture
    ParentThrottle
      Throttle : ThrottleButton UITexture
    ThrottleInfo : UILabel
    KeepSpeedCheckBox : UIToggle
    miscLabel : UILabel
    lapsTopLabel : UILabel
    lapslabel : UILabel
    label_time : UILabel
    poleCountLabel : UILabel
    Menubutton : UIButton ButtonHandlerGame
    BuyWrenches : UIButton ButtonHandlerGame
    GUITutorial : GUITutorial
";

    /// <summary>
    /// Builds the level: it places the plane, goals and killers in world units, sets goal order and
    /// death types, and wires the throttle, flame toggle and World Cup objects.
    /// </summary>
    static void Game()
    {
        GameObject root = StandIn.Tree.Build(GameTree);
        Clips(root);

        // The plane starts at x -4, to the left of the goals at -1, 2 and 4.
        Find(root, "Plane").transform.localPosition = new Vector3(-4f, 0f, 0f);
        Place(root, "Goal1", -1f, 1f);
        Place(root, "Goal2", 2f, 1f);
        Place(root, "Goal3", 4f, -1f);
        Place(root, "Pole", 0f, -2f);
        Place(root, "Tower", 2f, 3f);
        // ScreenEnd at x 8.5 lies right of every goal, so flying past the last goal reaches it.
        Place(root, "ScreenEnd", 8.5f, 0f);
        Place(root, "MovingPole", -2f, -3f);
        // Goals are numbered 1 to 3 in left-to-right order.
        Get<Goal>(root, "Goal1").visitId = 1;
        Get<Goal>(root, "Goal2").visitId = 2;
        Get<Goal>(root, "Goal3").visitId = 3;
        Get<Killer>(root, "Pole").deathType = DeathType.Pole;
        Get<Killer>(root, "Tower").deathType = DeathType.Tower;
        Get<Killer>(root, "ScreenEnd").deathType = DeathType.ScreenEnd;
        // The moving obstacle counts as a pole death, the same as the fixed pole.
        Get<Killer>(root, "MovingPole").deathType = DeathType.Pole;
        LinearMovment mover = Get<LinearMovment>(root, "MovingPole");
        // Its two points share x -2, so it travels vertically from y -3 to -1.5, and the first
        // point equals its placed position.
        mover.pointList = new List<Vector2> { new Vector2(-2f, -3f), new Vector2(-2f, -1.5f) };
        mover.speed = 1f;

        ThrottleButton throttle = Get<ThrottleButton>(root, "Throttle");
        throttle.infoLabelGameObject = Find(root, "ThrottleInfo");
        throttle.infoLabel = Get<UILabel>(root, "ThrottleInfo");

        GUIGame gui = Get<GUIGame>(root, "GUI");
        gui.poleCountLabel = Get<UILabel>(root, "poleCountLabel");
        // The keep-speed checkbox drives the plane flame through GUIGame.
        Get<UIToggle>(root, "KeepSpeedCheckBox").onChange.Add(gui.ToogleFlame);

        WorldCupController wc = Get<WorldCupController>(root, "WorldCup");
        // Controller, GUI and server all sit on the WorldCup object.
        wc.wcGUI = Get<WorldCupGUI>(root, "WorldCup");
        wc.wcGUI.MainMenuButton = Find(root, "Menubutton");
        // The GameController object holds no WorldCupController, so the GetComponent fallback in
        // GameController.Start would find none there.
        Get<GameController>(root, "GameController").worldCupController = wc;
    }

    // SoundPlayer's clips: blank placeholders named after its fields (no sound files here).
    static void Clips(GameObject root)
    {
        // GetFields() returns the public fields, so every public AudioClip field gets a new clip
        // whose name equals the field's name.
        SoundPlayer player = Get<SoundPlayer>(root, "SoundPlayer");
        foreach (FieldInfo field in typeof(SoundPlayer).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(player, new AudioClip { name = field.Name });
    }

    static void Place(GameObject root, string name, float x, float y)
    {
        // localPosition is relative to the parent, and every placed object is a direct child of
        // the scene root. z is kept at 0.
        Find(root, name).transform.localPosition = new Vector3(x, y, 0f);
    }

    // An object of that name under root (inactive ones too); the scene text above must hold it.
    static GameObject Find(GameObject root, string name)
    {
        // Throws with the missing name, so a mismatch between tree text and wiring fails at load
        // rather than later as a null.
        GameObject found = FindOrNull(root, name);
        if (found == null)
            throw new InvalidOperationException("scene has no " + name);
        return found;
    }

    static GameObject FindOrNull(GameObject go, string name)
    {
        // Depth-first search with the root itself checked first. The first match in tree order
        // wins, and walking Transform children reaches inactive objects that GameObject.Find would
        // skip.
        if (go.name == name)
            return go;
        foreach (Transform t in go.transform)
        {
            GameObject found = FindOrNull(t.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }

    static T Get<T>(GameObject root, string name) where T : Component
    {
        T c = Find(root, name).GetComponent<T>();
        if (c == null)
            throw new InvalidOperationException(name + " has no " + typeof(T).Name);
        return c;
    }

    static void Click(GameObject root, string name, Action handler)
    {
        Get<UIButton>(root, name).onClick.Add(handler);
    }
}
