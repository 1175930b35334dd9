using System;
using System.Diagnostics;
using System.IO;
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

    // Runs the host on the given save folder with the commands, one a line, and returns what it printed.
    public static string Play(string saveFolder, params string[] commands)
    {
        EnsureServer();
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" \"" + saveFolder + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        using (var p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            var output = p.StandardOutput.ReadToEndAsync();
            foreach (string c in commands)
                p.StandardInput.WriteLine(c);
            p.StandardInput.WriteLine("quit");
            p.StandardInput.Close();
            if (!p.WaitForExit(120000))
            {
                p.Kill(true);
                throw new TimeoutException("host did not quit");
            }
            return output.Result + err.Result;
        }
    }

    public static string Play(params string[] commands)
    {
        return Play(NewSaveFolder(), commands);
    }
}
