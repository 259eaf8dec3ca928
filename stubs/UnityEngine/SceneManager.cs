// Stand-in for the game engine's UnityEngine.SceneManagement API: scenes are loaders the host registers with Engine.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    /// <summary>Destroys what is not kept, then runs the Engine.RegisterScene loader (in a frame: at its end).</summary>
    public static void LoadScene(string sceneName)
    {
        Engine.LoadScene(sceneName);
    }
}
