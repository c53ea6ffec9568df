// Starts the game as the example does, in a fresh world with its own save file, for one test.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    // A new process: an empty world and, unless kept, a new save.
    public static void Restart(bool keepSave = false, string language = "en_US.UTF-8")
    {
        Engine.Reset();
        System.Environment.SetEnvironmentVariable("LANGUAGE", language);
        // A Guid-named file gives each test an empty save. With keepSave the previous path is
        // kept.
        if (!keepSave) PlayerPrefs.mFile = Path.Combine(Path.GetTempPath(), "alienplanet-" + System.Guid.NewGuid() + ".json");
        PlayerPrefs.Reload();
        StrMgr.S.Clear();
        // A test may have changed the working directory.
        Host.EnterProjectRoot();
    }

    // Boots the game into the given scene and runs a second of frames.
    public static void Start(string scene = "Start", bool keepSave = false, string language = "en_US.UTF-8")
    {
        Restart(keepSave, language);
        Host.Boot(scene);
        Host.Run(1f);
    }
}
