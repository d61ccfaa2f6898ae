// Part of the Unity engine stand-in: UnityEngine.SceneManagement (scenes come from the host's scene table).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }
    }

    public static class SceneManager
    {
        // The load happens at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveSceneName);
        }
    }
}
