// Stand-in for UnityEngine.SceneManagement: scenes come from Host.Scenes (player/'s table).
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name { get { return data?.name; } }
        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public string path { get { return data == null ? "" : "Assets/Scenes/" + data.name + ".unity"; } }
        public int handle { get { return data == null ? 0 : data.GetHashCode(); } }
        public GameObject[] GetRootGameObjects() { return data == null ? new GameObject[0] : data.roots.Where(g => !g.destroyed).ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return 1; } }
        public static Scene GetActiveScene() { return new Scene(Host.activeScene); }
        public static Scene GetSceneAt(int index) { return new Scene(Host.activeScene); }
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Host.LoadScene(Host.BuildScenes[sceneBuildIndex]); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Host.LoadSceneAsync(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Host.LoadSceneAsync(Host.BuildScenes[sceneBuildIndex]); }
    }
}
