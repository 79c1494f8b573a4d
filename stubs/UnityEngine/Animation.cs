// Stand-in for the engine's animation and particles: plain; an Animator keeps its parameters, nothing animates.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly HashSet<int> triggers = new HashSet<int>();
        // the names of every trigger set, in order, for what reads back what was played
        public List<string> triggerLog { get; } = new List<string>();
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        int currentState;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool isInitialized { get { return gameObject != null && gameObject.activeInHierarchy; } }
        public Avatar avatar { get; set; }

        public static int StringToHash(string name)
        {
            int h = 0;
            unchecked { foreach (char c in name) h = h * 31 + c; }
            names[h] = name;
            return h;
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { triggers.Add(id); triggerLog.Add(names.TryGetValue(id, out string n) ? n : id.ToString()); }
        public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { triggers.Remove(id); }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return parameters.TryGetValue(id, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return parameters.TryGetValue(id, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { SetFloat(id, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return parameters.TryGetValue(id, out object v) && v is float f ? f : 0f; }
        public void Play(string stateName) { currentState = StringToHash(stateName); }
        public void Play(string stateName, int layer) { Play(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { currentState = stateNameHash; }
        public void CrossFade(string stateName, float duration) { Play(stateName); }
        public void CrossFade(string stateName, float duration, int layer) { Play(stateName); }
        public void Rebind() { }
        public void Update(float deltaTime) { }
    }

    public class Avatar : Object { }

    public class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public float time { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public string stringParameter { get; set; } = "";
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public AnimationEvent[] events { get { return clipEvents.ToArray(); } set { clipEvents.Clear(); clipEvents.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) { clipEvents.Add(evt); }
    }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float weight { get; set; }
        public bool enabled { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationClip mainClip;
        public AnimationClip clip { get { return mainClip; } set { mainClip = value; if (value != null) State(value.name).clip = value; } }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get; private set; }
        public AnimationState this[string name] { get { return State(name); } }
        AnimationState State(string name) { if (!states.TryGetValue(name ?? "", out AnimationState s)) states[name ?? ""] = s = new AnimationState { name = name }; return s; }
        public bool Play() { isPlaying = mainClip != null; return isPlaying; }
        public bool Play(string animation) { isPlaying = true; return true; }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { isPlaying = false; }
        public void Stop(string name) { isPlaying = false; }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void AddClip(AnimationClip clip, string newName) { State(newName).clip = clip; }
        public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem s) { system = s; }
            public float duration { get { return system.duration; } set { system.duration = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
            public MinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value.constant; } }
            public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value.constant; } }
            public MinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value.constant; } }
            public MinMaxGradient startColor { get { return new MinMaxGradient(system.startColor); } set { system.startColor = value.color; } }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem s) { system = s; }
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
        }
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        bool emissionEnabled = true;
        float rate = 10f;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public int particleCount { get; private set; }
        public MainModule main { get { return new MainModule(this); } }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { isPaused = true; }
        public void Clear() { particleCount = 0; }
        public void Clear(bool withChildren) { Clear(); }
        public void Simulate(float t) { }
    }
}
