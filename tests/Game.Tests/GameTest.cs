using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the host does: an empty save folder, the title scene, then the main
/// scene, driven by the host's commands or the game's own public methods.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "cat-tests", Guid.NewGuid().ToString("N"));
    protected GameHost Host;
    protected StringWriter Said;

    protected GameTest()
    {
        Start();
    }

    /// <summary>
    /// Starts (or starts again) the game on this test's save folder.
    /// </summary>
    protected void Start(bool testMode = false)
    {
        Said = new StringWriter();
        UnityEngine.Random.InitState(7);
        Host = new GameHost(DataDir, testMode, Said);
    }

    protected void Restart(bool testMode = false)
    {
        Run("quit");
        Start(testMode);
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Execute(line);
        }
    }

    /// <summary>
    /// The tutorial as a player plays it: two boxes, the merge, the new-cat page and the spawn button.
    /// </summary>
    protected void FinishTutorial()
    {
        Run("tap ButtonNext", "wait 1", "tap ImageClickStep2", "wait 1", "tap ImageClickStep3", "wait 1",
            "drag 5 6", "tap ButtonClose", "wait 1", "tap ImageClickStep5", "wait 1");
    }

    public void Dispose()
    {
        try
        {
            Directory.Delete(DataDir, true);
        }
        catch (IOException)
        {
        }
    }
}
