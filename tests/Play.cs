// Runs the game through the scenes that the example builds, as a player would, without pacing.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "ore-tests-" + Environment.ProcessId);

    /// <summary>
    /// Saves go to a folder of the test run's own, set before the game first reads the setting.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        Directory.CreateDirectory(Dir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Dir);
    }

    /// <summary>
    /// A new game: no save files, then the start.
    /// </summary>
    public static GameManager NewGame()
    {
        foreach (string file in Directory.GetFiles(Dir)) File.Delete(file);
        return Start();
    }

    /// <summary>
    /// The start: the title scene loads scene "ore", whose GameManager starts a game or loads the save.
    /// </summary>
    public static GameManager Start()
    {
        Scenes.Start();
        while (!Scenes.Ready) Scenes.Frame();
        Scenes.Frame();
        return GameManager.instance;
    }

    /// <summary>
    /// What the screen (standard output) shows while action runs.
    /// </summary>
    public static string Shown(Action action)
    {
        StringWriter screen = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(screen);
        try { action(); }
        finally { Console.SetOut(old); }
        return screen.ToString();
    }

    public static string Press(params string[] lines)
    {
        return Shown(() => { foreach (string line in lines) Commands.Apply(line); });
    }

    /// <summary>
    /// Runs frames until done holds, at most maxSeconds of game time; false when it never held.
    /// </summary>
    public static bool RunUntil(Func<bool> done, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds; t += Scenes.FrameTime)
        {
            if (done()) return true;
            Scenes.Frame();
        }
        return done();
    }

    public static int Stock(int ingredientId)
    {
        return GameManager.instance.inventoryManager.IngredientNum(ingredientId);
    }

    public static Player Fighter
    {
        get { return GameManager.instance.playerManager.players.First(p => p.ID == 1); }
    }
}
