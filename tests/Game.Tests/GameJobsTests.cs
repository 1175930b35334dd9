/*
 * Drives the game host through typed scripts and checks what it prints. The scripts cover flying,
 * the level clock, crashes and ads, wrench repairs, single-player and co-op clears, purchases,
 * quitting, tutorials and laps. Each out-of-process test joins shared command lists with
 * Harness.Commands and runs them. It then cuts the output at "markN" lines and matches labels,
 * buttons and plane lines. A "markN" line is a press of a button that does not exist, which the
 * host echoes. The second class calls the game's static classes directly, so it joins the
 * non-parallel InProcess collection and puts back, in finally blocks, the statics it sets.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game scene through the host, then the rules it rests on.
public class GameJobsTests
{
    /// <summary>
    /// Starts level 1 from the main menu and closes both tutorial dialogs, leaving the plane ready
    /// to fly.
    /// </summary>
    static readonly string[] Level1 = { "press ButtonPlay", "press 1", "press ButtonOkTutorial1", "press ButtonOkTutorialKill" };
    /// <summary>
    /// Holds joystick and throttle for half a second so the plane is airborne before goals or
    /// obstacles are triggered.
    /// </summary>
    static readonly string[] Fly = { "down JoystickLeft", "down Throttle", "wait 0.5" };
    /// <summary>
    /// The three goals in order; out-of-order goals do not count (see the laps test).
    /// </summary>
    static readonly string[] Goals = { "trigger Goal1", "trigger Goal2", "trigger Goal3" };
    /// <summary>
    /// Hitting a pole and waiting a second lets the crash screen appear before the next command.
    /// </summary>
    static readonly string[] Crash = { "trigger Pole", "wait 1" };

    /// <summary>
    /// Sets the pilot name through the challenges menu; server-side features such as the top list
    /// and teammates need a named pilot.
    /// </summary>
    static string[] Name(string name)
    {
        return new[] { "press ButtonPlay", "press ButtonChallanges", "type NameInput " + name, "press ButtonOkName" };
    }

    // Every "plane at X Y (throttle T) size S, engine volume V pitch P" line: x, y, throttle, size, volume, pitch.
    static List<float[]> Planes(string output)
    {
        // The six groups map to array indexes 0 to 5: x, y, throttle, size, volume, pitch. Only
        // size lacks a minus sign in its pattern, and every group goes through ParseFloat.
        return Regex.Matches(output, @"plane at (-?\d+) (-?\d+) \(throttle (-?[\d.]+)\) size ([\d.]+), engine volume (-?[\d.]+) pitch (-?[\d.]+)")
            .Select(m => m.Groups.Cast<Group>().Skip(1).Select(g => ParseFloat(g.Value)).ToArray()).ToList();
    }

    /// <summary>
    /// Invariant culture so "0.5" parses the same whatever the test machine's locale.
    /// </summary>
    static float ParseFloat(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // The output after a marker typed as "press NAME" (the host answers "no active object NAME").
    static string After(string output, string marker)
    {
        // Fails the test with a named message rather than letting Substring throw on -1. The
        // returned text starts at the marker line itself.
        int i = output.IndexOf("no active object " + marker);
        Assert.True(i >= 0, "marker " + marker + " missing");
        return output.Substring(i);
    }

    // The output between two markers (null: from the start / to the end).
    static string Part(string output, string from, string to)
    {
        string rest = from == null ? output : After(output, from);
        // The "to" marker must come after "from"; if it is missing, IndexOf gives -1 and Substring
        // throws instead of returning text.
        return to == null ? rest : rest.Substring(0, rest.IndexOf("no active object " + to));
    }

    static int Count(string output, string text)
    {
        // Escaping keeps brackets in texts such as "[ad] interstitial shown" literal.
        return Regex.Matches(output, Regex.Escape(text)).Count;
    }

    [Fact]
    public void Flying()
    {
        // Three phases, each followed by "show": throttle alone, then joystick dragged by 0 50
        // with throttle for a second, then throttle released for 0.2 s. The joystick is then
        // released and Goal1 triggered, with a show after each.
        string o = Harness.Play(Harness.Commands(Level1, "down Throttle", "wait 0.5", "show", "up Throttle",
            "down JoystickLeft", "drag JoystickLeft 0 50", "down Throttle", "wait 1", "show",
            "up Throttle", "wait 0.2", "show", "up JoystickLeft", "show", "trigger Goal1", "show"));
        var p = Planes(o);
        // Throttle without a finger on the joystick gives no thrust; the plane stays at its start
        // point 320, 400.
        Assert.True(p[0][2] <= 0f && p[0][0] == 320 && p[0][1] == 400, "no joystick: no throttle");
        // A drag of 0 50 moves only y, so x stays at 320 while y rises past 440.
        Assert.True(p[1][2] > 1f && p[1][1] > 440 && p[1][0] == 320, "flies up");
        // After releasing throttle its value falls but y still grows, so the plane keeps climbing
        // on its momentum.
        Assert.True(p[2][2] < p[1][2] && p[2][1] > p[1][1], "slows");
        Assert.Contains("label ThrottleInfo: Put finger on joystick!", o);
        // Size starts exactly at 0.6 and never shrinks across the three shows.
        Assert.True(p[0][3] == 0.6f && p[1][3] > p[0][3] && p[2][3] >= p[1][3], "grows");
        // Volume and pitch both rise with throttle and volume drops again once throttle is
        // released.
        Assert.True(p[1][4] > p[0][4] && p[1][5] > p[0][5] && p[2][4] < p[1][4], "engine sound follows the throttle");
        // Before any goal is hit, only Goal1 carries a colour; Goal2 prints without one.
        Assert.StartsWith("sprite Goal1: RGBA(255, 255, 0, 255)\nsprite Goal2\n", o.Substring(o.IndexOf("sprite Goal1")));
        // Hitting Goal1 recolours it and passes the first colour on to Goal2, leaving Goal3 plain.
        Assert.Contains("sprite Goal1: RGBA(76, 255, 76, 255)\nsprite Goal2: RGBA(255, 255, 0, 255)\nsprite Goal3\n", o);
    }

    [Fact]
    public void Clock()
    {
        // Clears level 1 first so level 5 is open. From level 5's start it flies 0.5 + 2 s to
        // mark1, then waits 7, 4 and 5 s with a show after each. Last it uses the wrench and
        // restarts after mark2.
        string o = Harness.Play(Harness.Commands(Level1, Fly, Goals, "wait 3.5", "press Button_MainMenu", "press ButtonOkFreewrench",
            "press 5", "show", "press mark0", Fly, "wait 2", "show", "press mark1", "wait 7", "show", "wait 4", "show", "wait 5", "show",
            "press Wrenchbutton", "press mark2", "press DieSPButton", "show"));
        // Level 5 shows 17.00 before the clock starts.
        Assert.Contains("label label_time: 17.00", Part(o, null, "mark0"));
        // 17 - 0.5 (Fly) - 2 = 14.5, so the clock reads 14.xx.
        Assert.Matches(@"label label_time: 14\.\d\d", After(o, "mark0"));
        // Pairs each time label with the colour line that may follow it; an empty colour group
        // means no colour was printed.
        string[] late = Regex.Matches(After(o, "mark1"), @"label label_time: (.*)\n(colour label_time: (.*)\n)?").Select(m => m.Groups[1].Value + " " + m.Groups[3].Value).ToArray();
        // 14.5 - 7 = 7.5 gives 7.xx, already tinted as a warning.
        Assert.Matches(@"^7\.\d\d RGBA\(253, 141, 141, 255\)$", late[0]);
        // A further 4 s gives 3.xx in full red.
        Assert.Matches(@"^3\.\d\d RGBA\(255, 0, 0, 255\)$", late[1]);
        // Another 5 s would take the clock below zero; that run-out shows the restart message and
        // disables the wrench.
        string timeOut = After(o, "mark1");
        Assert.Contains("label labelUsedWrenchRun: Time is 0. You have to restart", timeOut);
        Assert.Contains("button Wrenchbutton (disabled)", timeOut);
        Assert.Contains("[ui] Wrenchbutton is disabled", timeOut);
        // Restarting after the time-out resets the clock to 17.00 without a colour line.
        Assert.Contains("label label_time: 17.00", After(o, "mark2"));
        Assert.DoesNotContain("colour label_time", After(o, "mark2"));
    }

    [Fact]
    public void Crashing()
    {
        // The first death comes from releasing throttle mid-air and falling for 3 s rather than
        // from an obstacle.
        var script = new List<string>(Harness.Commands(Level1, Fly, "up Throttle", "wait 3", "show", "press DieSPButton", "show", "press mark1"));
        // Cycled by i % 4, so i = 2 to 13 starts at ScreenEnd: ScreenEnd, MovingPole, Pole, Tower,
        // and so on.
        string[] killers = { "Pole", "Tower", "ScreenEnd", "MovingPole" };
        // Twelve more deaths, each followed by a restart, bring the count to 13 at mark13.
        for (int i = 2; i <= 13; i++)
            script.AddRange(new[] { "trigger " + killers[i % 4], "wait 1", "press DieSPButton" });
        // The 14th death is the Crash list after mark13.
        script.AddRange(Harness.Commands("press mark13", Crash, "show"));
        string o = Harness.Play(script.ToArray());

        string slow = Part(o, null, "mark1");
        Assert.Contains("label label_died: Crashed!", slow);
        Assert.Matches(@"label funnyTextLabel: \S", slow);
        // After the fall the restart puts the plane back at 320, 400.
        Assert.Equal(320f, Planes(slow).Last()[0]);
        Assert.Equal(400f, Planes(slow).Last()[1]);
        // No interstitial during the first 13 deaths, exactly one at the 14th.
        Assert.Equal(0, Count(Part(o, null, "mark13"), "[ad] interstitial shown"));
        Assert.Equal(1, Count(After(o, "mark13"), "[ad] interstitial shown"));
    }

    [Fact]
    public void RepairWithWrench()
    {
        // Builds up speed, crashes, repairs with the wrench, then tries to fly off at mark1. It
        // drags the plane to 350 500 and onto a Tower (mark2), then to 330 480 with KeepSpeed on
        // (mark3). Last it crashes twice more with one more repair (mark4).
        string o = Harness.Play(Harness.Commands(Level1, "down JoystickLeft", "drag JoystickLeft 0 50", "down Throttle", "wait 1",
            "show", Crash, "show", "press Wrenchbutton", "show", "press mark1",
            "up Throttle", "up JoystickLeft", "touch 1200 100", "down JoystickLeft", "down Throttle", "wait 0.2", "show", "press mark2",
            "up Throttle", "up JoystickLeft", "touch 350 500", "show", "trigger Tower", "down JoystickLeft", "down Throttle", "show", "press mark3",
            "up Throttle", "up JoystickLeft", "touch 330 480", "press KeepSpeedCheckBox", "down JoystickLeft", "down Throttle", "show",
            "press mark4", Crash, "press Wrenchbutton", "up JoystickLeft", "touch 330 480", "down JoystickLeft", "down Throttle", Crash, "show"));
        var p = Planes(o);
        // Position and throttle just before the first crash; later checks compare against them.
        float x = p[0][0], y = p[0][1], speed = p[0][2];
        string repaired = Part(o, null, "mark1");
        Assert.Contains("label label_amountWrench: 3", repaired);
        // The repair puts the plane back where it was before hitting the pole (p[2] is the show
        // after Wrenchbutton).
        Assert.Equal(new[] { x, y }, new[] { p[2][0], p[2][1] });
        Assert.Contains("label ThrottleInfo: Move plane from obstacle", repaired.Substring(repaired.LastIndexOf("Wrenchbutton")));

        string notMoved = Part(o, "mark1", "mark2");
        // A touch at 1200 100 leaves the plane where it was.
        Assert.Equal(new[] { x, y }, Planes(notMoved)[0].Take(2).ToArray());
        // With the plane still touching the pole, throttle stays at zero or below.
        Assert.True(Planes(notMoved)[0][2] <= 0f, "blocked on the pole until moved");

        string onObstacle = Part(o, "mark2", "mark3");
        // The touch at 350 500 sets x to 350, but y can rise by at most 40 over the repair point.
        // With y = 440, for example, it lands at 480.
        Assert.Equal(new[] { 350f, System.Math.Min(500f, y + 40) }, Planes(onObstacle)[0].Take(2).ToArray());
        Assert.Contains("label ThrottleInfo: Move plane from obstacle", onObstacle);
        // Triggering Tower while placed blocks thrust, and the obstacle hint shows.
        Assert.True(Planes(onObstacle).Last()[2] <= 0f, "blocked");
        // With KeepSpeedCheckBox pressed, the first plane line after moving off holds nearly the
        // pre-crash throttle, within 0.2.
        Assert.True(Planes(Part(o, "mark3", "mark4"))[0][2] > speed - 0.2f, "keep speed");

        string last = After(o, "mark4");
        // A second repair in one run disables the wrench and leaves 1 wrench.
        Assert.Contains("label labelUsedWrenchRun: 2 wrenches used. Restart needed", last);
        Assert.Contains("button Wrenchbutton (disabled)", last);
        Assert.Contains("label label_amountWrench: 1", last);
    }

    [Fact]
    public void SinglePlayerLevelCleared()
    {
        string name = Harness.UniqueName("sp");
        // Names the pilot, then clears level 1 twice in a row via PlayAgain. It returns to the
        // menu and clears it a third time, then opens the top list.
        string o = Harness.Play(Harness.Commands(Name(name), "press ButtonSinglePlayer", "press 1", "press ButtonOkTutorial1", "press ButtonOkTutorialKill",
            Fly, Goals, "wait 3.5", "show", "press Button_PlayAgain", "press mark1", Fly, Goals, "wait 3.5", "show",
            "press Button_MainMenu", "press mark2", "press ButtonOkFreewrench", "show", "press 1", Fly, Goals, "wait 3.5",
            "press mark3", "press Button_MainMenu", "press ButtonOkFreewrench", "press ButtonTopList", "wait 1", "show"));
        string first = Part(o, null, "mark1");
        Assert.Contains("label label_levelCleared: Level cleared!", first);
        Assert.Contains("label GainedWrench: +1 wrench", first);
        Assert.Contains("button Button_MainMenu (enabled)", first);
        string again = After(o, "mark1");
        Assert.Contains("label label_levelCleared: Level cleared!", again);
        // Across all three clears, the wrench bonus appears only once.
        Assert.Equal(1, Count(o, "label GainedWrench"));
        Assert.Contains("label MedalCount: 1", After(o, "mark2"));
        // No interstitial after the first two clears; one comes once the third clear returns to
        // the menu.
        Assert.Equal(0, Count(Part(o, null, "mark3"), "[ad] interstitial shown"));
        Assert.Equal(1, Count(After(o, "mark3"), "[ad] interstitial shown"));
        // The pilot's own row in the top list is wrapped in the highlight markup with its rank.
        Assert.Matches(@"\[33FF33\]\d+\. " + name + @" \[-\]", o);
        Assert.Contains(@"[33FF33]1  <-", o);
    }

    [Fact]
    public void CoopLevelCleared()
    {
        // Separate save folders act as two phones; unique names let tests share the server.
        string mate = Harness.UniqueName("mate"), me = Harness.UniqueName("me"), mateFolder = Harness.NewSaveFolder();
        // The mate clears co-op level 1001 alone first, so it has a time of its own on the server.
        Harness.PlayIn(mateFolder, Harness.Commands(Name(mate), "press 1001", "press ButtonOkTutorial1", "press ButtonOkTutorialKill", Fly, Goals, "wait 1", "press OkTutCowork"));
        // Reused later so the mate's view can be printed both while linked and after removal.
        string[] mateClears = Harness.Commands("press ButtonPlay", "press ButtonChallanges", "press 1001", Fly, Goals, "wait 5", "show");
        string mateSees = null, third = null, mateAlone = null;
        string folder = Harness.NewSaveFolder();
        // My run holds throttle for 27 s before the goals, so the time shown at mark2 is that of
        // my first, slower clear. It searches myself (mark1), then an unknown name, then the mate
        // (mark2). It removes the mate after mark3.
        string o = Harness.PlayIn(folder, Harness.Commands(Name(me), "press 1001", "press ButtonOkTutorial1", "press ButtonOkTutorialKill",
            "down JoystickLeft", "down Throttle", "wait 27", Goals, "wait 1", "show", "press OkTutCowork", "wait 5", "show",
            "press Button_Addfriend", "press mark1", "type FriendNameInput " + me, "press Button_SearchFriend", "show",
            "type FriendNameInput " + Harness.UniqueName("nobody"), "press Button_SearchFriend", "show",
            "press mark2", "type FriendNameInput " + mate, "press Button_SearchFriend", "wait 5", "show"), () =>
            {
                // The link goes both ways: the mate learns of me, and a third pilot cannot add the mate.
                mateSees = Harness.PlayIn(mateFolder, mateClears);
                // A third pilot tries to add the already-linked mate while my host waits between
                // mark2 and mark3.
                third = Harness.Play(Harness.Commands(Name(Harness.UniqueName("third")), "press 1001", "press ButtonOkTutorial1", "press ButtonOkTutorialKill",
                    Fly, Goals, "wait 1", "press OkTutCowork", "wait 5", "press Button_Addfriend", "type FriendNameInput " + mate, "press Button_SearchFriend", "wait 1", "show"));
            }, "press mark3", "press Button_Removefriend", "press Button_RemoveFriend", "show");
        // Run after my host removed the mate, so the mate should see no teammate.
        mateAlone = Harness.PlayIn(mateFolder, mateClears);
        Assert.Contains("label label_FriendBestTime_desc: Teammate " + me + ":", mateSees);
        Assert.Contains("label label_searchResult: That pilot already has a teammate", third);
        Assert.Contains("label label_FriendBestTime_desc: No teammate", mateAlone);
        string alone = Part(o, null, "mark1");
        Assert.Contains("label label_tutorialCowork:", alone);
        Assert.Contains("label labal_serverresponse: New record!", alone);
        Assert.Contains("label label_TimeToBeat: Time to beat: 15", alone);
        Assert.DoesNotContain("GainedWrench", alone);
        string search = Part(o, "mark1", "mark2");
        // Searching one's own name prints an empty result line; \r? allows Windows line endings.
        Assert.Matches(@"^label label_searchResult: \r?$", search.Split('\n').First(l => l.Contains("label_searchResult")));
        Assert.Contains("label label_searchResult: No pilot with that name", search);
        // Taken from the first "Your best" in my output.
        string own = Regex.Match(o, @"Your best: ([\d.]+)").Groups[1].Value;
        // A solo time below the time to beat of 15 is a record, yet the checks before mark1 find
        // no wrench bonus.
        Assert.True(ParseFloat(own) < 15f, "alone under 15");

        string withMate = Part(o, "mark2", "mark3");
        Assert.Contains("label label_FriendBestTime_desc: Teammate " + mate + ":", withMate);
        float mateTime = ParseFloat(Regex.Match(withMate, @"label_FriendBestTime: ([\d.]+)").Groups[1].Value);
        // The mate's time is that of my 27-second run, so it exceeds 30.
        Assert.True(mateTime > 30f);
        // The total shown is own best plus mate's time; this adds the two parsed floats and prints
        // them with the test's current culture.
        Assert.Contains("label label_TotalTime: " + (ParseFloat(own) + mateTime).ToString(), withMate);
        Assert.Contains("label GainedWrench: +1 wrench", withMate);
        Assert.Contains("button Button_Removefriend (enabled)", withMate);
        string removed = After(o, "mark3");
        Assert.Contains("label label_FriendBestTime_desc: No teammate", removed);
        Assert.Contains("button Button_Addfriend (enabled)", removed);

        // A new run in the same folder: it crashes in level 1001, opens the duo menu and presses
        // search 16 times in a row.
        var tries = new List<string>(Harness.Commands("press ButtonPlay", "press ButtonOkFreewrench", "press ButtonChallanges", "press 1001", Crash,
            "press Button_DuoMenu", "wait 1", "show", "press Button_Addfriend", "press mark4"));
        for (int i = 0; i < 16; i++)
            tries.Add("press Button_SearchFriend");
        tries.Add("show");
        string o2 = Harness.PlayIn(folder, tries.ToArray());
        // The best time and the teammate's removal both come back from the save.
        Assert.Contains("label label_YourBestTime: Your best: " + own, o2);
        Assert.Contains("label label_FriendBestTime_desc: No teammate", o2);
        // Rapid repeated searches are throttled with a wait message.
        Assert.Contains("label label_searchResult: Wait a bit before trying again . . .", After(o2, "mark4"));
    }

    [Fact]
    public void BuyWrenches()
    {
        // Presses "20" and "500" on the buy panel before closing it; with billing left unpaid, the
        // wrench count stays at 3.
        string o = Harness.Play(Harness.Commands(Level1, Crash, "press BuyWrenches", "show", "press mark1", "press 20", "press 500",
            "press BuyWrenchClose", "show"));
        string panel = Part(o, null, "mark1");
        // Two spaces separate the count and the price in the label.
        Assert.Contains("label label_price: 20 wrenches  0.99 USD", panel);
        Assert.Contains("[billing] purchase wrench001: unpaid", o);
        string back = After(o, "mark1");
        Assert.Contains("label label_amountWrench: 3", back);
        // Closing the panel removes its labels from the printed screen.
        Assert.DoesNotContain("label_buyWrenches", back);
    }

    [Fact]
    public void InGameQuit()
    {
        // Escape while flying shows nothing (mark1). Escape after a crash and repair shows the
        // dialog (mark2). No closes it (mark3), and Escape then Yes returns to the main menu.
        string o = Harness.Play(Harness.Commands(Level1, Fly, "key escape", "show", "press mark1", Crash, "press Wrenchbutton",
            "key escape", "show", "press mark2", "press Button_NoQuit", "show", "press mark3", "key escape", "press Button_YesQuit", "show"));
        Assert.DoesNotContain("Go to main menu?", Part(o, null, "mark1"));
        Assert.Contains("label label_goToMainMenu: Go to main menu?", Part(o, "mark1", "mark2"));
        string no = Part(o, "mark2", "mark3");
        Assert.DoesNotContain("Go to main menu?", no);
        string yes = After(o, "mark3");
        Assert.Contains("button ButtonSinglePlayer", yes);
        // Quitting mid-level gives no medal.
        Assert.Contains("label MedalCount: 0", yes);
    }

    [Fact]
    public void Tutorials()
    {
        // Shared folder: the second run checks that tutorials seen once stay hidden.
        string folder = Harness.NewSaveFolder();
        // Opens level 1 with a show before each tutorial is closed, crashes and repairs after
        // mark1, then moves the plane and flies after mark2.
        string o = Harness.PlayIn(folder, Harness.Commands("press ButtonPlay", "press 1", "show", "press ButtonOkTutorial1", "show",
            "press ButtonOkTutorialKill", "press mark1", Crash, "show", "press Wrenchbutton", "show",
            "press mark2", "touch 350 450", "down JoystickLeft", "down Throttle", "show"));
        string start = Part(o, null, "mark1");
        Assert.Equal(1, Count(start, "label label_tutorial1:"));
        Assert.Equal(1, Count(start, "label label_tutorialKill:"));
        // The kill tutorial is printed only after tutorial 1, not with it.
        Assert.True(start.IndexOf("label_tutorialKill") > start.IndexOf("label_tutorial1"), "one at a time");
        string crash = Part(o, "mark1", "mark2");
        // A first crash and repair bring one showing each of the two wrench tutorials.
        Assert.Equal(1, Count(crash, "label label_tutorialWrench1:"));
        Assert.Equal(1, Count(crash, "label label_tutorialWrench2:"));
        Assert.DoesNotContain("label_tutorial", After(o, "mark2"));

        string again = Harness.PlayIn(folder, Harness.Commands("press ButtonPlay", "press ButtonOkFreewrench", "press 1", "show",
            Crash, "press Wrenchbutton", "show"));
        Assert.DoesNotContain("label_tutorial", again);
        // In the second run, the KeepSpeed checkbox reads off after the repair.
        Assert.Contains("toggle KeepSpeedCheckBox: off", again);
    }

    // Level 3 has 3 laps: goals out of order do not count, the level clears only after the last lap.
    [Fact]
    public void Laps_ClearOnlyAtTheEndOfTheLastLap()
    {
        // Clears level 1 to open level 3, then enters level 3 and closes the laps tutorial
        // (mark0). It triggers Goal2 and Goal3 without Goal1 (mark1), then runs three full goal
        // rounds at mark1, mark2 and mark3.
        string o = Harness.Play(Harness.Commands(Level1, Fly, Goals, "wait 3.5", "press Button_MainMenu", "press ButtonOkFreewrench",
            "press 3", "press mark0", "press ButtonOkTutorialLaps", Fly, "trigger Goal2", "trigger Goal3", "show", "press mark1",
            Goals, "show", "press mark2", Goals, "show", "press mark3", Goals, "wait 3.5", "show"));
        // Goals hit out of order leave all three laps to go.
        Assert.Contains("label lapslabel: 3", Part(o, "mark0", "mark1"));
        Assert.Contains("label lapslabel: 2", Part(o, "mark1", "mark2"));
        string lap2 = Part(o, "mark2", "mark3");
        Assert.Contains("label lapslabel: 1", lap2);
        // After two full laps one remains and the level is not yet cleared.
        Assert.DoesNotContain("label_levelCleared", lap2);
        string last = After(o, "mark3");
        Assert.Contains("label lapslabel: 0", last);
        Assert.Contains("label label_levelCleared: Level cleared!", last);
    }
}

// The cheat check, co-op medal and wrench pack rules called in this process.
[Collection("InProcess")]
public class GameJobsInProcessTests
{
    // A mismatch writes the cheat code for the level's kind; a registered obstacle path is fine.
    [Fact]
    public void CheatChecks()
    {
        // Init runs once per process; the statics below persist between tests, so each one is
        // reset in finally.
        InProcess.Init();
        Level before = GlobalStates.ActiveLevel;
        try
        {
            MultiPlayerCharacter.CCode = 0;
            MultiPlayerCharacter.CCodeWC = 0;
            GlobalStates.ActiveLevel = WorldLevelData.GetLevel(1);
            // Registers -7.25 as a known obstacle value; checking that same value raises no code.
            CheatCheck.SetEnemy(-7.25f);
            CheatCheck.CheckData(-7.25f);
            Assert.Equal(0, (int)MultiPlayerCharacter.CCode);
            // A value not registered sets CCode to 40 for level 1 and leaves CCodeWC untouched.
            CheatCheck.CheckData(-7.5f);
            Assert.Equal(40, (int)MultiPlayerCharacter.CCode);
            Assert.Equal(0, (int)MultiPlayerCharacter.CCodeWC);

            // Level 5001 takes the other counter: AddGoalIdFlag sets CCodeWC to 20 and leaves
            // CCode as before.
            GlobalStates.ActiveLevel = WorldLevelData.GetLevel(5001);
            CheatCheck.AddGoalIdFlag();
            Assert.Equal(20, (int)MultiPlayerCharacter.CCodeWC);
            Assert.Equal(40, (int)MultiPlayerCharacter.CCode);
        }
        finally
        {
            MultiPlayerCharacter.CCode = 0;
            MultiPlayerCharacter.CCodeWC = 0;
            GlobalStates.ActiveLevel = before;
        }
    }

    // Own plus teammate's time at or over the time to beat gives the medal, once.
    [Fact]
    public void CoopMedal_TotalAgainstTimeToBeat()
    {
        InProcess.Init();
        Harness.EnsureServer();
        Level before = GlobalStates.ActiveLevel;
        bool local = GlobalStates.local;
        var handler = new GameObject("MedalHandlerTest");
        try
        {
            // Set to true before the MedalHandler component is added.
            GlobalStates.local = true;
            handler.AddComponent<MedalHandler>();
            GlobalStates.ActiveLevel = WorldLevelData.GetLevel(1003);
            // Clears any earlier win of level 1003 so the medal can be counted from zero.
            MultiPlayerCharacter.ClearedMultiPlayerLevels.Remove(1003);
            int medals = MultiPlayerCharacter.GetMultiPlayerMedalsCount();
            // 12.5 + 7.49 = 19.99 is short of clearing; 12.5 + 7.5 = 20 is enough, so the
            // threshold lies between them.
            Assert.False(MultiPlayerCharacter.CheckIfTimeIsEnoughToClearMultiplayer(12.5f + 7.49f));
            Assert.Equal(medals, MultiPlayerCharacter.GetMultiPlayerMedalsCount());
            Assert.True(MultiPlayerCharacter.CheckIfTimeIsEnoughToClearMultiplayer(12.5f + 7.5f));
            Assert.True(MultiPlayerCharacter.CheckIfTimeIsEnoughToClearMultiplayer(30f));
            // The two successful calls (20 and 30) add just one medal; a cleared level is counted
            // once.
            Assert.Equal(medals + 1, MultiPlayerCharacter.GetMultiPlayerMedalsCount());
            Assert.True(MultiPlayerCharacter.HaveClearedMultiPlayerLevel(1003));
        }
        finally
        {
            MultiPlayerCharacter.ClearedMultiPlayerLevels.Remove(1003);
            Object.Destroy(handler);
            GlobalStates.ActiveLevel = before;
            GlobalStates.local = local;
        }
    }

    // A paid purchase adds the pack (20, 50, 150, 500) and saves it; an unknown product adds nothing.
    [Fact]
    public void IAP_PackSizes()
    {
        InProcess.Init();
        int before = MultiPlayerCharacter.WrenchAmount;
        Billing.answersPaid = true;
        try
        {
            int expected = before;
            // The last pack is an unknown product and must add 0.
            foreach (var pack in new[] { ("wrench001", 20), ("wrench002", 50), ("wrench003", 150), ("wrench004", 500), ("wrench005", 0) })
            {
                IAPManager.Buy(pack.Item1);
                expected += pack.Item2;
                Assert.Equal(expected, (int)MultiPlayerCharacter.WrenchAmount);
            }
            // Zeroing then loading proves the packs were saved, not just added in memory.
            MultiPlayerCharacter.WrenchAmount = 0;
            MultiPlayerCharacter.Load();
            Assert.Equal(expected, (int)MultiPlayerCharacter.WrenchAmount);
        }
        finally
        {
            Billing.answersPaid = false;
            MultiPlayerCharacter.WrenchAmount = before;
        }
    }
}
