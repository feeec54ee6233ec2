// Registers every scene and prefab builder of the host: a class named <Scene>Scene with a static
// Build() builds that scene; a class named <Name>Prefab with a const Path and a static
// GameObject Build() builds that Resources prefab.
using System;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
    public static void RegisterAll()
    {
        foreach (Type type in typeof(GameHost).Assembly.GetTypes())
        {
            MethodInfo build = type.GetMethod("Build", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
            if (build == null)
            {
                continue;
            }
            if (type.Name.EndsWith("Scene"))
            {
                Headless.RegisterScene(type.Name.Substring(0, type.Name.Length - "Scene".Length), (Action)build.CreateDelegate(typeof(Action)));
            }
            else if (type.Name.EndsWith("Prefab"))
            {
                string path = (string)type.GetField("Path").GetValue(null);
                Headless.RegisterPrefab(path, (Func<GameObject>)build.CreateDelegate(typeof(Func<GameObject>)));
            }
        }
    }
}
