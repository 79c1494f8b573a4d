// The start: does the Unity player's part. It registers each scene's root objects, loads the first scene
// (build index 0) and runs frames, printing each scene change and each Debug.Log line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Player
{
    // the scenes in build order; "SceneLoader" is build index 0
    public static readonly string[] BuildScenes = { "SceneLoader", "Intro", "MissionSelect", "Menu", "MenuLevel" };

    // scene name -> its root objects, from Scenes/<name>.json: { "RootName": { "Component": { fields }, ... }, ... };
    // a file starting with "$base": "Other" holds the roots of Scenes/Other.json, where its own roots replace those
    // of the same name, and its other roots come after them
    static Dictionary<string, SceneRoot[]> SceneTable()
    {
        Dictionary<string, JObject> files = new Dictionary<string, JObject>();
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Scenes"), "*.json"))
            files[Path.GetFileNameWithoutExtension(file)] = JObject.Parse(File.ReadAllText(file));
        Dictionary<string, SceneRoot[]> table = new Dictionary<string, SceneRoot[]>();
        foreach (KeyValuePair<string, JObject> file in files)
            table[file.Key] = Roots(file.Value, files).ToArray();
        return table;
    }

    static List<SceneRoot> Roots(JObject scene, Dictionary<string, JObject> files)
    {
        List<SceneRoot> roots = scene["$base"] != null ? Roots(files[(string)scene["$base"]], files) : new List<SceneRoot>();
        foreach (JProperty root in scene.Properties())
        {
            if (root.Name == "$base") continue;
            int i = roots.FindIndex(r => r.name == root.Name);
            if (i >= 0) roots[i] = new SceneRoot(root.Name, (JObject)root.Value);
            else roots.Add(new SceneRoot(root.Name, (JObject)root.Value));
        }
        return roots;
    }

    // any other scene is a mission scene, as MasterController treats it: C<c>_A<a>_M<m>_D<d> is laid out as its act,
    // Scenes/C<c>_A<a>.json, when the act has its own roots (the boss act), else as Scenes/Mission.json
    static SceneRoot[] MissionScene(string name)
    {
        Match act = Regex.Match(name, @"^(C\d+_A\d+)_M\d+_D\d+$");
        if (act.Success && Host.Scenes.TryGetValue(act.Groups[1].Value, out SceneRoot[] roots)) return roots;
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
