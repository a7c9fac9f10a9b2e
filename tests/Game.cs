using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh on the example's scenes, with its saved files in a folder of its own.
public abstract class Game : IDisposable
{
    /// <summary>
    /// Each test instance gets its own folder, so saves from one test never reach another; dispose
    /// deletes it with everything inside.
    /// </summary>
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Engine.Reset();
        Directory.CreateDirectory(dataPath);
        // Set before the game boots, so the game's saved files land in this test's folder from the
        // first frame.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Scenes.Boot();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dataPath, true);
    }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }
    protected static UI Hud { get { return ManagerClass.Instance.playerUi.GetComponent<UI>(); } }
    protected static Map CurrentMap { get { return ManagerClass.Instance.currentGameInfo.currentMap; } }
    protected static Player ThePlayer { get { return CurrentMap.instance_player; } }
    protected static Npc1 Girl { get { return CurrentMap.instance_girlNpc; } }

    protected static void Run(float seconds) { Engine.Run(seconds); }

    // Steps frames until the condition holds (at most the given seconds); true when it did.
    protected static bool RunUntil(Func<bool> condition, float seconds)
    {
        // The condition is checked before every frame. With 0.02 s frames, 2 seconds is about 100
        // frames.
        for (float t = 0; t < seconds; t += Engine.frameTime)
        {
            if (condition()) return true;
            Engine.Step();
        }
        // One last check after the final frame, so a condition that becomes true on that frame
        // still counts.
        return condition();
    }

    // A button held for one frame and released, as a key tapped.
    protected static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Step();
        Input.SetButton(button, false);
        Engine.Step();
    }

    // A tap at four frames a physics step, pressed and released on frames without one, then the frames up to the next step.
    protected static void TapBetweenSteps(string button)
    {
        // 0.005 s frames give four frames for each 0.02 s physics step. The press and release take
        // two, and the run takes the other two, ending on the step.
        Engine.frameTime = 0.005f;
        Press(button);
        Run(0.01f);
        // Back to one frame for each 0.02 s physics step.
        Engine.frameTime = 0.02f;
    }

    protected void Save(string file, string json) { File.WriteAllText(Path.Combine(dataPath, file), json); }
    protected string Saved(string file) { return File.ReadAllText(Path.Combine(dataPath, file)); }

    protected static void ToMainMenu() { Run(10.1f); }

    // From the main menu: New Game (the second button, while there is no save to continue).
    protected static void StartNewGame()
    {
        ToMainMenu();
        Run(1);
        // The data folder is new and empty, so there is no save and this press starts a new game.
        Press("Fire1");
        Run(0.1f);
    }
}
