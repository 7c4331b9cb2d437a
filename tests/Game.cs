// What every test shares: one game at a time, started fresh at the first scene as a player starts it.
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test goes through this shared host, its PlayerPrefs and the one Random, which is why the
/// assembly runs its tests one at a time.
/// </summary>
public static class Game
{
    // A new start of the game with nothing saved, its random rolls repeatable.
    public static void StartNew(int seed = 1)
    {
        Host.Start();
        // No save from an earlier test reaches this one; the seed makes every random roll the same
        // on each run.
        PlayerPrefs.DeleteAll();
        Random.InitState(seed);
    }

    // A new game: a gladiator of the class with three points on the attribute enters the Palace and closes the tutorial
    // that a first game opens, unless the tutorial is wanted.
    public static GameStatus EnterPalace(string cls = "Warrior", string points = "AddStrength", bool tutorial = false)
    {
        StartNew();
        Tap("Start");
        Host.Run(1);
        Create(cls, points);
        // Only the first game opens the tutorial, so Close is tapped just here.
        if (!tutorial) Tap("Close");
        return Find<GameStatus>();
    }

    // On the Gladiators screen: a gladiator of the class with three points on the attribute begins and enters the Palace.
    public static void Create(string cls = "Warrior", string points = "AddStrength")
    {
        Tap(cls, points, points, points, "Apply", "Begin");
        Host.Run(1);
        Tap("Skip");
        Host.Run(1);
    }

    // A new start of the game under way (its save changed as play would change it), back into the Palace.
    public static GameStatus Resume(params (string key, object value)[] save)
    {
        Host.Start();
        foreach ((string key, object value) in save)
            if (value is float f) PlayerPrefs.SetFloat(key, f); else PlayerPrefs.SetInt(key, (int)value);
        Tap("Start", "Continue");
        Host.Run(0.5f);
        return Find<GameStatus>();
    }

    public static void Tap(params string[] buttons)
    {
        // Buttons are tapped in order; the first one missing fails the test with the screen, and
        // the rest are not tapped.
        foreach (string b in buttons) Assert.True(Host.Tap(b), "no button " + b + " to tap:\n" + Host.Screen());
    }

    public static bool Shows(string text) { return Host.Texts().Any(t => t.Contains(text)); }

    /// <summary>
    /// The first live object of the type, or null when there is none.
    /// </summary>
    public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    // A run of the host as its own process saving to one PLAYERPREFS_FILE, as a player quits and comes back.
    public static string RunHost(string prefs, string taps)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Host).Assembly.Location + "\"")
        { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["PLAYERPREFS_FILE"] = prefs;
        using Process p = Process.Start(start);
        // Standard error is drained and dropped so a full error pipe can't stall the child while
        // standard output is read.
        p.ErrorDataReceived += (s, e) => { };
        p.BeginErrorReadLine();
        p.StandardInput.Write(taps);
        // Closing the input tells the host that the taps are over.
        p.StandardInput.Close();
        // Output is read to the end before waiting, so the child never blocks on a full output
        // pipe.
        string screens = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return screens;
    }
}
