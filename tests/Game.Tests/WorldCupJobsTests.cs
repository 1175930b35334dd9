/*
 * Plays World Cup scenarios end to end through Harness: creating, joining and quitting teams,
 * scored runs, the team leaderboard and the share buttons, then the refusals each of these gives.
 * Each run's show screens are split apart by Shows and checked against expectations built by
 * Points and ScoreLine. Separate save folders stand for separate pilots or devices, and one test
 * starts a second pilot's run midway through the first. WorldCupInProcessTests instead builds a
 * WorldCupController with its GUI in this process, feeds it server answer strings directly and
 * checks labels, prefs and the cached tournament list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The World Cup (team, score, team leaderboard) and sharing through the host, then their rules.
public class WorldCupJobsTests
{
    /// <summary>
    /// For a folder that already has a named pilot.
    /// </summary>
    static readonly string[] Enter = { "press ButtonPlay", "press ButtonChallanges", "press ButtonWorldCup", "wait 0.1" };

    /// <summary>
    /// Names a new pilot on the way in, so it is meant for a fresh folder.
    /// </summary>
    static string[] NewPilotToWorldCup(string pilot)
    {
        return new[] { "press ButtonPlay", "press ButtonChallanges", "type NameInput " + pilot, "press ButtonOkName", "press ButtonWorldCup" };
    }

    static string[] Create(string team, string password)
    {
        // Opens the create form, fills in the name and password, and submits them.
        return new[] { "press CreateTeamButton", "type TeamNameInput " + team, "type PasswordInput " + password, "press CreateTeam" };
    }

    static string[] TryJoin(string team, string password)
    {
        // Used from the find-team screen.
        return new[] { "type TeamNameInput " + team, "type PasswordInput " + password, "press JoinTeam", "wait 0.1" };
    }

    static string[] Fly(int goals, bool crash)
    {
        // Starts a run holding the stick and throttle.
        var c = new List<string> { "press FlyWorldCup", "down JoystickLeft", "drag JoystickLeft 0 50", "down Throttle", "wait 1" };
        for (int i = 0; i < goals; i++)
            c.Add("trigger Goal" + (i % 3 + 1));
        // A crash hits a pole and opens the score panel; otherwise it waits for the finish, which
        // takes 3 goals per lap.
        c.AddRange(crash ? new[] { "trigger Pole", "wait 2", "press WcScorebutton" } : new[] { "wait 3" });
        return c.ToArray();
    }

    // The screens printed by each `show` (GameScene shows end with the plane line).
    static string[] Shows(string output)
    {
        // Text after the last plane line forms the final piece.
        return Regex.Split(output, @"plane at [^\n]*\n");
    }

    // Expected points read from the requirement label of the week's level (the level changes weekly).
    static int Points(string shown, int goals, bool finished)
    {
        // The \\n in the pattern matches a literal backslash and n inside the label text, not a
        // line break.
        Match m = Regex.Match(shown, @"Poles passed: ([\d, ]+)\\nFinished within \(s\): ([\d, ]+)");
        // Counts the pole entries at or under goals; for example, poles 2, 8, 12 with 11 goals
        // give 2.
        int poles = m.Groups[1].Value.Split(',').Count(s => int.Parse(s) <= goals);
        // A finished run adds one point per time entry without comparing times, so the expected
        // full score assumes every time is met.
        return poles + (finished ? m.Groups[2].Value.Split(',').Length : 0);
    }

    static string ScoreLine(string[] names, int[] scores, int me)
    {
        // Builds the five-row scr_t label with literal \n\n separators: "-" for empty rows and
        // green for me. For example, names {a, b}, scores {0, 5} and me 1 give "a  0\n\n[33FF33]b
        // 5[-]\n\n-\n\n-\n\n-\n\n".
        string s = "label scr_t: ";
        for (int i = 0; i < 5; i++)
            s += i >= names.Length ? "-\\n\\n" : i == me ? "[33FF33]" + names[i] + "  " + scores[i] + "[-]\\n\\n" : names[i] + "  " + scores[i] + "\\n\\n";
        return s;
    }

    /// <summary>
    /// Copies each file into a new folder, giving a second device with the same saved pilot.
    /// </summary>
    static string CopyOf(string folder)
    {
        string copy = Harness.NewSaveFolder();
        foreach (string f in Directory.GetFiles(folder))
            File.Copy(f, Path.Combine(copy, Path.GetFileName(f)));
        return copy;
    }

    [Fact]
    public void Team()
    {
        string team = Harness.UniqueName("team"), a = Harness.UniqueName("pa"), b = Harness.UniqueName("pb");
        string fa = Harness.NewSaveFolder(), fb = Harness.NewSaveFolder();
        // a creates the team, and its panel shows the team name.
        Assert.Contains("label lbl_teamname: " + team, Harness.PlayIn(fa, Harness.Commands(NewPilotToWorldCup(a), Create(team, "pw"), "show")));

        // b's create with the same name is refused; then b tries a wrong and a right password, and
        // quits once backing out and once confirming.
        string[] s = Shows(Harness.PlayIn(fb, Harness.Commands(NewPilotToWorldCup(b), Create(team, "other"), "show", "press Back", "press FindTeamButton",
            TryJoin(team, "wrong"), "show", TryJoin(team, "pw"), "show", "press QuitTeam", "press Button_BackQuitTeam", "show",
            "press QuitTeam", "press Button_QuitTeam", "show")));
        Assert.Contains("label res_Create: Team " + team + " already exists", s[0]);
        Assert.Contains("label res_Join: Wrong Password", s[1]);
        // After joining, the panel lists a and then b, with b in green.
        Assert.Contains(ScoreLine(new[] { a, b }, new[] { 0, 0 }, 1), s[2]);
        // Backing out of the quit dialog leaves b in the team.
        Assert.Contains("label lbl_teamname: " + team, s[3]);
        Assert.Contains("label miscLabel: You have quit your team!", s[4]);
        Assert.Contains("button FindTeamButton (enabled)", s[4]);

        // b's next entry offers team creation again, so the quit was kept.
        Assert.Contains("button CreateTeamButton", Harness.PlayIn(fb, Harness.Commands(Enter, "show")));
        // a's panel now lists only a.
        Assert.Contains(ScoreLine(new[] { a }, new[] { 0 }, 0), Harness.PlayIn(fa, Harness.Commands(Enter, "show")));
    }

    [Fact]
    public void Score()
    {
        string team = Harness.UniqueName("team"), a = Harness.UniqueName("pa"), b = Harness.UniqueName("pb");
        string fa = Harness.NewSaveFolder(), fb = Harness.NewSaveFolder();
        Harness.PlayIn(fa, Harness.Commands(NewPilotToWorldCup(a), Create(team, "pw")));

        string ob = Harness.PlayIn(fb, Harness.Commands(NewPilotToWorldCup(b), "press FindTeamButton", TryJoin(team, "pw"), "show", Fly(2, true), "show"));
        // p2 is the points for 2 poles without finishing; laps comes from the level's label.
        int p2 = Points(ob, 2, false), laps = int.Parse(Regex.Match(ob, @"label lapslabel: (\d+)").Groups[1].Value);
        // A full run passes 3 goals per lap and finishes.
        int full = Points(ob, 3 * laps, true);
        Assert.Contains(ScoreLine(new[] { a, b }, new[] { 0, p2 }, 1), Shows(ob)[1]);

        // While a flies a run that does not beat its best, b flies a full run: a's panel shows b's new score.
        string[] s = Shows(Harness.PlayIn(fa, Harness.Commands(Enter, "show", Fly(2, true), "show", Fly(3 * laps, false), "show", "press FlyWorldCup", "show"),
            () => Harness.PlayIn(fb, Harness.Commands(Enter, Fly(3 * laps, false))), Fly(3 * laps, false).Skip(1).Append("show").ToArray()));
        // a's first panel: a has 0 and b has p2.
        Assert.Contains(ScoreLine(new[] { a, b }, new[] { 0, p2 }, 0), s[0]);
        Assert.Contains(ScoreLine(new[] { a, b }, new[] { p2, p2 }, 0), s[1]);
        // The team total is the sum of the member scores.
        Assert.Contains("label scr: " + (2 * p2), s[1]);
        Assert.Contains(ScoreLine(new[] { a, b }, new[] { full, p2 }, 0), s[2]);
        Assert.Contains("label scr: " + (full + p2), s[2]);
        // The fourth screen is the game itself, started at time 0.00, with no fly button.
        Assert.Contains("label lapslabel: " + laps, s[3]);
        Assert.Contains("label label_time: 0.00", s[3]);
        Assert.DoesNotContain("FlyWorldCup", s[3]);
        // After b's concurrent full run, both have full.
        Assert.Contains(ScoreLine(new[] { a, b }, new[] { full, full }, 0), s[4]);
        Assert.Contains("label scr: " + (2 * full), s[4]);
    }

    [Fact]
    public void TeamLeaderboard()
    {
        string team = Harness.UniqueName("team"), team2 = Harness.UniqueName("team"), a = Harness.UniqueName("pa");
        string fa = Harness.NewSaveFolder();
        Harness.PlayIn(fa, Harness.Commands(NewPilotToWorldCup(a), Create(team, "pw")));
        // A second device of the same pilot that has not flown yet: its quit leaves the cached score as it was.
        string fc = CopyOf(fa);
        // a flies a 2-goal crash run and scores p2.
        int p2 = Points(Harness.PlayIn(fa, Harness.Commands(Enter, "show", Fly(2, true))), 2, false);

        // In order: the leaderboard, the level score tab, the leaderboard after quitting and
        // creating team2, and the leaderboard after 61 s.
        string[] s = Shows(Harness.PlayIn(fc, Harness.Commands(Enter, "press btn_Leaderboard", "show", "press btn_LevelScore", "show",
            "press QuitTeam", "press Button_QuitTeam", Create(team2, "pw"), "press btn_Leaderboard", "show",
            "wait 61", "press btn_LevelScore", "press btn_Leaderboard", "show")));
        // The old team is in green at its place with p2, and the leaderboard button is disabled on
        // its own tab.
        Assert.Matches(@"label labelName: .*\[33FF33\]\d+\. " + team + @" \[-\]", s[0]);
        Assert.Matches(@"label labelScore: .*\[33FF33\]" + p2 + @" <- \[-\]", s[0]);
        Assert.Contains("button btn_LevelScore (enabled)", s[0]);
        Assert.Contains("button btn_Leaderboard (disabled)", s[0]);
        Assert.DoesNotContain("label reqs", s[0]);
        Assert.Contains("label reqs", s[1]);
        Assert.DoesNotContain("label labelName", s[1]);
        // After the quit, the old team is still listed but no longer in green.
        Assert.Matches(@"label labelName: .*\\n\d+\. " + team + @" \\n", s[2]);
        // After the wait, the refetched list no longer has the old team.
        Assert.DoesNotContain(team + " ", s[3]);
    }

    [Fact]
    public void Share()
    {
        const string store = "https://play.google.com/store/apps/details?id=com.lanlador.trickypilotplanes";
        const string tweet = "[open] http://twitter.com/intent/tweet?text=";
        const string tail = "%0A%0Ahttps%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.lanlador.trickypilotplanes&lang=en";
        string pilot = Harness.UniqueName("share"), team = Harness.UniqueName("crew");
        // The expected share texts use the names with their first letter capitalized.
        string up = char.ToUpper(pilot[0]) + pilot.Substring(1), upTeam = char.ToUpper(team[0]) + team.Substring(1);
        // Shares before naming, after naming, for the team, and for a teammate after coop level
        // 1001.
        string o = Harness.Play(Harness.Commands("press ButtonPlay", "press Profile", "press InviteProfile", "press TwitterProfile",
            "press ButtonChallanges", "type NameInput " + pilot, "press ButtonOkName", "press Profile", "press InviteProfile", "press TwitterProfile",
            "press ButtonChallanges", "press ButtonWorldCup", Create(team, "pw"), "press FeedTeam", "press TwitterTeam", "press Menubutton",
            "press 1001", "press ButtonOkTutorial1", "press ButtonOkTutorialKill", "down JoystickLeft", "drag JoystickLeft 0 50", "down Throttle", "wait 1",
            "trigger Goal1", "trigger Goal2", "trigger Goal3", "wait 3.5", "press OkTutCowork", "press Button_Addfriend", "press FeedCowork", "press TwitterCowork"));
        Assert.Contains("[facebook] app request: Tricky Pilot Planes! VERY hard flying game!\n", o);
        Assert.Contains(tweet + "Try+Tricky+Pilot+Planes.+A+VERY+hard+flying+game." + tail, o);
        Assert.Contains("[facebook] app request: Tricky Pilot Planes! VERY hard! I am: " + pilot + "\n", o);
        Assert.Contains(tweet + "Try+Tricky+Pilot+Planes.+A+VERY+hard+flying+game.+My+pilot+name%3A+" + up + tail, o);
        Assert.Contains("[facebook] feed: " + store + " Tricky Pilot Planes is a VERY hard flying game and my team \"" + upTeam + "\" needs more pilots!", o);
        Assert.Contains(tweet + "My+Tricky+Pilot+Planes+team+%22" + upTeam + "%22+needs+pilots!" + tail, o);
        Assert.Contains("[facebook] feed: " + store + " Tricky Pilot Planes is a VERY hard flying game and I need a teammate for some of the harder levels. My pilotname is " + up, o);
        Assert.Contains(tweet + "Need+teammate+in+Tricky+Pilot+Planes!+My+pilot+name%3A+" + up + tail, o);
        // Exactly one login line for all the shares.
        Assert.Single(Regex.Matches(o, @"\[facebook\] login"));
    }

    // Create refuses names with ; " ' or empty without asking the server; join: 350, 418, 420 and the tries limit (20 s).
    [Fact]
    public void TeamNameRulesAndJoinRefusals()
    {
        string full = Harness.UniqueName("full"), locked = Harness.UniqueName("lock");
        Harness.Play(Harness.Commands(NewPilotToWorldCup(Harness.UniqueName("pa")), Create(full, "pw")));
        // Four parallel joiners fill "full" to five members with its creator, and a fifth run
        // creates "locked".
        Parallel.For(0, 5, i => Harness.Play(i == 4
            ? Harness.Commands(NewPilotToWorldCup(Harness.UniqueName("pl")), Create(locked, "pw"))
            : Harness.Commands(NewPilotToWorldCup(Harness.UniqueName("pj")), "press FindTeamButton", TryJoin(full, "pw"))));

        var c = new List<string>(NewPilotToWorldCup(Harness.UniqueName("pz")));
        c.Add("press CreateTeamButton");
        // Four refused names; the reply label stays empty and the form stays open.
        foreach (string bad in new[] { "x;" + locked, "x\"" + locked, "x'" + locked, "" })
            c.AddRange(new[] { "type TeamNameInput " + bad, "type PasswordInput pw", "press CreateTeam" });
        c.AddRange(new[] { "show", "press Back", "press FindTeamButton" });
        // Joining the full team, and then a name that does not exist.
        c.AddRange(Harness.Commands(TryJoin(full, "pw"), "show", TryJoin(Harness.UniqueName("none"), "pw"), "show"));
        // Five wrong passwords with one show afterwards, which reports the wrong password.
        for (int i = 0; i < 5; i++)
            c.AddRange(TryJoin(locked, "wrong" + i));
        // The right password at once is refused by the tries limit; after 21 s it joins.
        c.AddRange(Harness.Commands("show", TryJoin(locked, "pw"), "show", "wait 21", TryJoin(locked, "pw"), "show"));
        string[] s = Shows(Harness.Play(c.ToArray()));

        Assert.Contains("label label_create: Create a team", s[0]);
        Assert.Contains("label res_Create: \n", s[0]);
        Assert.Contains("label res_Join: Team is full", s[1]);
        Assert.Contains("label res_Join: No team with that name", s[2]);
        Assert.Contains("label res_Join: Wrong Password", s[3]);
        Assert.Contains("label res_Join: Wait a bit before trying again . . .", s[4]);
        Assert.Contains("label lbl_teamname: " + locked, s[5]);
    }
}

// Rules of the World Cup classes called in this process.
[Collection("InProcess")]
public class WorldCupInProcessTests
{
    // A World Cup controller with its main panel in level 5008, for team "crew" with me at the given place.
    static WorldCupController NewController(int placement)
    {
        // The level must be active before the main GUI is created.
        InProcess.Init();
        GlobalStates.ActiveLevel = WorldLevelData.GetLevel(5008);
        MultiPlayerCharacter.TeamName = "crew";
        MultiPlayerCharacter.WorldCupTeamPlacement = placement;
        var wc = new GameObject("WorldCupRules").AddComponent<WorldCupController>();
        wc.wcGUI = wc.gameObject.AddComponent<WorldCupGUI>();
        wc.wcGUI.CreateWorldCupMainGUI();
        return wc;
    }

    // Scores points per pole requirement reached and, only when finished, per time requirement met (at or under).
    [Fact]
    public void WorldCupLevel_GetPoints()
    {
        InProcess.Init();
        var level = (WorldCupLevel)WorldLevelData.GetLevel(5008); // poles 2 8 12 24 30 36 42 48 54; times 87 83 ... 53 50
        // Level 5008 lists nine pole entries and eleven time entries.
        Assert.Equal(0, level.GetPoints(1, 10f, false));
        Assert.Equal(1, level.GetPoints(2, 10f, false));
        // 11 poles reach 2 and 8; time is ignored when not finished.
        Assert.Equal(2, level.GetPoints(11, 1f, false));
        Assert.Equal(9, level.GetPoints(60, 1f, false));
        // 90 s is over the 87 entry, so only the 2 pole points count.
        Assert.Equal(2, level.GetPoints(8, 90f, true));
        Assert.Equal(3, level.GetPoints(8, 87f, true));
        // All 9 poles plus all 11 times give 20; 50.01 misses the 50 entry and gives 19.
        Assert.Equal(20, level.GetPoints(54, 50f, true));
        Assert.Equal(19, level.GetPoints(54, 50.01f, true));
    }

    // 102 (not better than the server's) shows the server's team scores; 105 (no scores yet) puts this run's score at my place.
    [Fact]
    public void UpdateTeamScoreAnswers()
    {
        var wc = NewController(2);
        Transform scores = wc.wcGUI.mainGUI.transform.Find("LevelScores");
        WorldCupController.latestScoreWcRunTemp = 7;

        // Fields: code, team total, five member scores, five names; "null" names print as "-"
        // rows, and the total 12 is 3 + 9.
        wc.ResponseUpdateTeamScore("102;12;3;9;0;0;0;ann;bob;null;null;null");
        Assert.Equal("12", scores.Find("scr").GetComponent<UILabel>().text);
        Assert.Equal("ann  3\n\n[33FF33]bob  9[-]\n\n-\n\n-\n\n-\n\n", scores.Find("scr_t").GetComponent<UILabel>().text);
        // The best score still becomes this run's 7.
        Assert.Equal(7, (int)CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BestWc"));

        // This answer has names only, so my place gets 7 and the others get 0.
        wc.ResponseUpdateTeamScore("105;ann;bob;cid;null;null");
        Assert.Equal("7", scores.Find("scr").GetComponent<UILabel>().text);
        Assert.Equal("ann  0\n\n[33FF33]bob  7[-]\n\ncid  0\n\n-\n\n-\n\n", scores.Find("scr_t").GetComponent<UILabel>().text);
        Object.Destroy(wc.gameObject);
    }

    // The cached team leaderboard: a better score moves my team up and the next answer updates my team, not the one
    // now in its old place; in a full list my new entry that sorts last is trimmed, so quitting changes nothing.
    [Fact]
    public void TeamScoreAnswersKeepMyCachedLeaderboardEntry()
    {
        var wc = NewController(1);
        // crew, at my place 1, trails aces with 5 points.
        CachedMedalList.tournamentList = new List<MedalEntry> { new MedalEntry { Name = "aces", MedalScore = 10 }, new MedalEntry { Name = "crew", MedalScore = 5 } };
        WorldCupGUI.pointerTournament = 2;
        WorldCupController.latestScoreWcRunTemp = 12;
        wc.ResponseUpdateTeamScore("101;12;12;0;0;0;0;ann;null;null;null;null");
        // Both answers carry 12: crew moves to the top, and the second answer updates crew again
        // rather than aces at crew's old index.
        wc.ResponseGetTeamScore("100;12;12;0;0;0;0;ann;null;null;null;null");
        Assert.Equal(new[] { "crew 12", "aces 10" }, CachedMedalList.tournamentList.Select(e => e.Name + " " + e.MedalScore));

        // A limit of 2 with a full list, so crew's new entry with 3 sorts last and is trimmed.
        GlobalStates.MAXLISTAMOUNTTORUNAMENT = 2;
        CachedMedalList.tournamentList = new List<MedalEntry> { new MedalEntry { Name = "aces", MedalScore = 10 }, new MedalEntry { Name = "bees", MedalScore = 3 } };
        WorldCupGUI.pointerTournament = 0;
        wc.ResponseGetTeamScore("100;3;3;0;0;0;0;ann;null;null;null;null");
        CachedMedalList.SetMyTournamentEntryWhenQuting(3);
        // Quitting with 3 leaves the list as it was.
        Assert.Equal(new[] { "aces 10", "bees 3" }, CachedMedalList.tournamentList.Select(e => e.Name + " " + e.MedalScore));
        Object.Destroy(wc.gameObject);
    }
}
