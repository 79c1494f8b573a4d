// The start: does the Unity player's part. It registers each scene's root objects, loads the first scene
// (build index 0) and runs frames, printing each scene change and each Debug.Log line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Player
{
    // the scenes in build order; "SceneLoader" is build index 0
    public static readonly string[] BuildScenes = { "SceneLoader", "Intro", "MissionSelect", "Menu", "MenuLevel" };

    // scene name -> its root objects, from Scenes/<name>.json: { "RootName": { "Component": { fields }, ... }, ... }
    static Dictionary<string, SceneRoot[]> SceneTable()
    {
        Dictionary<string, SceneRoot[]> table = new Dictionary<string, SceneRoot[]>();
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Scenes"), "*.json"))
        {
            List<SceneRoot> roots = new List<SceneRoot>();
            foreach (JProperty root in JObject.Parse(File.ReadAllText(file)).Properties())
                roots.Add(new SceneRoot(root.Name, (JObject)root.Value));
            table[Path.GetFileNameWithoutExtension(file)] = roots.ToArray();
        }
        return table;
    }

    // any other scene is a mission scene, as MasterController treats it
    static SceneRoot[] MissionScene(string name)
    {
        return Host.Scenes["Mission"];
    }

    // Starts the game as the player does: a new process, the scene table, then the first scene.
    public static void Start()
    {
        Host.Reset(Assembly.Load("Game"));
        Host.BuildScenes = new List<string>(BuildScenes);
        Host.Scenes = SceneTable();
        Host.DefaultScene = MissionScene;
        Host.Start();
    }

    static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        Host.EchoLogs = true;
        Host.SceneLoaded += name => Console.WriteLine("Scene loaded: " + name);
        Start();
        Host.Run(frames);
        Console.WriteLine("Ran " + frames + " frames; " + Host.Exceptions.Count + " exceptions; scene " + Host.ActiveSceneName);
        return 0;
    }
}
