// The start: the engine host's part. Registers the scene and prefab builders, loads "MapPage", runs frames
// and reads one command per line from stdin until `quit` or the end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        GameHost.RegisterAll();
        Headless.LoadScene("MapPage");
        Headless.Wait(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!HostCommands.Run(line))
            {
                break;
            }
        }
    }
}
