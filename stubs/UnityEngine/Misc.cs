// Stand-in for the engine's web, video and timeline types: plain. This machine has no network, so WWW never downloads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        public WWW(string url) { this.url = url; }
        public WWW(string url, WWWForm form) : this(url) { }
        public WWW(string url, byte[] postData) : this(url) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url) { }
        public string url { get; }
        public bool isDone { get { return true; } }
        public string error { get { return "Cannot resolve destination host"; } }
        public int bytesDownloaded { get { return 0; } }
        public string text { get { return ""; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public float progress { get { return 1f; } }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { }
        public static void CaptureScreenshot(string filename, int superSize) { }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.white;
            string s = (htmlString ?? "").TrimStart('#');
            if ((s.Length != 6 && s.Length != 8) || !uint.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out uint v)) return false;
            if (s.Length == 6) v = (v << 8) | 0xFF;
            color = new Color((v >> 24 & 0xFF) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { public double length { get; set; } }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }
    public class PlayableAsset : ScriptableObject { public double duration { get; set; } }
    // the timeline's time runs with the game's time while it plays
    public class PlayableDirector : Behaviour
    {
        double startTime;
        float playedAt;
        public PlayableAsset playableAsset { get; set; }
        public double time
        {
            get { return state == PlayState.Playing ? startTime + (UnityEngine.Time.time - playedAt) : startTime; }
            set { startTime = value; playedAt = UnityEngine.Time.time; }
        }
        public double duration { get { return playableAsset != null ? playableAsset.duration : 0; } }
        public PlayState state { get; private set; }
        public bool playOnAwake { get; set; } = true;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public void Play() { if (state != PlayState.Playing) { playedAt = UnityEngine.Time.time; state = PlayState.Playing; } }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Pause() { startTime = time; state = PlayState.Paused; }
        public void Resume() { Play(); }
        public void Stop() { state = PlayState.Paused; startTime = 0; }
    }
}

namespace Unity.Collections.LowLevel.Unsafe
{
    public static class UnsafeUtility
    {
        public static int SizeOf<T>() where T : struct { return System.Runtime.InteropServices.Marshal.SizeOf<T>(); }
    }
}
