using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

// Runs the start (host/) as a new user would: a fresh save folder, typed commands on stdin,
// the printed screen and stand-in requests on stdout. The server stand-in runs in this process.
public static class Harness
{
    static readonly object serverLock = new object();
    static GameServer server;
    static int counter;

    public static void EnsureServer()
    {
        lock (serverLock)
        {
            if (server != null)
                return;
            server = new GameServer(8888);
            try
            {
                server.Start();
            }
            catch (System.Net.HttpListenerException)
            {
                // Another run's server stand-in already answers on this port; names stay unique.
            }
        }
    }

    // A name that no other test uses, so tests can share the server.
    public static string UniqueName(string prefix)
    {
        return prefix + Environment.ProcessId % 10000 + "x" + Interlocked.Increment(ref counter);
    }

    public static string NewSaveFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "flyinggame-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // One script from commands and lists of commands.
    public static string[] Commands(params object[] parts)
    {
        var list = new List<string>();
        foreach (object p in parts)
        {
            if (p is string s) list.Add(s);
            else list.AddRange((IEnumerable<string>)p);
        }
        return list.ToArray();
    }

    // Runs the host on the given save folder with the commands, one a line, and returns what it printed.
    public static string PlayIn(string saveFolder, params string[] commands)
    {
        return Run(saveFolder, false, commands);
    }

    // The same on a new save folder.
    public static string Play(params string[] commands)
    {
        return Run(NewSaveFolder(), false, commands);
    }

    // The same with `between` run once the host has done `commands` (another phone's turn), then `rest`.
    public static string PlayIn(string saveFolder, string[] commands, Action between, params string[] rest)
    {
        return Run(saveFolder, false, commands, between, rest);
    }

    // The same on a new save folder, on a machine whose language is that of the locale (as LANG names it).
    public static string PlayWithLocale(string locale, params string[] commands)
    {
        return Run(NewSaveFolder(), false, commands, locale: locale);
    }

    // The host with every request failing (a proxy that does not answer); only that process is affected.
    public static string PlayOffline(string saveFolder, params string[] commands)
    {
        return Run(saveFolder, true, commands);
    }

    static string Run(string saveFolder, bool offline, string[] commands, Action between = null, string[] rest = null, string locale = "en_US.UTF-8")
    {
        EnsureServer();
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" \"" + saveFolder + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        psi.Environment["LANG"] = locale;
        psi.Environment.Remove("LC_ALL");
        psi.Environment.Remove("LC_MESSAGES");
        if (offline)
        {
            psi.Environment["HTTP_PROXY"] = "http://127.0.0.1:9";
            psi.Environment.Remove("NO_PROXY");
            psi.Environment.Remove("no_proxy");
        }
        using (var p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            var output = new StringBuilder();
            var helped = new ManualResetEventSlim();
            p.OutputDataReceived += (_, e) =>
            {
                if (e.Data == null) return;
                lock (output) output.Append(e.Data).Append('\n');
                if (e.Data.StartsWith("commands: ")) helped.Set();
            };
            p.BeginOutputReadLine();
            foreach (string c in commands)
                p.StandardInput.WriteLine(c);
            if (between != null)
            {
                p.StandardInput.WriteLine("help"); // its answer tells that the commands before it are done
                if (!helped.Wait(120000))
                    throw new TimeoutException("host did not answer");
                between();
                foreach (string c in rest)
                    p.StandardInput.WriteLine(c);
            }
            p.StandardInput.WriteLine("quit");
            p.StandardInput.Close();
            if (!p.WaitForExit(120000))
            {
                p.Kill(true);
                throw new TimeoutException("host did not quit");
            }
            p.WaitForExit();
            return output + err.Result;
        }
    }
}
