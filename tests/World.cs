// Test helper: a fresh engine world per test, with the host's builders registered, PlayerPrefs in a
// file of the test's own, and every printed line kept for assertions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class World
{
    public static readonly List<string> Lines = new List<string>();
    static bool s_Registered;

    /// <summary>
    /// Starts a new world; with keepPrefs the PlayerPrefs of the last world stay (a new launch).
    /// </summary>
    public static void Start(bool keepPrefs = false)
    {
        if (!s_Registered)
        {
            GameHost.RegisterAll();
            Headless.Log = line => Lines.Add(line);
            Headless.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "slime-tests-" + Environment.ProcessId + ".txt");
            s_Registered = true;
        }
        if (!keepPrefs)
        {
            File.Delete(Headless.PlayerPrefsPath);
        }
        Headless.Reset();
        Lines.Clear();
    }

    /// <summary>
    /// Loads a scene the way the host does and lets it settle.
    /// </summary>
    public static void Load(string scene, float seconds = 1f)
    {
        Headless.LoadScene(scene);
        Headless.Wait(seconds);
    }

    /// <summary>
    /// Runs host command lines, as a player types them.
    /// </summary>
    public static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            HostCommands.Run(line);
        }
    }

    /// <summary>
    /// How many times exactly this line was printed.
    /// </summary>
    public static int Count(string line)
    {
        return Lines.Count(printed => printed == line);
    }

    public static bool Printed(string text)
    {
        return Lines.Any(line => line.Contains(text));
    }

    public static GameObject Active(string name)
    {
        return Headless.SceneObjects().LastOrDefault(go => go.activeInHierarchy && go.name == name);
    }
}
