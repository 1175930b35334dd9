using System.IO;
using Xunit;

// Tests that call the game's classes in this process share its static state, so they run one at a time.
[CollectionDefinition("InProcess", DisableParallelization = true)]
public class InProcessCollection { }

public static class InProcess
{
    static bool ready;

    public static void Init()
    {
        if (ready)
            return;
        StandIn.Engine.DataPath = Harness.NewSaveFolder();
        if (!WorldLevelData.haveCreatedLevels)
            WorldLevelData.CreateLevels();
        ready = true;
    }
}
