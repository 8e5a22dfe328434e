// Stand-in for Unity's SceneManager and Scene: scenes are the builders in Engine.Scenes, by name or table order.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        /// <summary>
        /// An index past Engine.Scenes becomes "#" plus the index; Unity reports an invalid index
        /// instead.
        /// </summary>
        static string Name(int index) => Engine.Scenes.Keys.ElementAtOrDefault(index) ?? "#" + index;
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(Name(sceneBuildIndex));
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.LoadAsync(Name(sceneBuildIndex));
        public static Scene GetActiveScene() =>
            new Scene { name = Engine.ActiveSceneName, buildIndex = Engine.Scenes.Keys.ToList().IndexOf(Engine.ActiveSceneName) };
    }
}
