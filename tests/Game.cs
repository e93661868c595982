using System;
using System.IO;
using com.syderex.ShootAndDunk;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scene as a player would, with PlayerPrefs in a fresh file for the run.
public static class Game
{
    static readonly StringWriter log = new StringWriter();

    static Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "shootanddunk-" + Guid.NewGuid() + ".json"));
        Console.SetOut(log);
    }

    public static GameController Controller => GameController.Instance;

    public static Player Player => GameController.Instance.player;

    public static Transform Hoop => Controller.basketPlatformList[1].basketObj.transform;

    // Starts the program; unless keepSaves, on empty PlayerPrefs as on a first run.
    public static void Start(bool keepSaves = false, int seed = 1)
    {
        if (!keepSaves) PlayerPrefs.DeleteAll();
        ConfigManager.LoadAllConfig();
        KM3rdSDKManager.Instance.Answer(false);
        GameCenterController.Instance.scores.Clear();
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Scene.Build();
        Engine.Step();
        log.GetStringBuilder().Clear();
    }

    // Runs the commands; returns what they and the game printed.
    public static string Run(params string[] lines)
    {
        foreach (string line in lines) log.Write(Program.Run(line));
        string text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    // Starts a game of the mode, through its tutorial when it shows.
    public static void Play(string button)
    {
        Run("click GameUIController." + button);
        if (Controller.hasShowedTutorial) Run("click GameUIController.BtnTutLetsPlay");
        Run("wait 0.1");
    }

    // The frames to hold for a throw whose arc meets the hoop (gravity 25, velocity (0.5, 1.7)
    // times the force, which grows from 7 by 0.2 a frame).
    public static int ChargeFrames()
    {
        Vector3 from = Player.throwPoint.position;
        double dx = Hoop.position.x - from.x, dy = Hoop.position.y - from.y;
        return (int)Math.Round((Math.Sqrt(50.0 * dx * dx / (3.4 * dx - dy)) - 7.0) / 0.2) + 1;
    }

    public static void Throw(int frames)
    {
        Run("press");
        Frames(frames);
        Run("release");
    }

    // A throw at the lowest force, which falls short, then the wait until the player is ready.
    public static void Miss()
    {
        Throw(1);
        Run("wait 4");
    }

    // Presses where the hand, rising with the button held (35t - 27t² up, 12t on), meets the rim
    // at the hoop, or `late` further on, and holds until the hand is at the rim.
    public static void Jump(float late = 0f)
    {
        double t = (35.0 - Math.Sqrt(1225.0 - 108.0 * (Hoop.position.y - Player.dunkTriggerObj.transform.position.y))) / 54.0;
        for (int i = 0; i < 600 && Player.transform.position.x < Hoop.position.x - 0.4 - 12.0 * t + late; i++) Engine.Step();
        Run("press");
        for (int i = 0; i < 60 && Player.dunkTriggerObj.transform.position.y < Hoop.position.y; i++) Engine.Step();
        Run("release");
    }
}
