// Stands in for UnityEngine.SceneManagement: the active scene, and LoadScene at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex, name = Engine.sceneName };
        public static void LoadScene(int sceneBuildIndex) => Engine.ScheduleLoad(sceneBuildIndex);
    }
}
