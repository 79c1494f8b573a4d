// The engine stand-in's player loop: what Unity does around the game's scripts.
// Not a Unity API: player/ and the tests use it to register the scenes, start, run frames and set input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // A root object of a scene: its name and, as in a prefab's JSON, its components and their data;
    // "$prefab" makes it an instance of a Resources prefab, the other keys then override that prefab's data.
    public class SceneRoot
    {
        public readonly string name;
        public readonly JObject data;
        public SceneRoot(string name, JObject data) { this.name = name; this.data = data; }
    }

    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        // scene name -> its root objects; unknown names use DefaultScene
        public static Dictionary<string, SceneRoot[]> Scenes = new Dictionary<string, SceneRoot[]>();
        public static Func<string, SceneRoot[]> DefaultScene = name => new SceneRoot[0];
        public static List<string> BuildScenes = new List<string>();
        public static event Action<string> SceneLoaded;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool EchoLogs;
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> OpenedUrls = new List<string>();

        internal static bool buildingAsset, suspendLifecycle;
        internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
        internal static SceneData activeScene;
        static SceneData ddolScene;
        static readonly List<MonoBehaviour> monos = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        static readonly List<InvokeState> invokes = new List<InvokeState>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static string pendingScene;
        static AsyncOperation pendingSceneOperation;
        static readonly List<Assembly> gameAssemblies = new List<Assembly>();
        static Dictionary<FieldInfo, object> staticSnapshot;

        #region start and reset
        // Forgets every object and every static value, as a new start of the player does.
        public static void Reset(params Assembly[] assemblies)
        {
            foreach (Assembly a in assemblies) if (!gameAssemblies.Contains(a)) gameAssemblies.Add(a);
            loadedScenes.Clear(); monos.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            pendingScene = null; pendingSceneOperation = null;
            Logs.Clear(); Exceptions.Clear(); OpenedUrls.Clear(); QuitRequested = false;
            RestoreStatics();
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); Resources.ClearCache();
            activeScene = new SceneData("Untitled", -1);
            ddolScene = new SceneData("DontDestroyOnLoad", -1);
            loadedScenes.Add(activeScene); loadedScenes.Add(ddolScene);
        }

        static void RestoreStatics()
        {
            IEnumerable<Type> types = gameAssemblies.Append(typeof(Host).Assembly).SelectMany(a => a.GetTypes())
                .Where(t => !t.ContainsGenericParameters && t != typeof(Host) && !t.Name.Contains("<"));
            if (staticSnapshot == null) staticSnapshot = new Dictionary<FieldInfo, object>();
            foreach (Type t in types)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    if (staticSnapshot.TryGetValue(f, out object value)) f.SetValue(null, value);
                    else staticSnapshot[f] = f.GetValue(null);
                }
        }

        // Loads the scene at build index 0, as the player does at start.
        public static void Start() { LoadSceneNow(BuildScenes[0]); }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static void RunSeconds(float seconds) { Run(Mathf.CeilToInt(seconds / FrameTime)); }
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); }
            return condition();
        }
        public static string ActiveSceneName { get { return activeScene.name; } }

        public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }
        public static void ApplicationQuit() { SendToAll("OnApplicationQuit", null); }
        static void SendToAll(string method, object value)
        {
            foreach (MonoBehaviour m in monos.ToArray()) if (!m.destroyed && m.isEnabledNow) Call(m, method, value == null ? new object[0] : new[] { value });
        }
        #endregion

        #region frame
        public static void Step()
        {
            Time.Advance(FrameTime);
            RunStarts();
            foreach (MonoBehaviour m in monos.ToArray()) if (m.isEnabledNow && m.started && !m.destroyed) Call(m, "FixedUpdate", null);
            foreach (MonoBehaviour m in monos.ToArray()) if (m.isEnabledNow && m.started && !m.destroyed) Call(m, "Update", null);
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour m in monos.ToArray()) if (m.isEnabledNow && m.started && !m.destroyed) Call(m, "LateUpdate", null);
            RunCoroutines(true);
            RunDestroyQueue();
            if (pendingScene != null)
            {
                string name = pendingScene; AsyncOperation op = pendingSceneOperation;
                pendingScene = null; pendingSceneOperation = null;
                LoadSceneNow(name);
                if (op != null) op.Complete();
            }
            PlayerPrefs.Flush();
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour m in batch)
                {
                    if (m.started || m.destroyed || !m.isEnabledNow) { if (!m.started && !m.destroyed) pendingStart.Add(m); continue; }
                    m.started = true;
                    Call(m, "Start", null);
                }
                if (batch.All(m => !m.started)) break;
            }
        }
        #endregion

        #region lifecycle
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition);
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        // Calls a message method by name; a coroutine method is started as a coroutine. Exceptions are logged, as Unity does.
        internal static bool Call(Component target, string method, object[] args)
        {
            int n = args == null ? 0 : args.Length;
            MethodInfo mi = FindMethod(target.GetType(), method, n);
            if (mi == null) return false;
            object result = Invoke(target, mi, args);
            if (result is IEnumerator routine && target is MonoBehaviour mono) StartCoroutine(mono, routine, method);
            return true;
        }

        internal static object Invoke(object target, MethodInfo mi, object[] args)
        {
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static bool SendMessage(GameObject go, string method, object value)
        {
            if (!go.activeInHierarchy && !go.isAsset) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo mi = FindMethod(c.GetType(), method, 1);
                if (mi != null)
                {
                    Type p = mi.GetParameters()[0].ParameterType;
                    object arg = value ?? (p.IsValueType ? Activator.CreateInstance(p) : null);
                    object r = Invoke(c, mi, new[] { arg });
                    if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e, method);
                    any = true;
                    continue;
                }
                if (Call(c, method, null)) any = true;
            }
            return any;
        }

        internal static void RegisterMono(MonoBehaviour m) { monos.Add(m); }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            go.components.Add(c);
            if (c is MonoBehaviour m && !go.isAsset) monos.Add(m);
            RequireComponents(type, go);
            return c;
        }

        static void RequireComponents(Type type, GameObject go)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && !t.IsAbstract && go.GetComponent(t) == null) CreateComponent(t, go);
        }

        internal static void Wake(Behaviour b)
        {
            if (b.destroyed || suspendLifecycle) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.enabledFlag && !b.isEnabledNow && !b.destroyed && b.owner.activeInHierarchy)
            {
                b.isEnabledNow = true;
                Call(b, "OnEnable", null);
                if (b is MonoBehaviour m && !m.started && !pendingStart.Contains(m)) pendingStart.Add(m);
            }
        }

        internal static void Wake(GameObject root)
        {
            foreach (GameObject g in root.SelfAndDescendants(false).ToArray())
                foreach (Component c in g.components.ToArray())
                {
                    if (!g.activeInHierarchy) break;
                    if (c is Behaviour b) Wake(b);
                }
        }

        static void Sleep(GameObject root)
        {
            foreach (GameObject g in root.SelfAndDescendants(true).ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.isEnabledNow)
                    {
                        b.isEnabledNow = false;
                        Call(b, "OnDisable", null);
                        if (b is MonoBehaviour m) StopAllCoroutines(m);
                    }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.isAsset || suspendLifecycle || go.destroyed) return;
            if (active) Wake(go); else Sleep(go);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (value) Wake(b);
            else if (b.isEnabledNow) { b.isEnabledNow = false; Call(b, "OnDisable", null); }
        }
        #endregion

        #region scenes and objects
        internal static void RegisterRoot(GameObject go) { if (activeScene != null && !activeScene.roots.Contains(go)) activeScene.roots.Add(go); }
        internal static void UnregisterRoot(GameObject go) { foreach (SceneData s in loadedScenes) s.roots.Remove(go); }
        internal static int RootIndex(GameObject go) { SceneData s = SceneOf(go); return s == null ? 0 : s.roots.IndexOf(go); }
        internal static SceneData SceneOf(GameObject go)
        {
            GameObject root = go.transform.root.gameObject;
            return loadedScenes.FirstOrDefault(s => s.roots.Contains(root));
        }

        internal static IEnumerable<GameObject> AllGameObjects(bool includeInactive)
        {
            foreach (SceneData s in loadedScenes.ToArray())
                foreach (GameObject root in s.roots.ToArray())
                    foreach (GameObject g in root.SelfAndDescendants(includeInactive)) if (!g.destroyed) yield return g;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject)) return AllGameObjects(includeInactive).Cast<Object>();
            return AllGameObjects(includeInactive).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>();
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name.Contains("/"))
            {
                string trimmed = name.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                string first = slash < 0 ? trimmed : trimmed.Substring(0, slash);
                foreach (SceneData s in loadedScenes)
                    foreach (GameObject root in s.roots)
                        if (root.name == first && root.activeInHierarchy)
                        {
                            Transform t = slash < 0 ? root.transform : root.transform.Find(trimmed.Substring(slash + 1));
                            if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                        }
                return null;
            }
            return AllGameObjects(false).FirstOrDefault(g => g.name == name);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null || go.isAsset) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            UnregisterRoot(go);
            ddolScene.roots.Add(go);
        }

        public static void LoadScene(string name) { if (name != null) pendingScene = name; }
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            pendingScene = name;
            return pendingSceneOperation = new AsyncOperation();
        }

        static void LoadSceneNow(string name)
        {
            foreach (GameObject root in activeScene.roots.ToArray()) DestroyNow(root);
            loadedScenes.Remove(activeScene);
            activeScene = new SceneData(name, BuildScenes.IndexOf(name));
            loadedScenes.Insert(0, activeScene);
            Time.LevelLoaded();
            SceneRoot[] roots = Scenes.TryGetValue(name, out SceneRoot[] r) ? r : DefaultScene(name);
            List<GameObject> made = new List<GameObject>();
            suspendLifecycle = true;
            try
            {
                foreach (SceneRoot spec in roots)
                {
                    JObject data = (JObject)spec.data.DeepClone();
                    string prefab = (string)data["$prefab"];
                    data.Remove("$prefab");
                    GameObject go = prefab != null ? (GameObject)Instantiate(Resources.Load(prefab, typeof(GameObject)), null, false, null, null) : new GameObject(spec.name, false);
                    go.name = spec.name;
                    Serialization.BuildObject(go, data, prefab != null);
                    made.Add(go);
                }
                Serialization.RunDeferred();
                foreach (GameObject go in made.ToArray())
                    foreach (GameObject g in go.SelfAndDescendants(true).ToArray())
                        foreach (Component c in g.components.ToArray()) Serialization.FillReferences(c, 0);
            }
            finally { suspendLifecycle = false; }
            foreach (GameObject go in made) if (go.activeInHierarchy && !go.destroyed) Wake(go);
            SceneLoaded?.Invoke(name);
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneObject();
                copy.ResetIdentity();
                copy.destroyed = false;
                Serialization.CopyFields(original, copy, new Dictionary<object, object>(), copy.GetType().Assembly != typeof(Host).Assembly);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            bool outer = suspendLifecycle;
            suspendLifecycle = true;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone;
            try
            {
                clone = Serialization.CloneTree(source, map, buildingAsset);
                clone.name = source.name + "(Clone)";
                if (!clone.isAsset) RegisterRoot(clone);
                if (parent != null) clone.transform.SetParent(parent, worldSpace && !position.HasValue);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { suspendLifecycle = outer; }
            if (!outer && !clone.isAsset && clone.activeInHierarchy) Wake(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> kv in destroyQueue.ToArray())
                if (kv.Value <= Time.time) { destroyQueue.Remove(kv); DestroyNow(kv.Key); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && !go.isAsset) Sleep(go);
                GameObject[] all = go.SelfAndDescendants(true).ToArray();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is Behaviour b && b.awoken && !go.isAsset) Call(b, "OnDestroy", null);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) Forget(c);
                    g.destroyed = true;
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                else UnregisterRoot(go);
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
                if (comp is Behaviour b)
                {
                    if (b.isEnabledNow) { b.isEnabledNow = false; Call(b, "OnDisable", null); }
                    if (b.awoken) Call(b, "OnDestroy", null);
                }
                Forget(comp);
                comp.owner?.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                monos.Remove(m); pendingStart.Remove(m);
                StopAllCoroutines(m);
                invokes.RemoveAll(i => i.owner == m);
            }
        }
        #endregion

        #region coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (owner.destroyed || owner.owner == null || !owner.owner.activeInHierarchy || owner.owner.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            CoroutineState s = new CoroutineState { owner = owner, root = routine, method = method };
            s.stack.Push(routine);
            s.handle = new Coroutine(s);
            coroutines.Add(s);
            Advance(s);
            return s.handle;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour owner, string method, object value)
        {
            MethodInfo mi = FindMethod(owner.GetType(), method, value == null ? 0 : 1) ?? FindMethod(owner.GetType(), method, 1);
            if (mi == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            return Invoke(owner, mi, mi.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
        }

        static void Advance(CoroutineState s)
        {
            while (!s.done)
            {
                IEnumerator top = s.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(s); return; }
                if (s.done) return;
                if (!moved)
                {
                    s.stack.Pop();
                    if (s.stack.Count == 0) { Finish(s); return; }
                    continue;
                }
                object y = top.Current;
                s.waitFrame = Time.frameCount;
                s.wait = y;
                if (y is WaitForSeconds w) { s.resumeAt = Time.time + w.seconds; return; }
                if (y is Coroutine c) { if (c.state == null || c.state.done) continue; return; }
                if (y is AsyncOperation op) { if (op.isDone) continue; return; }
                if (y is CustomYieldInstruction cy) { if (!cy.keepWaiting) continue; return; }
                if (y is IEnumerator e) { s.stack.Push(e); continue; }
                return;
            }
        }

        static bool Ready(CoroutineState s, bool endOfFrame)
        {
            object w = s.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= s.resumeAt;
            if (w is Coroutine c) return c.state == null || c.state.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return s.waitFrame < Time.frameCount;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (CoroutineState s in coroutines.ToArray())
            {
                if (s.done) continue;
                if (s.owner.destroyed || !s.owner.owner.activeInHierarchy) { Finish(s); continue; }
                if (Ready(s, endOfFrame)) { s.wait = null; Advance(s); }
            }
        }

        static void Finish(CoroutineState s) { s.done = true; coroutines.Remove(s); }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine c) { if (c?.state != null && c.state.owner == owner) Finish(c.state); }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (CoroutineState s in coroutines.ToArray()) if (s.owner == owner && s.root == routine) Finish(s);
        }
        internal static void StopCoroutine(MonoBehaviour owner, string method)
        {
            foreach (CoroutineState s in coroutines.ToArray()) if (s.owner == owner && s.method == method) Finish(s);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (CoroutineState s in coroutines.ToArray()) if (s.owner == owner) Finish(s);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeState { owner = owner, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == owner && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (InvokeState i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                if (!i.owner.destroyed && !Call(i.owner, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }
        #endregion

        #region editor
        // What Unity's editor does for the game's editor tools. A component's context-menu item, chosen by its name: the
        // method marked [ContextMenu("item")], or the function a field's [ContextMenuItem("item", "function")] names; it
        // runs on the component as it is. An editor update of a scene object out of play mode: its enabled scripts marked
        // [ExecuteInEditMode] or [ExecuteAlways] get Start (once), then Update and LateUpdate, while Application.isEditor
        // is true and Application.isPlaying false.
        internal static bool editMode;

        public static bool RunContextMenu(Component target, string item)
        {
            const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo menuMethod = t.GetMethods(members).FirstOrDefault(mi => mi.GetParameters().Length == 0
                    && mi.GetCustomAttributes(typeof(ContextMenu), false).Cast<ContextMenu>().Any(a => a.menuItem == item));
                if (menuMethod != null) { Invoke(target, menuMethod, null); return true; }
                ContextMenuItemAttribute fieldItem = t.GetFields(members).SelectMany(f => f.GetCustomAttributes(typeof(ContextMenuItemAttribute), false))
                    .Cast<ContextMenuItemAttribute>().FirstOrDefault(a => a.name == item);
                if (fieldItem != null) return Call(target, fieldItem.function, null);
            }
            return false;
        }

        public static void RunEditorUpdate(GameObject root)
        {
            MonoBehaviour[] scripts = root.SelfAndDescendants(false).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(m => !m.destroyed && m.isEnabledNow && (m.GetType().IsDefined(typeof(ExecuteInEditMode), false) || m.GetType().IsDefined(typeof(ExecuteAlways), false)))
                .ToArray();
            editMode = true;
            try
            {
                foreach (MonoBehaviour m in scripts)
                    if (!m.started && !m.destroyed) { m.started = true; pendingStart.Remove(m); Call(m, "Start", null); }
                foreach (MonoBehaviour m in scripts) if (!m.destroyed && m.isEnabledNow) Call(m, "Update", null);
                foreach (MonoBehaviour m in scripts) if (!m.destroyed && m.isEnabledNow) Call(m, "LateUpdate", null);
            }
            finally { editMode = false; }
        }
        #endregion

        #region logs and input
        internal static void Log(LogType type, string message)
        {
            string line = (type == LogType.Log ? "" : type + ": ") + message;
            Logs.Add(line);
            if (EchoLogs) Console.WriteLine(line);
            Application.RaiseLog(message, type);
        }

        public static void SetMousePosition(Vector3 position) { Input.mousePositionValue = position; }
        public static void SetMouseButton(int button, bool down) { Input.SetButton(button, down); }
        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
        public static void SetTouches(params Touch[] touches) { Input.touchesValue = touches; }
        // the device's language: a new start of the player (Reset) keeps it, as the device does
        internal static SystemLanguage systemLanguage = SystemLanguage.English;
        public static void SetSystemLanguage(SystemLanguage language) { systemLanguage = language; }
        #endregion
    }

    internal class SceneData
    {
        public readonly string name;
        public readonly int buildIndex;
        public readonly List<GameObject> roots = new List<GameObject>();
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    internal class CoroutineState
    {
        public MonoBehaviour owner;
        public IEnumerator root;
        public string method;
        public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        public Coroutine handle;
        public object wait;
        public int waitFrame;
        public float resumeAt;
        public bool done;
    }

    internal class InvokeState
    {
        public MonoBehaviour owner;
        public string method;
        public float at, repeat;
    }
}
