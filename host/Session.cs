// The start's state and its typed commands, one a line (Program reads them from stdin; tests may call Run).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds the engine hooks and replays one text command as UI or engine input, then steps frames. It
/// also mirrors physics trigger enter and exit for the plane, which the engine here does not
/// produce on its own.
/// </summary>
public class Session
{
    /// <summary>
    /// Seconds per frame for wait, so wait 1 steps 50 frames.
    /// </summary>
    const float FrameSeconds = 0.02f;

    /// <summary>
    /// Cleared at the start of each Start or Run, so each returns only its own output.
    /// </summary>
    readonly StringBuilder captured = new StringBuilder();
    readonly Action<string> echo;
    bool sceneLoaded;
    /// <summary>
    /// The plane's alive and repairing states as seen at the last frame check; they are compared by
    /// WatchPlane and the trigger command.
    /// </summary>
    bool alive, repairing;
    /// <summary>
    /// The object the plane crashed into through a trigger command; null after a crash in flight.
    /// </summary>
    GameObject crashedOn;

    // The object the plane entered last (trigger); it gets OnTriggerExit2D when the plane moves on.
    public GameObject LastTriggered { get; private set; }

    // quit typed or Application.Quit called.
    public bool Finished { get; private set; }

    public Session(string dataFolder, Action<string> echo = null)
    {
        this.echo = echo;
        // Creates the folder and any missing parents, and does nothing if it already exists.
        Directory.CreateDirectory(dataFolder);
        // These are assignments on StandIn.Engine itself, so a second Session replaces the first
        // one's output, data path and loader.
        StandIn.Engine.Output = Print;
        StandIn.Engine.DataPath = Path.GetFullPath(dataFolder);
        GlobalStates.local = true;
        // Marks the load so Step runs one more frame and the new scene's Start methods run before
        // the command returns.
        StandIn.Engine.SceneLoader = name => { sceneLoaded = true; Scenes.Load(name); };
    }

    // Loads MenuScene; returns what was printed.
    public string Start()
    {
        captured.Clear();
        Guard(() =>
        {
            Application.LoadLevel("MenuScene");
            Step(1);
        });
        return captured.ToString();
    }

    // Runs one command line; returns what was printed.
    public string Run(string line)
    {
        captured.Clear();
        // Exceptions from the command are printed, not thrown, so Program's read loop keeps going.
        Guard(() => Execute(line.Trim()));
        // Application.Quit inside a command ends the session just as typing quit does.
        if (StandIn.Engine.QuitRequested)
            Finished = true;
        return captured.ToString();
    }

    void Execute(string line)
    {
        // Blank lines and lines starting with # do nothing and step no frames.
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        // The line is trimmed and non-empty here, so w has at least one word.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string cmd = w[0].ToLowerInvariant();
        switch (cmd)
        {
            case "press":
            case "down":
            case "up":
            {
                if (w.Length < 2) { Print("usage: " + cmd + " NAME"); return; }
                // Takes the whole rest of the line, so names with spaces such as "UI Root" work.
                GameObject go = Named(Rest(line));
                if (go == null) return;
                if (cmd == "press") StandIn.Ui.Press(go);
                else if (cmd == "down") StandIn.Ui.Down(go);
                else StandIn.Ui.Up(go);
                Step(1);
                return;
            }
            case "type":
            {
                if (w.Length < 2) { Print("usage: type NAME TEXT"); return; }
                GameObject go = Named(w[1]);
                if (go == null) return;
                // Searches for the name only after the command word, then drops the one separating
                // space and keeps any later spaces. "type GiveWrenchInput 50" gives "50"; with no
                // text, the input is set empty.
                string rest = line.Substring(line.IndexOf(w[1], w[0].Length, StringComparison.Ordinal) + w[1].Length);
                StandIn.Ui.Type(go, rest.Length > 0 ? rest.Substring(1) : string.Empty);
                Step(1);
                return;
            }
            case "drag":
            {
                float x, y;
                // The last two words must parse as numbers; everything between them and the
                // command is the name.
                if (w.Length < 4 || !Num(w[w.Length - 2], out x) || !Num(w[w.Length - 1], out y)) { Print("usage: drag NAME X Y"); return; }
                string name = Rest(line);
                // Strips the numbers from the end: "drag Scroll View 0 -40" leaves "Scroll View 0"
                // and then "Scroll View".
                name = name.Substring(0, name.Length - w[w.Length - 1].Length).TrimEnd();
                name = name.Substring(0, name.Length - w[w.Length - 2].Length).TrimEnd();
                GameObject go = Named(name);
                if (go == null) return;
                StandIn.Ui.Drag(go, new Vector2(x, y));
                Step(1);
                return;
            }
            case "key":
                if (w.Length != 2 || w[1].ToLowerInvariant() != "escape") { Print("usage: key escape"); return; }
                StandIn.Engine.PressKey(KeyCode.Escape);
                Step(1);
                return;
            case "touch":
            {
                float x, y;
                if (w.Length != 3 || !Num(w[1], out x) || !Num(w[2], out y)) { Print("usage: touch X Y"); return; }
                Vector3 before = PlanePosition();
                StandIn.Engine.Touch(new Vector2(x, y));
                Step(1);
                // A touch that moves the plane counts as leaving the last trigger, as the engine's
                // physics would report.
                if (PlanePosition() != before)
                    LeaveLastTriggered();
                return;
            }
            case "trigger":
            {
                if (w.Length < 2) { Print("usage: trigger NAME"); return; }
                GameObject go = Named(Rest(line));
                if (go == null) return;
                Collider2D plane = PlaneController.planeInctance != null ? PlaneController.planeInctance.GetComponent<Collider2D>() : null;
                if (plane == null) { Print("no plane in this scene"); return; }
                // The previous trigger is exited before the new one is entered, so at most one
                // trigger is tracked at a time.
                LeaveLastTriggered();
                LastTriggered = go;
                go.SendMessage("OnTriggerEnter2D", plane);
                // If this enter killed the plane, the object is remembered so a wrench repair can
                // re-enter it.
                if (alive && !PlaneController.planeInctance.isAlive)
                    crashedOn = go;
                alive = PlaneController.planeInctance.isAlive;
                Step(1);
                return;
            }
            case "wait":
            {
                float s;
                if (w.Length != 2 || !Num(w[1], out s) || s < 0) { Print("usage: wait SECONDS"); return; }
                // Rounds to whole frames, with at least one: 0.01 gives 0.5, rounded to 0 and
                // raised to 1. 0.05 gives 2.5, rounded half to even to 2.
                Step(Math.Max(1, (int)Math.Round(s / FrameSeconds)));
                return;
            }
            case "show":
                StandIn.Ui.Show();
                ShowPlane();
                return;
            case "quit":
                // Sets Finished only; scripts get no quit request.
                Finished = true;
                return;
            case "help":
                Print("commands: press NAME | down NAME | up NAME | type NAME TEXT | drag NAME X Y | key escape");
                Print("  touch X Y (screen pixels, 1280x800) | trigger NAME (the plane enters NAME) | wait SECONDS | show | quit");
                return;
            default:
                Print("unknown command: " + w[0] + " (help lists them)");
                return;
        }
    }

    // The line without its first word (a name may contain spaces).
    static string Rest(string line)
    {
        int i = line.IndexOf(' ');
        return i < 0 ? string.Empty : line.Substring(i + 1).Trim();
    }

    // The first active object of that name; null (and an error line) if none.
    GameObject Named(string name)
    {
        // GameObject.Find finds only active objects.
        GameObject go = GameObject.Find(name);
        if (go == null)
            Print("no active object " + name);
        return go;
    }

    void LeaveLastTriggered()
    {
        if (LastTriggered == null)
            return;
        Collider2D plane = PlaneController.planeInctance != null ? PlaneController.planeInctance.GetComponent<Collider2D>() : null;
        GameObject left = LastTriggered;
        // Cleared before the exit message, so the tracked trigger is dropped even when no plane
        // exists to send it.
        LastTriggered = null;
        if (plane != null)
            left.SendMessage("OnTriggerExit2D", plane);
    }

    Vector3 PlanePosition()
    {
        return PlaneController.planeInctance != null ? PlaneController.planeInctance.transform.position : Vector3.zero;
    }

    // A repair puts the plane back where it crashed: inside the obstacle it crashed into, which the
    // engine's physics would report entered again. A crash in flight (time, speed) was into none.
    void WatchPlane()
    {
        PlaneController plane = PlaneController.planeInctance;
        bool aliveNow = plane != null && plane.isAlive, repairingNow = plane != null && plane.isUsingWrench;
        // A crash that first shows up here, after a frame, came from time or speed, not from a
        // trigger command. That command has already updated alive itself.
        if (alive && !aliveNow)
            crashedOn = null;
        // Acts only on the frame the repair starts, not on every frame while it lasts.
        if (repairingNow && !repairing && crashedOn != null)
        {
            LastTriggered = crashedOn;
            crashedOn.SendMessage("OnTriggerEnter2D", plane.GetComponent<Collider2D>());
        }
        alive = aliveNow;
        repairing = repairingNow;
    }

    // Plane position in screen pixels (for touch during a wrench repair), size and engine sound.
    void ShowPlane()
    {
        PlaneController plane = PlaneController.planeInctance;
        if (plane == null || Camera.main == null)
            return;
        // Screen pixels from the main camera, matching the coordinates the touch command takes.
        Vector3 s = Camera.main.WorldToScreenPoint(plane.transform.position);
        AudioSource engine = plane.GetComponent<AudioSource>();
        Print(string.Format(CultureInfo.InvariantCulture, "plane at {0:0} {1:0} (throttle {2:0.00}) size {3:0.00}, engine volume {4:0.00} pitch {5:0.00}",
            s.x, s.y, plane.throttlePower, plane.transform.localScale.x, engine.volume, engine.pitch));
    }

    // Steps frames; a frame that loaded a scene is followed by one more so the scene's Start runs.
    void Step(int frames)
    {
        // Stops early once quit is requested, so no frames run after Application.Quit.
        for (int i = 0; i < frames && !StandIn.Engine.QuitRequested; i++)
        {
            sceneLoaded = false;
            StandIn.Engine.Step();
            if (sceneLoaded)
            {
                sceneLoaded = false;
                StandIn.Engine.Step();
            }
            // Checked after every frame, so crash and repair edges are seen frame by frame.
            WatchPlane();
        }
    }

    void Guard(Action a)
    {
        try
        {
            a();
        }
        catch (Exception e)
        {
            // SendMessage and other reflection calls wrap the real exception, so the unwrapped one
            // is the one reported.
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            string where = string.Empty;
            if (e.StackTrace != null)
            {
                // Only the top frame is kept, to give the error line a short location.
                string first = e.StackTrace.Split('\n')[0].Trim();
                where = " (" + first + ")";
            }
            Print("[error] " + e.GetType().Name + ": " + e.Message + where);
        }
    }

    static bool Num(string s, out float v)
    {
        // Invariant culture, so "0.5" parses the same under any system locale.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    void Print(string s)
    {
        // Output is both kept for the return value and echoed, when an echo was given.
        captured.AppendLine(s);
        if (echo != null)
            echo(s);
    }
}
