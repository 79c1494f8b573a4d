// Stand-in for UnityEngine.Resources and ScriptableObject: a prefab or asset is src/Resources/<path>.json;
// art with no JSON is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true); return so; }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object result;
        public Object asset { get { return result; } }
    }

    public static class Resources
    {
        // the folder holding the JSON assets; by default the Resources folder next to the build
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal static void ClearCache() { assets.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            Object asset = LoadAsset(path, type);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest { result = Load(path, type) };
            r.Complete();
            return r;
        }
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }

        static Object LoadAsset(string path, Type type)
        {
            if (assets.TryGetValue(path, out Object cached) && cached != null && (cached is GameObject || type.IsInstanceOfType(cached))) return cached;
            string file = Path.Combine(Root, path + ".json");
            Object asset;
            if (File.Exists(file)) asset = Build(JObject.Parse(File.ReadAllText(file)), Path.GetFileName(path));
            else if (IsArt(type)) asset = Placeholder(type, Path.GetFileName(path));
            else return null;
            // a mixer's snapshot is kept in the mixer's asset: "Mixer/Snapshot" belongs to the mixer "Mixer"
            if (asset is Audio.AudioMixerSnapshot snapshot && path.Contains("/"))
                snapshot.audioMixer = Load<Audio.AudioMixer>(path.Substring(0, path.LastIndexOf('/')));
            assets[path] = asset;
            return asset;
        }

        static bool IsArt(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
                && type != typeof(Object) && !typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract;
        }

        static Object Placeholder(Type type, string name)
        {
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static Object Build(JObject data, string name)
        {
            foreach (JProperty p in data.Properties())
            {
                Type t = Serialization.TypeByName(p.Name);
                if (t != null && typeof(ScriptableObject).IsAssignableFrom(t))
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(t);
                    so.name = name;
                    GameObject holder = new GameObject(name, true);
                    if (p.Value is JObject fields) Serialization.Apply(so, fields, holder);
                    Serialization.FillObject(so, holder, 0);
                    return so;
                }
                break;
            }
            bool outer = Host.buildingAsset;
            Host.buildingAsset = true;
            try
            {
                int deferredFrom = Serialization.DeferredCount;
                GameObject go = new GameObject(name, true);
                Serialization.BuildObject(go, data);
                Serialization.RunDeferred(deferredFrom);
                foreach (GameObject g in go.SelfAndDescendants(true))
                    foreach (Component c in g.components.ToArray()) Serialization.FillReferences(c, 0);
                return go;
            }
            finally { Host.buildingAsset = outer; }
        }
    }
}
