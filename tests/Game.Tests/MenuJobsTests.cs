using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using Xunit;

// The main menu, save and load through the start; in-process ones below.
public class MenuJobsTests
{
    const string Daily = "label_dailyWrench: Daily bonus! You got a free wrench";
    const string QuitLabel = "label QuitLabel: Quit the game?";

    // What the host printed, cut at each "help" command of the script.
    static string[] Parts(string output)
    {
        // With n "help" commands there are n + 1 parts; part i is what was printed before help
        // number i + 1.
        return output.Split("commands: press NAME");
    }

    static string[] NamePilot(string name)
    {
        // Same steps as the name script in the game tests, kept here for the menu tests.
        return new[] { "press ButtonPlay", "press ButtonChallanges", "type NameInput " + name, "press ButtonOkName" };
    }

    /// <summary>
    /// Clears level 1 from the single-player menu and ends with "show" so the cleared screen is
    /// printed.
    /// </summary>
    static readonly string[] ClearLevel1 =
    {
        "press ButtonPlay", "press ButtonSinglePlayer", "press 1", "press ButtonOkTutorial1", "press ButtonOkTutorialKill",
        "down JoystickLeft", "drag JoystickLeft 0 50", "down Throttle", "wait 1",
        "trigger Goal1", "trigger Goal2", "trigger Goal3", "wait 3.5", "show"
    };

    [Fact]
    public void FirstStart()
    {
        string o = Harness.Play("show", "press ButtonPlay", "press Profile", "show", "press ButtonTopList", "press TopListLang", "show");
        Assert.Contains("button ButtonPlay (enabled)", o);
        Assert.Contains("label WrenchesProfile: 3", o);
        // The top list language follows the host's LANG, which Harness sets to en_US.UTF-8 by
        // default.
        Assert.Contains("label ListTopLabel: US & English speaking", o);
        Assert.Contains("label ListTopLabel: Swedish Ranking", Harness.PlayWithLocale("sv_SE.UTF-8", "press ButtonPlay", "press ButtonTopList", "press TopListLang", "show"));
    }

    // Not on the first multiplayer visit, not before tutorial 1 was closed, then once a day (kept over a restart).
    [Fact]
    public void DailyWrench()
    {
        string f = Harness.NewSaveFolder();
        // Five snapshots: first visit, second visit before any tutorial, after tutorial 1 and the
        // menu button, the profile, and a later menu visit.
        string[] s = Parts(Harness.PlayIn(f,
            "press ButtonPlay", "show", "help",
            "press ButtonBack", "press ButtonPlay", "show", "help",
            "press 1", "press ButtonOkTutorial1", "press Menubutton", "show", "help",
            "press ButtonOkFreewrench", "press Profile", "show", "help",
            "press ButtonBack", "press ButtonPlay", "show"));
        Assert.DoesNotContain(Daily, s[0]);
        Assert.DoesNotContain(Daily, s[1]);
        Assert.Contains(Daily, s[2]);
        // Start value 3 plus the daily wrench gives 4.
        Assert.Contains("label WrenchesProfile: 4", s[3]);
        Assert.DoesNotContain(Daily, s[4]);

        string again = Harness.PlayIn(f, "press ButtonPlay", "press Profile", "show");
        // Restarting on the same folder the same day gives no second bonus, and the 4 stays.
        Assert.DoesNotContain(Daily, again);
        Assert.Contains("label WrenchesProfile: 4", again);
    }

    [Fact]
    public void SettingsSoundKeptContactAndBack()
    {
        string f = Harness.NewSaveFolder();
        // Opens settings, toggles sound and goes to contact, then goes back from contact.
        string[] s = Parts(Harness.PlayIn(f,
            "press ButtonSettings", "show", "help",
            "press SoundToggle", "press ButtonBackSettings", "press ButtonContact", "show", "help",
            "press ButtonBackContact", "show"));
        Assert.Contains("toggle SoundToggle: on", s[0]);
        Assert.Contains("label ContactLabel: Contact us", s[1]);
        // The contact page replaces the main menu and settings on screen.
        Assert.DoesNotContain("ButtonPlay", s[1]);
        Assert.DoesNotContain("SoundToggle", s[1]);
        Assert.Contains("button ButtonPlay (enabled)", s[2]);
        Assert.DoesNotContain("ContactLabel", s[2]);

        // The sound setting is saved and read back at the next start.
        Assert.Contains("toggle SoundToggle: off", Harness.PlayIn(f, "press ButtonSettings", "show"));
        string[] crash = { "press ButtonPlay", "press 1", "press ButtonOkTutorial1", "press ButtonOkTutorialKill", "trigger Pole", "wait 1" };
        // The crash sound is heard with a fresh save and silent in the muted folder.
        Assert.Contains("[sound] CrashSound", Harness.Play(crash));
        Assert.DoesNotContain("[sound]", Harness.PlayIn(f, crash));
    }

    [Fact]
    public void DeletePilot()
    {
        string f = Harness.NewSaveFolder();
        string name = Harness.UniqueName("del");
        var script = new List<string>(NamePilot(name));
        // Turns sound off before deleting, so the later check shows the setting was reset too.
        script.AddRange(new[] { "press Profile", "show", "press ButtonBack", "press ButtonSettings", "press SoundToggle", "press ButtonDeletePilot" });
        Assert.Contains("label NameProfile: Name: " + name, Harness.PlayIn(f, script.ToArray()));

        // After deletion: sound back on, name shown as "-", and wrenches back to the start value
        // of 3.
        string after = Harness.PlayIn(f, "press ButtonSettings", "show", "press ButtonBackSettings", "press ButtonPlay", "press Profile", "show");
        Assert.Contains("toggle SoundToggle: on", after);
        Assert.Contains("label NameProfile: Name: -", after);
        Assert.Contains("label WrenchesProfile: 3", after);
    }

    // Escape opens and closes the dialog, No closes it (Escape opens it again), Yes quits.
    [Fact]
    public void QuitDialogOnEscape()
    {
        // Four help commands give five parts, one per step of the dialog sequence.
        string[] s = Parts(Harness.Play(Harness.NewSaveFolder(),
            "key escape", "show", "help",
            "press ButtonQuitNo", "show", "help",
            "key escape", "show", "help",
            "key escape", "show", "help",
            "key escape", "press ButtonQuitYes"));
        Assert.Contains(QuitLabel, s[0]);
        Assert.DoesNotContain(QuitLabel, s[1]);
        Assert.Contains(QuitLabel, s[2]);
        Assert.DoesNotContain(QuitLabel, s[3]);
        // Pressing Escape again closes the dialog without quitting.
        Assert.DoesNotContain("[quit]", s[3]);
        Assert.Contains("[quit]", s[4]);
    }

    // A medal won while the server is unreachable is kept and sent at the next start.
    [Fact]
    public void MedalResend()
    {
        string f = Harness.NewSaveFolder();
        string name = Harness.UniqueName("0resend"); // a leading 0 lists it first among equal counts (the list holds 100)
        Harness.PlayIn(f, NamePilot(name));

        // Offline, the clear still shows on screen, but the server list does not have the medal
        // (not listed gives -1, listed with none gives 0).
        Assert.Contains("label_levelCleared: Level cleared!", Harness.PlayOffline(f, ClearLevel1));
        Assert.True(ServerMedals(name) < 1);

        // A start with no commands, only the quit Harness adds, is enough to send the kept medal.
        Harness.PlayIn(f);
        Assert.Equal(1, ServerMedals(name));
    }

    [Fact]
    public void SaveAndLoad()
    {
        string f = Harness.NewSaveFolder();
        string name = Harness.UniqueName("save");
        var script = new List<string>(NamePilot(name));
        // Goes back to the menu before clearing level 1.
        script.Add("press ButtonBack");
        script.AddRange(ClearLevel1);
        Assert.Contains("GainedWrench: +1 wrench", Harness.PlayIn(f, script.ToArray()));

        // Level 2 unlocked, medal, name and 3 + 1 wrenches all come back from the save.
        string o = Harness.PlayIn(f, "press ButtonPlay", "show", "press Profile", "show");
        Assert.Contains("label MedalCount: 1", o);
        Assert.Contains("button 2 (enabled)", o);
        Assert.Contains("label NameProfile: Name: " + name, o);
        Assert.Contains("label WrenchesProfile: 4", o);
    }

    // The pilot's medal count on the server's world list (-1 if not listed).
    static int ServerMedals(string name)
    {
        using (var client = new HttpClient(new HttpClientHandler { UseProxy = false }))
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "code", "830" } });
            // The answer holds two lists of equal length read by index: list[1] has names and
            // list[0] has their medal counts.
            string text = client.PostAsync("http://localhost:8888/medal", form).Result.Content.ReadAsStringAsync().Result;
            SimpleJSON.JSONNode list = SimpleJSON.JSON.Parse(text);
            for (int i = 0; i < list[1].Count; i++)
                if (list[1][i].Value == name)
                    return list[0][i].AsInt;
            return -1;
        }
    }
}

/// <summary>
/// Shares the non-parallel collection with the game's in-process tests, since both change
/// MultiPlayerCharacter statics.
/// </summary>
[Collection("InProcess")]
public class MenuJobsTestsInProcess
{
    // Every second call saves; the pilot's team and teammate come back with the load.
    [Fact]
    public void DelayedSaveTwoSavesEverySecondCall()
    {
        InProcess.Init();
        string file = Path.Combine(StandIn.Engine.DataPath, "dab.dat");
        // Keeps any existing save so the finally block can put it back.
        byte[] kept = File.Exists(file) ? File.ReadAllBytes(file) : null;
        string name = MultiPlayerCharacter.Name, team = MultiPlayerCharacter.TeamName, mate = MultiPlayerCharacter.FriendName;
        int wrenches = MultiPlayerCharacter.WrenchAmount;
        try
        {
            File.Delete(file);
            MultiPlayerCharacter.Name = "savedpilot";
            MultiPlayerCharacter.TeamName = "savedteam";
            MultiPlayerCharacter.FriendName = "savedmate";
            MultiPlayerCharacter.WrenchAmount = 7;
            // The first call does not write the file; the second one does.
            SaveHandler.DelayedSaveTwo();
            Assert.False(File.Exists(file));
            SaveHandler.DelayedSaveTwo();
            Assert.True(File.Exists(file));

            MultiPlayerCharacter.Name = null;
            MultiPlayerCharacter.TeamName = null;
            MultiPlayerCharacter.FriendName = null;
            MultiPlayerCharacter.WrenchAmount = 0;
            // Clearing the fields before loading shows that all four values come from the file.
            MultiPlayerCharacter.Load();
            Assert.Equal("savedpilot", (string)MultiPlayerCharacter.Name);
            Assert.Equal("savedteam", (string)MultiPlayerCharacter.TeamName);
            Assert.Equal("savedmate", (string)MultiPlayerCharacter.FriendName);
            Assert.Equal(7, (int)MultiPlayerCharacter.WrenchAmount);
        }
        finally
        {
            MultiPlayerCharacter.Name = name;
            MultiPlayerCharacter.TeamName = team;
            MultiPlayerCharacter.FriendName = mate;
            MultiPlayerCharacter.WrenchAmount = wrenches;
            if (kept != null)
                File.WriteAllBytes(file, kept);
            else
                File.Delete(file);
        }
    }

    // The answer is cached per code: a second code gets its own name.
    [Fact]
    public void CountryCodeToFullName()
    {
        // Two different codes in a row show that one code's cached name is not returned for
        // another.
        Assert.Equal("Afghanistan", CountryCodeConverter.ConvertToFullName("AF"));
        Assert.Equal("Sweden", CountryCodeConverter.ConvertToFullName("SE"));
    }
}
