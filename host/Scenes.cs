// The three scenes of the game as the engine would load them: the objects the scripts find by name
// or hold in public fields, their components, and the click wiring the scenes hold. No art.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Scenes
{
    public static void Load(string name)
    {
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
        if (GameObject.Find("ListInvoker") == null)
            StandIn.Tree.Build("ListInvoker : MedalListInvoker TimeGetter FaceBookBridge AdHandler");
    }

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

    static void Menu()
    {
        GameObject root = StandIn.Tree.Build(MenuTree);
        MainMenuController mmc = C<MainMenuController>(root, "WorldScript");
        mmc.logoGameObject1 = F(root, "Logo");
        mmc.logoGameObject2 = F(root, "Logo2");
        mmc.buttonsMainMenu = F(root, "ButtonsMainMenu");
        mmc.settingsGameObject = F(root, "Settings");
        mmc.contactGameObject = F(root, "Contact");
        mmc.toogleSound = C<UIToggle>(root, "SoundToggle");
        mmc.QuitGameGUI = F(root, "QuitGame");
        C<GUITweening>(root, "WorldScript").logoGameObject = F(root, "Logo");

        Click(root, "ButtonPlay", mmc.LoadMultiPlayerLevel);
        Click(root, "ButtonSettings", mmc.SetMenuSetting);
        Click(root, "ButtonContact", mmc.SetMenuContact);
        Click(root, "ButtonBackSettings", mmc.SetMenuMain);
        Click(root, "ButtonBackContact", mmc.SetMenuMain);
        Click(root, "ButtonDeletePilot", mmc.DeleteCharacter);
        Click(root, "ButtonQuitYes", mmc.QuitGame);
        Click(root, "ButtonQuitNo", mmc.DestroyQuitGame);
        C<UIToggle>(root, "SoundToggle").onChange.Add(mmc.ToogleSound);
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

    static void MultiPlayer()
    {
        StringBuilder single = new StringBuilder();
        for (int i = 1; i <= 15; i++)
            single.Append("        " + i + " : UIButton\n          finishiedMedal : UISprite\n");
        StringBuilder coop = new StringBuilder();
        for (int i = 1001; i <= 1006; i++)
            coop.Append("        " + i + " : UIButton\n          finishiedMedal : UISprite\n");
        GameObject root = StandIn.Tree.Build(MultiPlayerTree.Replace("{0}", single.ToString()).Replace("{1}", coop.ToString()));
        Clips(root);

        MultiPlayerGUI gui = C<MultiPlayerGUI>(root, "UI Root");
        gui.uiRoot = F(root, "UI Root");
        gui.giveWrenchInput = C<UIInput>(root, "GiveWrenchInput");
        gui.GUIChallanges = F(root, "GUIChallanges");
        gui.GUIChallangesMissionHolder = F(root, "MissionHolderChallanges");
        gui.GUISinglePlayer = F(root, "GUISinglePlayer");
        gui.GUIProfile = F(root, "GUIProfile");
        gui.topLists = F(root, "TopLists");
        gui.missionHolderChallangesButton = F(root, "ButtonChallanges");
        gui.missionHolderSinglePlayerButton = F(root, "ButtonSinglePlayer");
        gui.topListButton = F(root, "ButtonTopList");
        gui.profileButton = F(root, "Profile");
        gui.guiToplist = C<GUITopList>(root, "TopLists");
        gui.ButtonGlobalList = F(root, "TopListAll");
        gui.ButtonLocalList = F(root, "TopListLang");
        gui.ButtonTeamList = F(root, "TopListTeam");
        gui.MedalInTopList = F(root, "MedalInTopList");
        gui.TrophyInMedalList = F(root, "TrophyInMedalList");
        gui.langExplaination = F(root, "LangExplaination");
        gui.backButton = C<UIButton>(root, "ButtonBack");
        gui.medalCount = C<UILabel>(root, "MedalCount");
        gui.listTopLabel = C<UILabel>(root, "ListTopLabel");
        gui.responseLabelGiveAway = C<UILabel>(root, "GiveAwayResponse");
        gui.collectLabel = C<UILabel>(root, "CollectResponse");
        gui.nameProfile = C<UILabel>(root, "NameProfile");
        gui.teamProfile = C<UILabel>(root, "TeamProfile");
        gui.coworkProfile = C<UILabel>(root, "CoworkProfile");
        gui.wrenchesProfile = C<UILabel>(root, "WrenchesProfile");
        gui.promoteWrenchesLabel = C<UILabel>(root, "PromoteWrenches");

        GUITopList top = gui.guiToplist;
        top.topListLabel = C<UILabel>(root, "TopListNames");
        top.medalListLabel = C<UILabel>(root, "TopListMedals");
        top.noNameLabel = C<UILabel>(root, "NoNameLabel");
        top.ScrollView = F(root, "Scroll View");

        MultiPlayerController mpc = C<MultiPlayerController>(root, "MultiPlayerController");
        // Medal marks start hidden: MultiPlayerGUI shows them on cleared missions only.
        foreach (Transform t in F(root, "MissionHolder").transform)
        {
            GameObject button = t.gameObject;
            button.GetComponent<UIButton>().onClick.Add(() => gui.StartMission(button));
            t.Find("finishiedMedal").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
        }
        foreach (Transform t in F(root, "MissionHolderChallanges").transform)
        {
            GameObject button = t.gameObject;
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

    static void Game()
    {
        GameObject root = StandIn.Tree.Build(GameTree);
        Clips(root);

        F(root, "Plane").transform.localPosition = new Vector3(-4f, 0f, 0f);
        Place(root, "Goal1", -1f, 1f);
        Place(root, "Goal2", 2f, 1f);
        Place(root, "Goal3", 4f, -1f);
        Place(root, "Pole", 0f, -2f);
        Place(root, "Tower", 2f, 3f);
        Place(root, "ScreenEnd", 8.5f, 0f);
        Place(root, "MovingPole", -2f, -3f);
        C<Goal>(root, "Goal1").visitId = 1;
        C<Goal>(root, "Goal2").visitId = 2;
        C<Goal>(root, "Goal3").visitId = 3;
        C<Killer>(root, "Pole").deathType = DeathType.Pole;
        C<Killer>(root, "Tower").deathType = DeathType.Tower;
        C<Killer>(root, "ScreenEnd").deathType = DeathType.ScreenEnd;
        C<Killer>(root, "MovingPole").deathType = DeathType.Pole;
        LinearMovment mover = C<LinearMovment>(root, "MovingPole");
        mover.pointList = new List<Vector2> { new Vector2(-2f, -3f), new Vector2(-2f, -1.5f) };
        mover.speed = 1f;

        ThrottleButton throttle = C<ThrottleButton>(root, "Throttle");
        throttle.infoLabelGameObject = F(root, "ThrottleInfo");
        throttle.infoLabel = C<UILabel>(root, "ThrottleInfo");

        GUIGame gui = C<GUIGame>(root, "GUI");
        gui.poleCountLabel = C<UILabel>(root, "poleCountLabel");
        C<UIToggle>(root, "KeepSpeedCheckBox").onChange.Add(gui.ToogleFlame);

        WorldCupController wc = C<WorldCupController>(root, "WorldCup");
        wc.wcGUI = C<WorldCupGUI>(root, "WorldCup");
        wc.wcGUI.MainMenuButton = F(root, "Menubutton");
        C<GameController>(root, "GameController").worldCupController = wc;
    }

    // SoundPlayer's clips: blank placeholders named after its fields (no sound files here).
    static void Clips(GameObject root)
    {
        SoundPlayer player = C<SoundPlayer>(root, "SoundPlayer");
        foreach (FieldInfo field in typeof(SoundPlayer).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(player, new AudioClip { name = field.Name });
    }

    static void Place(GameObject root, string name, float x, float y)
    {
        F(root, name).transform.localPosition = new Vector3(x, y, 0f);
    }

    // An object of that name under root (inactive ones too); the scene text above must hold it.
    static GameObject F(GameObject root, string name)
    {
        GameObject found = FindOrNull(root, name);
        if (found == null)
            throw new InvalidOperationException("scene has no " + name);
        return found;
    }

    static GameObject FindOrNull(GameObject go, string name)
    {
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

    static T C<T>(GameObject root, string name) where T : Component
    {
        T c = F(root, name).GetComponent<T>();
        if (c == null)
            throw new InvalidOperationException(name + " has no " + typeof(T).Name);
        return c;
    }

    static void Click(GameObject root, string name, Action handler)
    {
        C<UIButton>(root, name).onClick.Add(handler);
    }
}
