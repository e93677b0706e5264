using System;
using System.IO;
using System.Linq;

/// <summary>
/// What the collection, menu and reward tests share: a new cat merged from the test panel's
/// boxes, and the game's log (shares, the store's answers) while some commands run.
/// </summary>
public abstract class PlayerGameTest : GameTest
{
    /// <summary>
    /// With --test-mode: two boxes of level - 1 on the first free stands, opened and merged into a
    /// new cat, its page closed. Returns the stand of the new cat.
    /// </summary>
    protected int MergeNewCat(int level)
    {
        int[] free = Enumerable.Range(1, 12).Where(n => CatObjectGroup.Instance.CatStandList.Contains(Host.Stand(n))
            && Host.CatOn(n) == null && Host.BoxOn(n) == null).Take(2).ToArray();
        Run("type InputFieldLv " + (level - 1), "tap ButtonSpawnCat", "tap ButtonSpawnCat", "open " + free[0], "open " + free[1],
            "drag " + free[0] + " " + free[1], "tap PopupNewCat/ButtonClose", "wait 1");
        return free[1];
    }

    /// <summary>
    /// Waits, as a player would, for the floating button to drift across the screen, and taps it.
    /// </summary>
    protected void TapFloatingButton()
    {
        for (int i = 0; i < 100 && Host.Find("FloatingButton") == null; i++)
        {
            Run("wait 1");
        }
        Run("tap FloatingButton", "wait 1");
    }

    /// <summary>
    /// Runs the commands and returns what the game printed meanwhile.
    /// </summary>
    protected string Log(params string[] lines)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
