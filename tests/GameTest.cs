using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as example/Program.cs does, each test with its own data folder, and plays it
/// through the engine stand-in. Errors the game logs (exceptions in callbacks included) fail the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;
    readonly StringWriter errors = new StringWriter();
    readonly TextWriter stderr = Console.Error;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Console.SetError(errors);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Console.SetError(stderr);
        Directory.Delete(dataPath, true);
        Assert.Equal("", errors.ToString());
    }

    protected static UserData User { get { return RuntimeData.userData; } }

    /// <summary>Starts the game and plays on until the splash has given way to the main scene.</summary>
    protected void Boot()
    {
        EngineHost.Reset();
        // A new process starts with the game's statics fresh.
        typeof(SceneMain).GetField("is_first_play", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
        Program.Boot();
        Frames(4f);
    }

    /// <summary>A saved game past the guide, changed by setup, then started again from that save.</summary>
    protected void BootSaved(Action<UserData> setup = null)
    {
        Boot();
        User.userGuide.index = 3;
        if (setup != null)
            setup(User);
        // The level-up alerts of the levels reached were read.
        UserGuide guide = User.userGuide;
        guide.levelup2 |= User.level >= 2;
        guide.levelup3 |= User.level >= 3;
        guide.levelup4 |= User.level >= 4;
        guide.levelup5 |= User.level >= 5;
        guide.levelup6 |= User.level >= 6;
        RuntimeData.SaveData();
        Boot();
    }

    protected static void Frames(float seconds, float dt = 0.1f)
    {
        for (float t = 0; t < seconds; t += dt)
            EngineHost.Step(dt);
    }

    protected static void Click(string name, int n = 0)
    {
        Assert.True(EngineHost.Click(name, n), name + " is not visible");
        Frames(0.2f);
    }

    protected static bool Visible(string name)
    {
        return EngineHost.FindVisible(name) != null;
    }

    protected static string Screen { get { return EngineHost.Dump(); } }

    /// <summary>Seconds on the game's clock (GenericHelper.Ticks2Secs of now).</summary>
    protected static long Now { get { return GenericHelper.Ticks2Secs(DateTime.Now.Ticks); } }
}
