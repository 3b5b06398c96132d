// Stand-in for the Unity engine (see README): scenes and the scene manager. Scenes are the host's
// builders, registered in build order through Engine.RegisterScene.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int handle;
        readonly string sceneName;
        readonly int index;

        internal Scene(int handle, string name, int buildIndex)
        {
            this.handle = handle;
            sceneName = name;
            index = buildIndex;
        }

        public string name { get { return sceneName; } }

        public int buildIndex { get { return index; } }

        /// <summary>
        /// Any scene with a handle counts as loaded, unlike Unity, where a valid scene can still be
        /// loading or unloaded.
        /// </summary>
        public bool isLoaded { get { return handle != 0; } }

        public bool IsValid() { return handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            var self = this;
            return Engine.gameObjects.Where(g => g.transform.parent == null && g.scene == self).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }

        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }

        public override bool Equals(object o) { return o is Scene s && s == this; }

        public override int GetHashCode() { return handle; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCountInBuildSettings { get { return Engine.scenes.Count; } }

        public static Scene GetActiveScene() { return Engine.activeScene; }

        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }

        public static void LoadScene(string sceneName)
        {
            var index = Engine.IndexOf(sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else Engine.RequestLoad(index);
        }

        internal static void RaiseLoaded(Scene old, Scene loaded)
        {
            if (activeSceneChanged != null) activeSceneChanged(old, loaded);
            if (sceneLoaded != null) sceneLoaded(loaded, LoadSceneMode.Single);
        }
    }
}
