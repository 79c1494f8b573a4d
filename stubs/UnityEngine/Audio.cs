// Stand-in for the engine's audio: plain sources, clips and mixer; playing makes no sound, but the state reads back
// (a playing source's position runs on in real time and a clip that doesn't loop ends).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int samples { get { return (int)(length * frequency); } }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 2;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name, frequency = frequency, channels = channels, length = (float)lengthSamples / frequency }; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        // a new clip stops the source and starts from its beginning
        AudioClip currentClip;
        public AudioClip clip { get { return currentClip; } set { if (value != currentClip) { playing = false; position = 0f; } currentClip = value; } }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool bypassEffects { get; set; }
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        // the playing position runs in real time (times the pitch) from where it was set or played; a clip that
        // doesn't loop stops at its end, and the position goes back to its start, as in the engine
        bool playing;
        float position, positionSetAt;
        float Position
        {
            get
            {
                if (!playing) return position;
                float now = position + (Time.unscaledTime - positionSetAt) * pitch;
                float length = clip != null ? clip.length : 0f;
                if (length > 0f && (now >= length || now < 0f))
                {
                    if (!loop) { playing = false; position = 0f; return 0f; }
                    now = Mathf.Repeat(now, length);
                }
                return now;
            }
            set { position = value; positionSetAt = Time.unscaledTime; }
        }
        public bool isPlaying { get { _ = Position; return playing; } }
        public float time { get { return Position; } set { Position = value; } }
        public int timeSamples { get { return clip != null ? (int)(Position * clip.frequency) : 0; } set { Position = clip != null ? (float)value / clip.frequency : 0f; } }
        // every clip started through PlayOneShot, for what reads back what was played
        public List<AudioClip> playedOneShots { get; } = new List<AudioClip>();
        public void Play() { Position = Position; playing = clip != null; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = false; position = 0f; }
        public void Pause() { Position = Position; playing = false; }
        public void PlayOneShot(AudioClip clip) { playedOneShots.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { playedOneShots.Add(clip); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
        public AudioMixerSnapshot currentSnapshot { get; internal set; }
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { if (snapshots.Length > 0) currentSnapshot = snapshots[0]; }
    }

    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; set; }
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
    }
}
