/*
 * Drives the multiplayer menu through scripted command lists that Harness.Play or Harness.PlayIn
 * runs, and checks the screen text that each "show" command prints. Several tests also post form
 * data to the local server to seed pilots or read lists back, so each of these calls first makes
 * sure the server is running. Command fragments such as ClearMission1 and Name are joined into one
 * script by Harness.Commands. InFolder briefly points the shared StandIn.Engine.DataPath at a save
 * folder, so the prefs classes can prepare or read that folder's prefs around a play. The last
 * test drives the multiplayer scene objects directly in this process and resets their static state
 * afterwards.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The multiplayer menu through the host. In the InProcess collection because a few tests
// prepare or read a save folder's prefs through the prefs classes (StandIn.Engine.DataPath is shared).
[Collection("InProcess")]
public class MultiplayerMenuJobsTests
{
    /// <summary>
    /// The text printed when the rate button opens the store link; it is both an expectation and a
    /// cut point, so later checks only see screens printed after it.
    /// </summary>
    const string Market = "[open] market://details?id=com.lanlador.trickypilotplanes";

    // A new player opens the multiplayer menu and clears mission 1 (tutorials closed, daily pop-up closed).
    static readonly string[] ClearMission1 =
    {
        "press ButtonPlay", "press 1", "press ButtonOkTutorial1", "press ButtonOkTutorialKill",
        "down JoystickLeft", "drag JoystickLeft 0 50", "down Throttle", "wait 1",
        "trigger Goal1", "trigger Goal2", "trigger Goal3", "wait 3.5", "press Button_MainMenu", "press ButtonOkFreewrench",
    };

    /// <summary>
    /// Callers place this after commands that reach a screen where ButtonChallanges can be pressed;
    /// the typed name is confirmed at once.
    /// </summary>
    static string[] Name(string name)
    {
        return new[] { "press ButtonChallanges", "type NameInput " + name, "press ButtonOkName" };
    }

    // The values a label had at each `show`.
    static string[] Shown(string output, string label)
    {
        // Multiline lets ^ and $ match at each line, but $ stops before \n and not before \r, so
        // TrimEnd drops a carriage return left by CRLF output: "label rlab: \r" yields "". Results
        // follow output order, so index 0 is the first show.
        return Regex.Matches(output, "^label " + label + ": (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value.TrimEnd('\r')).ToArray();
    }

    static string Server(string path, string form = null)
    {
        // Started on demand, so any test can call Server first.
        Harness.EnsureServer();
        using (var http = new HttpClient())
        {
            // A null form posts an empty body; the form-encoded type makes pairs like "code=830"
            // arrive as form fields.
            var content = new StringContent(form ?? "", System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            // Blocks on both results and never checks the status code, so an error body is
            // returned as if it were an answer.
            return http.PostAsync("http://localhost:8888/" + path, content).Result.Content.ReadAsStringAsync().Result;
        }
    }

    // Runs a with the prefs classes pointed at the save folder. They cache a folder's file, so another
    // folder is touched first to make them read it again.
    static T InFolder<T>(string folder, Func<T> a)
    {
        // Kept so the finally block restores it even when a throws.
        string old = StandIn.Engine.DataPath;
        try
        {
            // A fresh, empty folder, so the throwaway read loads no other test's data.
            StandIn.Engine.DataPath = Harness.NewSaveFolder();
            // Both prefs classes are touched because each keeps its own cache.
            PlayerPrefs.GetInt("x");
            ObscuredPrefs.GetInt("x");
            StandIn.Engine.DataPath = folder;
            return a();
        }
        finally
        {
            StandIn.Engine.DataPath = old;
        }
    }

    [Fact]
    public void SinglePlayerMissions()
    {
        // Three screens: before clearing mission 1, after clearing it, and after pressing 6 (still
        // locked) and then 2.
        string output = Harness.Play(Harness.Commands("press ButtonPlay", "show", ClearMission1, "show", "press 6", "press 2", "show"));
        Assert.Contains("button 1 (enabled)\nbutton 2 (disabled)", output);
        // After the clear, the medal count is 1, mission 1 carries the finished-medal sprite and
        // mission 2 is unlocked.
        Assert.Contains("label MedalCount: 1\nbutton 1 (enabled)\nsprite finishiedMedal\nbutton 2 (enabled)\nbutton 3", output);
        Assert.Contains("button 5 (enabled)\nbutton 6 (disabled)", output);
        Assert.Contains("[ui] 6 is disabled", output);
        // Searching only from the disabled message on means the match can come only from the last
        // show.
        Assert.Contains("button Menubutton (enabled)", output.Substring(output.IndexOf("[ui] 6 is disabled")));
    }

    [Fact]
    public void CoopChallenges()
    {
        string name = Harness.UniqueName("co");
        // Shows before naming, after naming and after pressing coop level 1001.
        string output = Harness.Play(Harness.Commands("press ButtonPlay", "press ButtonChallanges", "show", "type NameInput " + name, "press ButtonOkName", "show", "press 1001", "show"));
        // The text before the name input first appears is the first screen, where no coop level
        // may be offered yet.
        string beforeName = output.Substring(0, output.IndexOf("input NameInput"));
        Assert.Contains("label label_nameTitle: Name your pilot", output);
        Assert.DoesNotContain("button 1001", beforeName);
        Assert.Contains("button 1001 (enabled)\n", output);
        Assert.Contains("button 1002 (enabled)\nbutton 1003 (disabled)", output);
        // Searching from the last "button 1001" reaches the screen opened by pressing it.
        Assert.Contains("label lapslabel: ", output.Substring(output.LastIndexOf("button 1001")));
    }

    [Fact]
    public void NameAPilot()
    {
        string name = Harness.UniqueName("aa");
        Harness.Play(Harness.Commands(ClearMission1, Name(name)));
        // The answer's first bracketed array holds scores and the second holds quoted names, in
        // matching order.
        string list = Server("medal", "code=830");
        var scores = Regex.Match(list, @"^\[\[([^\]]*)\]").Groups[1].Value.Split(',');
        var names = Regex.Match(list, @"\],\[([^\]]*)\]").Groups[1].Value.Split(',');
        // For example, with [[3,1],["x","me"]] the names are "\"x\"" and "\"me\"", the quoted name
        // sits at index 1 and the score there is "1".
        Assert.Equal("1", scores[Array.IndexOf(names, "\"" + name + "\"")]);

        // A fresh run naming the same pilot is refused as a duplicate.
        string again = Harness.Play(Harness.Commands("press ButtonPlay", Name(name), "show"));
        Assert.Contains("label rlab: Pilot name already exists", again);
    }

    [Fact]
    public void Leaderboards()
    {
        string name = Harness.UniqueName("aa");
        // The pilot is named first; ClearMission1's own ButtonPlay is skipped because the menu is
        // already open. The three shows are the world, language and team tabs.
        string output = Harness.Play(Harness.Commands("press ButtonPlay", Name(name), "press ButtonSinglePlayer", ClearMission1.Skip(1), "press ButtonTopList", "show",
            "press TopListLang", "show", "press TopListTeam", "show"));
        // Index 0 is the world tab, where the player's own row is green with an arrow.
        Assert.Contains("[33FF33]1  <- [-]", Shown(output, "TopListMedals")[0]);
        // The color tag is stripped first so the digits inside "33FF33" are not read as counts.
        var counts = Regex.Matches(Shown(output, "TopListMedals")[0].Replace("[33FF33]", ""), @"\d+").Select(m => int.Parse(m.Value)).ToList();
        Assert.Equal(counts.OrderByDescending(c => c), counts); // the server's list comes best first
        Assert.Contains(". " + name + " [-]", Shown(output, "TopListNames")[0]);
        // One title per show, in tab order.
        Assert.Equal(new[] { "World Ranking", "US & English speaking", "Weekly World Cup" }, Shown(output, "ListTopLabel"));
        Assert.Contains(". " + name + " [-]", Shown(output, "TopListNames")[1]);
        // The explanation appears once, so only the language tab prints it.
        Assert.Equal(new[] { "Ranking of the pilots who speak your language" }, Shown(output, "LangExplaination"));
    }

    [Fact]
    public void Profile()
    {
        string name = Harness.UniqueName("pr");
        string output = Harness.Play(Harness.Commands("press ButtonPlay", Name(name), "press Profile", "show"));
        // A newly named pilot has no team, no teammate and 3 wrenches.
        Assert.Contains("label NameProfile: Name: " + name + "\nlabel TeamProfile: Team: -\nlabel CoworkProfile: Teammate: -\nlabel WrenchesProfile: 3", output);
        Assert.DoesNotContain("PromoteWrenches", output);
        Assert.DoesNotContain("ButtonName", output);
    }

    [Fact]
    public void GiveAWrench()
    {
        string friend = Harness.UniqueName("fr");
        // "100" is the server's accepted answer for creating the friend's pilot.
        Assert.Equal("100", Server("flyinggame", "name=" + friend + "&lang=English"));
        string folder = Harness.NewSaveFolder();
        // The player in this folder has not named a pilot, yet the gift goes through and adds 2
        // wrenches: 3 becomes 5.
        string output = Harness.PlayIn(folder, "press ButtonPlay", "press Profile", "type GiveWrenchInput " + friend, "press GiveAwayButton", "show");
        Assert.Contains("label GiveAwayResponse: You have recivied 2 wrenches!", output);
        Assert.Contains("label WrenchesProfile: 5", output);
        // A new run in the same folder still shows 5, so the count was saved to the folder.
        Assert.Contains("label WrenchesProfile: 5\n", Harness.PlayIn(folder, "press ButtonPlay", "press Profile", "show"));
        // The server's invite answer for the friend reflects the one gift.
        Assert.Equal("100;2", Server("invite", "code=910&name=" + friend));
    }

    [Fact]
    public void CollectWrenches()
    {
        string folder = Harness.NewSaveFolder(), name = Harness.UniqueName("cl");
        Harness.PlayIn(folder, Harness.Commands("press ButtonPlay", Name(name)));
        // Gives the named pilot an invite credit under a new random id, so there is something to
        // collect.
        Assert.Equal("100", Server("invite", "code=900&id=" + Guid.NewGuid() + "&nameToGiveTo=" + name));
        string output = Harness.PlayIn(folder, "press ButtonPlay", "press Profile", "press CollectButton", "show");
        // Collecting adds 2 wrenches: 3 becomes 5, and the next run still shows 5.
        Assert.Contains("label WrenchesProfile: 5\n", output);
        Assert.Contains("label CollectResponse: You recivied 2 wrenches!", output);
        Assert.Contains("label WrenchesProfile: 5\n", Harness.PlayIn(folder, "press ButtonPlay", "press Profile", "show"));
    }

    // Prepared: the prefs of a player who saw the first daily pop-up on an earlier day (the rate part shows
    // from the second one on; the server's clock cannot be moved a day, and a new folder's first check gives the wrench).
    [Fact]
    public void Rate()
    {
        string folder = Harness.NewSaveFolder();
        // The lambda returns 0 only because InFolder needs a value.
        InFolder(folder, () => { PlayerPrefs.SetInt("FirstWrench", 1); PlayerPrefs.SetInt("Tut1", 1); PlayerPrefs.SetInt("FirstPopUp", 1); return 0; });
        // Shows before and after pressing the rate button.
        string output = Harness.PlayIn(folder, "press ButtonPlay", "show", "press ButtonRate", "show");
        Assert.Contains("label label_dailyWrench: Daily bonus! You got a free wrench", output);
        Assert.Contains(Market, output);
        // After the store link opens, the multiplayer menu is still on screen.
        Assert.Contains("button ButtonSinglePlayer (disabled)\nbutton ButtonChallanges (enabled)", output.Substring(output.IndexOf(Market)));
        Assert.Contains("button ButtonBack (enabled)", output.Substring(output.IndexOf(Market)));
        // The rate press was saved to the folder's prefs.
        Assert.Equal(1, InFolder(folder, () => PlayerPrefs.GetInt("Rate")));
    }

    // Prepared: the prefs of a player whose best score was from another week's level (the server's week
    // cannot be moved). The update pop-up is not reachable: week % 12 always names a level 5001..5012.
    [Fact]
    public void WeeklyWorldCup()
    {
        // Maps the server's number to 1..12 with 0 becoming 12; for example, 24 gives 0 and then
        // 12.
        int week = int.Parse(Server("date")) % 12;
        if (week == 0) week = 12;
        // Prepares the in-process game classes before WorldLevelData is used below.
        InProcess.Init();
        string folder = Harness.NewSaveFolder();
        // week % 12 + 1 is always another week: 12 gives 1 and 3 gives 4. The old best of 77 must
        // not carry over.
        InFolder(folder, () => { ObscuredPrefs.SetInt("CurrentWc", week % 12 + 1); ObscuredPrefs.SetInt("BestWc", 77); return 0; });
        string output = Harness.PlayIn(folder, Harness.Commands("press ButtonPlay", Name(Harness.UniqueName("wc")), "press ButtonWorldCup", "show"));
        Assert.Contains("label lapslabel: " + WorldLevelData.GetLevel(5000 + week).Laps + "\n", output);
        Assert.Contains("label label_worldCup: Weekly World Cup. Join a team or create one", output);
        // Entering the World Cup stored this week's level and reset the best score to 0.
        Assert.Equal(new[] { week, 0 }, InFolder(folder, () => new[] { ObscuredPrefs.GetInt("CurrentWc"), ObscuredPrefs.GetInt("BestWc") }));
    }

    [Fact]
    public void BackToMainMenu()
    {
        // Three ways back: the Back button, escape in the menu, and escape after a refused name.
        string output = Harness.Play(Harness.Commands("press ButtonPlay", "press ButtonBack", "show", "press ButtonPlay", "key escape", "show",
            "press ButtonPlay", "press ButtonChallanges", "type NameInput null", "press ButtonOkName", "key escape", "show"));
        // Each of the three shows is the main menu with ButtonPlay enabled.
        Assert.Equal(3, Regex.Matches(output, "^button ButtonPlay \\(enabled\\)$", RegexOptions.Multiline).Count);
        Assert.DoesNotContain("no active object", output);
    }

    [Fact]
    public void NameRules_RefusedNamesAndTriesLimit()
    {
        string taken = Harness.UniqueName("tk");
        // Seeds a name that is already taken.
        Server("flyinggame", "name=" + taken + "&lang=English");
        var script = Harness.Commands("press ButtonPlay", "press ButtonChallanges").ToList();
        // Seven refused names, each followed by a show; the reply label stays empty for each of
        // them.
        foreach (string refused in new[] { "a;b", "a\"b", "a'b", "", "  ", "0", "null" })
            script.AddRange(new[] { "type NameInput " + refused, "press ButtonOkName", "show" });
        // Repeats the taken name without showing, so only the final show reports that the tries
        // limit was reached.
        for (int i = 0; i < 26; i++)
            script.AddRange(new[] { "type NameInput " + taken, "press ButtonOkName" });
        script.Add("show");
        string[] rlab = Shown(Harness.Play(script.ToArray()), "rlab");
        // Exactly eight shows: seven empty replies and then the wait message.
        Assert.Equal(Enumerable.Repeat("", 7).Concat(new[] { "Wait before trying again . . ." }), rlab);
    }

    [Fact]
    public void GiveWrenchRules_SelfUnknownLimitOnceAndDoneAlready()
    {
        string friend = Harness.UniqueName("fr");
        Server("flyinggame", "name=" + friend + "&lang=English");
        string me = Harness.UniqueName("gv");
        // The player's own name in upper case is still refused as "yourself", so the check ignores
        // case.
        var script = Harness.Commands("press ButtonPlay", Name(me), "press Profile", "type GiveWrenchInput " + me.ToUpper(), "press GiveAwayButton", "show").ToList();
        // Five unknown names with one show afterwards, which prints a single "No user" reply.
        for (int i = 0; i < 5; i++)
            script.AddRange(new[] { "type GiveWrenchInput no" + friend, "press GiveAwayButton" });
        // Then a valid gift, an immediate repeat (wait), a repeat after 30 s (already done), and
        // another try after deleting and re-creating the pilot through settings (still already
        // done).
        script.AddRange(new[] { "show", "type GiveWrenchInput " + friend, "press GiveAwayButton", "show", "press GiveAwayButton", "show",
            "wait 30", "type GiveWrenchInput " + friend, "press GiveAwayButton", "show",
            "press ButtonBack", "press ButtonSettings", "press ButtonDeletePilot", "press ButtonBackSettings", "press ButtonPlay",
            "press Profile", "type GiveWrenchInput " + friend, "press GiveAwayButton", "show" });
        string output = Harness.Play(script.ToArray());
        Assert.Equal(new[] { "Cannot give to yourself!", "No user with that name!", "You have recivied 2 wrenches!", "Wait a little bit . . .",
            "You have already done this!", "You have already done this!" }, Shown(output, "GiveAwayResponse"));
        // The friend was still credited only once.
        Assert.Equal("100;2", Server("invite", "code=910&name=" + friend));
    }

    [Fact]
    public void CollectRules_NeedsAPilotAndNothingToCollect()
    {
        // Collect before naming a pilot, then again after naming one with nothing pending.
        string output = Harness.Play(Harness.Commands("press ButtonPlay", "press Profile", "press CollectButton", "show", Name(Harness.UniqueName("cl")), "press Profile", "press CollectButton", "show"));
        Assert.Equal(new[] { "Name your pilot before collecting", "No wrenches to collect. Invite to get some!" }, Shown(output, "CollectResponse"));
        // The wrench count stays 3 both times.
        Assert.Equal(new[] { "3", "3" }, Shown(output, "WrenchesProfile"));
    }

    // The world list is kept 60 s: a medal won meanwhile shows only after the reset fetched the list again.
    [Fact]
    public void LeaderboardCache_SlowResetRefetches()
    {
        string name = Harness.UniqueName("aa");
        // The world list is shown before the clear, again within 60 s of the clear, and after 60 s
        // following a switch to the language tab and back.
        string output = Harness.Play(Harness.Commands("press ButtonPlay", Name(name), "press ButtonTopList", "show", "press ButtonSinglePlayer", ClearMission1.Skip(1),
            "press ButtonTopList", "show", "wait 60", "press TopListLang", "press TopListAll", "show"));
        string[] names = Shown(output, "TopListNames");
        // One names entry per show; only the third, refetched list contains the pilot, in green.
        Assert.Equal(3, names.Length);
        Assert.DoesNotContain(name, names[0]);
        Assert.DoesNotContain(name, names[1]);
        Assert.Contains("[33FF33]", names[2]);
        Assert.Contains(". " + name + " [-]", names[2]);
    }

    // SetTriedCreatingCharacterResponse updates each cached list on its own: a pilot with a medal, named
    // while the language list is cached and the world list is empty, shows green in the cached language list.
    // In-process: through the host the world list is always fetched with the leaderboard tab, so it is never
    // empty there; the scene is the host's own (Scenes.Load), the lists are set as a failed world fetch leaves them.
    [Fact]
    public void NamingAPilotWithAMedalPutsItIntoTheCachedLanguageList()
    {
        InProcess.Init();
        GlobalStates.local = true;
        // The scene load is bracketed by BeginLoad and EndLoad, and one Step follows before the
        // scene's instances are used.
        StandIn.Engine.BeginLoad();
        Scenes.Load("MultiPlayerScene");
        StandIn.Engine.EndLoad();
        StandIn.Engine.Step();
        string name = Harness.UniqueName("aa");
        try
        {
            // With no name set, the accepted answer names the pilot from tempName.
            MultiPlayerCharacter.Name = null;
            // One cleared level gives the new pilot a medal score of 1.
            MultiPlayerCharacter.ClearedSinglePlayerLevels.Add(1);
            // An empty world list and a cached language list holding one pilot with 3 medals, as a
            // failed world fetch would leave them.
            CachedMedalList.medalEntrysGlobal.Clear();
            CachedMedalList.medalEntrysLocal = new System.Collections.Generic.List<MedalEntry> { new MedalEntry { Name = "other", MedalScore = 3 } };
            CachedMedalList.useCachedListLocal = true;
            // A high limit, so the one-entry list is not trimmed.
            GlobalStates.MAXLISTAMOUNTMEDALLIST = 100;
            GUITopList.pointerLocal = 0;
            MultiPlayerCharacterCreator.instance.tempName = name;
            MultiPlayerController.multiPlayerController.SetTriedCreatingCharacterResponse("100");
            MultiPlayerGUI.instance.SetTopList(false, false);
            // The new pilot comes second, behind "other" with 3 medals, and is green.
            Assert.Contains("[33FF33]2. " + name + " [-]", MultiPlayerGUI.instance.guiToplist.topListLabel.text);
        }
        finally
        {
            // Static state is reset so that later in-process tests start clean; the scene object
            // is destroyed and one Step follows.
            MultiPlayerCharacter.Name = null;
            MultiPlayerCharacter.ClearedSinglePlayerLevels.Clear();
            CachedMedalList.medalEntrysLocal.Clear();
            CachedMedalList.useCachedListLocal = false;
            UnityEngine.Object.Destroy(GameObject.Find("MultiPlayerScene"));
            StandIn.Engine.Step();
        }
    }
}
