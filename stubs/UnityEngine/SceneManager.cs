// Stand-in for the game engine's UnityEngine.SceneManagement API: scenes are loaders the host registers with Engine.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name
        {
            get { return sceneName ?? string.Empty; }
        }

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(sceneName);
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public static class SceneManager
    {
        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then runs the loader registered
        /// with Engine.RegisterScene. Called during a frame, this happens at the end of that frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.activeSceneName);
        }
    }
}
