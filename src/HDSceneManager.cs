using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scenes; a scene's name is its SceneType name.
/// </summary>
public class HDSceneManager : MonoBehaviour
{
    private static HDSceneManager _instance;
    public static HDSceneManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(HDSceneManager)) as HDSceneManager;
                if (_instance == null)
                {
                    var obj = new GameObject("HDSceneManager");
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent(typeof(HDSceneManager)) as HDSceneManager;
                }
            }
            return _instance;
        }
    }

    /// <summary>save: the player's data is written before the scene is left.</summary>
    public void SceneChange(HDDefine.SceneType type, bool save)
    {
        if (save)
        {
            DataManager.instance.SaveDataFile();
        }
        SceneManager.LoadScene(type.ToString());
    }
}
