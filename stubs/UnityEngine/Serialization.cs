// The engine stand-in's serialization: what Unity keeps of a component (its serialized fields),
// copying for Instantiate, filling the references a saved scene or prefab would hold, and reading prefab JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serialization
    {
        const int MaxDepth = 7;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        [ThreadStatic] static GameObject currentOwner;

        internal static bool IsEngineType(Type t) { return t.Assembly == engine; }

        #region serialized fields
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            List<FieldInfo> list = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
            return true;
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsDataClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && ElementType(t) == null
                && t.GetCustomAttribute<SerializableAttribute>() != null && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsDataStruct(Type t)
        {
            return t.IsValueType && !t.IsPrimitive && !t.IsEnum && !IsEngineType(t) && t.Namespace != "System" && t.GetCustomAttribute<SerializableAttribute>() != null;
        }

        static object New(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
        #endregion

        #region copying (Instantiate)
        internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map, bool asset)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneStructure(src, map, asset, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, !IsEngineType(p.Key.GetType()));
            return root;
        }

        static GameObject CloneStructure(GameObject src, Dictionary<object, object> map, bool asset, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, true);
            go.isAsset = asset;
            go.activeFlag = src.activeFlag; go.tag = src.tag; go.layer = src.layer; go.isStatic = src.isStatic;
            CopyTransform(src.transform, go.transform);
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                if (copy is MonoBehaviour m && !asset) Host.RegisterMono(m);
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneStructure(child.gameObject, map, asset, pairs);
                cg.transform.parentTransform = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static void CopyTransform(Transform a, Transform b)
        {
            b.localPosition = a.localPosition; b.localRotation = a.localRotation; b.localScale = a.localScale;
            if (a is RectTransform ra && b is RectTransform rb)
            {
                rb.anchorMin = ra.anchorMin; rb.anchorMax = ra.anchorMax; rb.pivot = ra.pivot; rb.sizeDelta = ra.sizeDelta;
            }
        }

        // Copies the fields that Unity would keep: the serialized ones of game types, every field of engine types.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, bool serializedOnly)
        {
            map[src] = dst;
            if (noneFields.TryGetValue(src, out HashSet<FieldInfo> none)) noneFields.AddOrUpdate(dst, new HashSet<FieldInfo>(none));
            IEnumerable<FieldInfo> fields = serializedOnly ? SerializedFields(src.GetType()) : AllFields(src.GetType());
            foreach (FieldInfo f in fields) f.SetValue(dst, CloneValue(f.GetValue(src), map, serializedOnly));
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }

        static object CloneValue(object v, Dictionary<object, object> map, bool serializedOnly)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (IsDataStruct(t))
            {
                object copy = Activator.CreateInstance(t);
                foreach (FieldInfo f in serializedOnly ? SerializedFields(t) : AllFields(t)) f.SetValue(copy, CloneValue(f.GetValue(v), map, serializedOnly));
                return copy;
            }
            if (t.IsValueType || v is string) return v;
            if (map.TryGetValue(v, out object seen)) return seen;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, serializedOnly), i);
                return copy;
            }
            if (ElementType(t) != null)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object e in (IList)v) copy.Add(CloneValue(e, map, serializedOnly));
                return copy;
            }
            if (v is Events.UnityEventBase ev)
            {
                Events.UnityEventBase copy = (Events.UnityEventBase)Activator.CreateInstance(t);
                copy.CopyPersistentCalls(ev, o => o != null && map.TryGetValue(o, out object m) ? (Object)m : o);
                return copy;
            }
            if (IsDataClass(t))
            {
                object copy = New(t);
                CopyFields(v, copy, map, serializedOnly);
                return copy;
            }
            return serializedOnly ? null : v;
        }
        #endregion

        #region filling references
        // Gives each serialized field still empty what a saved scene or prefab would hold.
        internal static void FillReferences(Component c, int depth)
        {
            if (IsEngineType(c.GetType())) return;
            FillObject(c, c.gameObject, depth);
        }

        internal static void FillObject(object obj, GameObject owner, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (noneFields.TryGetValue(obj, out HashSet<FieldInfo> none) && none.Contains(f)) continue;
                object v = f.GetValue(obj);
                object filled = FillValue(v, f.FieldType, f.Name, owner, depth);
                if (!ReferenceEquals(filled, v) || f.FieldType.IsValueType) f.SetValue(obj, filled);
            }
        }

        // Fields that the data sets to null on purpose (a reference left at None in the scene or prefab): kept null.
        static readonly ConditionalWeakTable<object, HashSet<FieldInfo>> noneFields = new ConditionalWeakTable<object, HashSet<FieldInfo>>();

        static object FillValue(object v, Type type, string name, GameObject owner, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return v is Object o && !o.destroyed ? v : MakeBlank(type, name, owner, depth);
            if (type == typeof(string)) return v ?? "";
            Type element = ElementType(type);
            if (element != null)
            {
                if (v == null) return type.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(type);
                if (depth < MaxDepth && (IsDataClass(element) || IsDataStruct(element)))
                {
                    IList list = (IList)v;
                    for (int i = 0; i < list.Count; i++) list[i] = FillValue(list[i], element, name, owner, depth + 1);
                }
                return v;
            }
            if ((IsDataClass(type) || IsDataStruct(type)) && depth < MaxDepth)
            {
                if (v == null) v = New(type);
                FillObject(v, owner, depth + 1);
                return v;
            }
            return v;
        }

        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
        {
            { typeof(Collider), typeof(BoxCollider) }, { typeof(Renderer), typeof(MeshRenderer) },
            { typeof(UI.Graphic), typeof(UI.Image) }, { typeof(UI.MaskableGraphic), typeof(UI.Image) }, { typeof(UI.Selectable), typeof(UI.Button) },
        };

        static Object MakeBlank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(GameObject)) return BlankChild(name, owner);
            if (typeof(Transform).IsAssignableFrom(type)) return BlankChild(name, owner).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!IsEngineType(type))
                {
                    Component found = owner.transform.root.gameObject.GetComponentsInChildren(type, true).FirstOrDefault()
                        ?? (Component)Host.FindObjects(type, true).FirstOrDefault();
                    if (found != null) return found;
                    if (type.IsAbstract || depth >= MaxDepth) return null;
                    GameObject child = BlankChild(name, owner);
                    Component made = Host.CreateComponent(type, child);
                    FillReferences(made, depth + 1);
                    return made;
                }
                Type t = type.IsAbstract ? (concrete.TryGetValue(type, out Type c) ? c : null) : type;
                if (t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)) return null;
                return Host.CreateComponent(t, BlankChild(name, owner));
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                Object asset = Resources.Load(type.Name, type);
                if (asset != null) return asset;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                FillObject(so, owner, depth + 1);
                return so;
            }
            if (type.IsAbstract || type == typeof(Object)) return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        static GameObject BlankChild(string name, GameObject owner)
        {
            GameObject child = new GameObject(name, true);
            child.isAsset = owner.isAsset;
            child.transform.parentTransform = owner.transform;
            owner.transform.children.Add(child.transform);
            return child;
        }
        #endregion

        #region JSON
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Converters = { new ObjectReferenceConverter(), new UnityEventConverter() },
        };
        static readonly JsonSerializer serializer = JsonSerializer.Create(Settings);

        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if (objectType.IsPrimitive || objectType == typeof(string) || objectType.Namespace == "System" || objectType.Namespace?.StartsWith("System.") == true)
                    return base.GetSerializableMembers(objectType);
                return SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true; p.Writable = true;
                return p;
            }
        }

        class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer s)
            {
                JToken token = JToken.Load(reader);
                return currentOwner == null ? null : ToReference(token, objectType, currentOwner, "Element");
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s)
            {
                writer.WriteStartObject(); writer.WritePropertyName("instanceID"); writer.WriteValue(((Object)value).GetInstanceID()); writer.WriteEndObject();
            }
        }

        // A UnityEvent inside serialized data (an EventTrigger entry's callback): its persistent calls as an array.
        // Such data is set once the scene's roots exist when it names any of them, so the targets resolve at once.
        class UnityEventConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Events.UnityEventBase).IsAssignableFrom(objectType); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer s)
            {
                JToken token = JToken.Load(reader);
                Events.UnityEventBase ev = (Events.UnityEventBase)Activator.CreateInstance(objectType);
                if (token is JArray calls) AddPersistentCalls(ev, calls, currentOwner, false);
                return ev;
            }
            public override bool CanWrite { get { return false; } }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s) { throw new NotSupportedException(); }
        }

        static Object ToReference(JToken token, Type type, GameObject owner, string name)
        {
            if (token.Type == JTokenType.String)
            {
                string path = (string)token;
                if (path.StartsWith("@")) return SceneReference(path, type);
                return path.StartsWith("$") ? PrefabReference(path, type, owner) : Resources.Load(path, type);
            }
            if (token is JObject o)
            {
                if (typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(type);
                    Apply(so, o, owner);
                    return so;
                }
                GameObject child = BlankChild(name, owner);
                BuildObject(child, o);
                return type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : (Object)child.GetComponent(type);
            }
            return null;
        }

        // "@Root/a/b" names an object of the loaded scenes: a root by its name, then the path under it. Such
        // references are set once every root of the scene being built exists (RunDeferred).
        static readonly List<Action> deferred = new List<Action>();
        static bool SceneReferences(JToken token)
        {
            return token.Type == JTokenType.String && ((string)token).StartsWith("@")
                || token is JContainer c && c.Descendants().Any(e => e.Type == JTokenType.String && ((string)e).StartsWith("@"));
        }
        internal static int DeferredCount { get { return deferred.Count; } }
        // Runs the references deferred since 'from' (a prefab built while a scene is being built runs only its own).
        internal static void RunDeferred(int from = 0)
        {
            Action[] all = deferred.Skip(from).ToArray();
            deferred.RemoveRange(from, deferred.Count - from);
            foreach (Action a in all) a();
        }
        static Object SceneReference(string path, Type type)
        {
            string[] parts = path.Substring(1).Split(new[] { '/' }, 2);
            GameObject root = Host.loadedScenes.SelectMany(s => s.roots).FirstOrDefault(g => g.name == parts[0] && !g.destroyed);
            Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t == null) throw new InvalidOperationException("No scene object '" + path + "'");
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
            if (typeof(Transform).IsAssignableFrom(type)) return t;
            return t.GetComponent(type);
        }

        // A reference inside the prefab being built: "$" is its root, "$/a/b" the object at that path under the root
        // (made by "$children" written before the field); a component type takes that object's component.
        static Object PrefabReference(string path, Type type, GameObject owner)
        {
            Transform t = owner.transform.root;
            if (path.Length > 2) t = t.Find(path.Substring(2));
            if (t == null) throw new InvalidOperationException("No object '" + path + "' in prefab data");
            if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
            if (typeof(Transform).IsAssignableFrom(type)) return t;
            return t.GetComponent(type);
        }

        // Adds the components a JSON object names to a GameObject and sets their fields.
        // Keys starting with '$' are the object's own: $active, $tag, $layer, $children { name: {...} }.
        internal static void BuildObject(GameObject go, JObject data, bool overrideExisting = false)
        {
            foreach (JProperty p in data.Properties())
            {
                switch (p.Name)
                {
                    case "$active": go.activeFlag = (bool)p.Value; continue;
                    case "$tag": go.tag = (string)p.Value; continue;
                    case "$layer": go.layer = (int)p.Value; continue;
                    case "$children":
                        foreach (JProperty c in ((JObject)p.Value).Properties())
                            BuildObject(BlankChild(c.Name, go), (JObject)c.Value);
                        continue;
                }
                Type type = TypeByName(p.Name);
                if (type == null) throw new InvalidOperationException("Unknown component type '" + p.Name + "' in prefab data");
                Component comp = go.GetComponent(type);
                if (comp == null || !(overrideExisting || typeof(Transform).IsAssignableFrom(type))) comp = Host.CreateComponent(type, go);
                if (p.Value is JObject fields) Apply(comp, fields, go);
            }
        }

        internal static void Apply(object target, JObject data, GameObject owner)
        {
            GameObject previous = currentOwner;
            currentOwner = owner;
            try
            {
                foreach (JProperty p in data.Properties())
                {
                    Type t = target.GetType();
                    FieldInfo f = null;
                    for (Type b = t; b != null && f == null; b = b.BaseType)
                        f = b.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    PropertyInfo prop = f != null ? null : t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    Type memberType = f != null ? f.FieldType : prop?.PropertyType;
                    if (memberType != null && typeof(Events.UnityEventBase).IsAssignableFrom(memberType) && p.Value is JArray calls)
                    {
                        Events.UnityEventBase ev = (Events.UnityEventBase)(f != null ? f.GetValue(target) : prop.GetValue(target));
                        if (ev == null)
                        {
                            ev = (Events.UnityEventBase)Activator.CreateInstance(memberType);
                            if (f != null) f.SetValue(target, ev); else prop.SetValue(target, ev);
                        }
                        AddPersistentCalls(ev, calls, owner);
                        continue;
                    }
                    if (f == null && (prop == null || !prop.CanWrite)) throw new InvalidOperationException("'" + t.Name + "' has no field '" + p.Name + "' for prefab data");
                    if (f != null && p.Value.Type == JTokenType.Null && typeof(Object).IsAssignableFrom(f.FieldType)) noneFields.GetOrCreateValue(target).Add(f);
                    object obj = target; JToken value = p.Value; string name = p.Name;
                    Action set = () =>
                    {
                        GameObject outer = currentOwner;
                        currentOwner = owner;
                        try { object v = Convert(value, memberType, owner, name); if (f != null) f.SetValue(obj, v); else prop.SetValue(obj, v); }
                        finally { currentOwner = outer; }
                    };
                    if (SceneReferences(p.Value)) deferred.Add(set); else set();
                }
            }
            finally { currentOwner = previous; }
        }

        // A persistent call in data: { "target": reference (default: the object itself), "method": "Name", "arg": value }.
        static void AddPersistentCalls(Events.UnityEventBase ev, JArray calls, GameObject owner, bool deferSceneTargets = true)
        {
            foreach (JObject data in calls.Cast<JObject>())
            {
                Events.UnityEventBase.PersistentCall call = new Events.UnityEventBase.PersistentCall { methodName = (string)data["method"] };
                JToken arg = data["arg"];
                if (arg != null) { call.hasArgument = true; call.argument = arg is JValue jv ? jv.Value : null; }
                JToken target = data["target"];
                if (target == null) call.target = owner;
                else if (deferSceneTargets && SceneReferences(target)) deferred.Add(() => call.target = ToReference(target, typeof(GameObject), owner, "target"));
                else call.target = ToReference(target, typeof(GameObject), owner, "target");
                ev.persistentCalls.Add(call);
            }
        }

        static object Convert(JToken token, Type type, GameObject owner, string name)
        {
            if (token.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return ToReference(token, type, owner, name);
            Type element = ElementType(type);
            if (element != null && token is JArray array && typeof(Object).IsAssignableFrom(element))
            {
                IList list = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = ToReference(array[i], element, owner, name + i);
                    if (type.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            return token.ToObject(type, serializer);
        }

        static Dictionary<string, Type> typesByName;
        internal static Type TypeByName(string name)
        {
            if (typesByName == null)
            {
                typesByName = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name)))
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in types.Where(t => typeof(Object).IsAssignableFrom(t)))
                    {
                        typesByName[t.FullName.Replace('+', '.')] = t;
                        if (!typesByName.ContainsKey(t.Name) || (IsEngineType(typesByName[t.Name]) && !IsEngineType(t))) typesByName[t.Name] = t;
                    }
                }
            }
            return typesByName.TryGetValue(name, out Type found) ? found : null;
        }
        internal static void ForgetTypes() { typesByName = null; }
        #endregion
    }
}
