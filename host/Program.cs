// The start: picks the data folder, loads MenuScene and runs the typed commands read from stdin.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("FLYINGGAME_DATA");
        if (string.IsNullOrEmpty(folder))
            folder = "./save";

        Session session = new Session(folder, Console.WriteLine);
        session.Start();

        string line;
        while (!session.Finished && (line = Console.ReadLine()) != null)
            session.Run(line);
        return 0;
    }
}
