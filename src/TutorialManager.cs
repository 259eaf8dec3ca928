/*
 * Holds one flag behind a lazily found singleton.
 */
using UnityEngine;

/// <summary>
/// The tutorial's state; mTutorialFlag is true while a tutorial step runs.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    private static TutorialManager _instance;
    public static TutorialManager instance
    {
        get
        {
            if (_instance == null)
            {
                // The first access looks for an instance already in the scene; only when there is
                // none is a new GameObject made, and only that one is kept across scene loads.
                _instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
                if (_instance == null)
                {
                    var obj = new GameObject("TutorialManager");
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent(typeof(TutorialManager)) as TutorialManager;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// False until other code sets it; read and written directly.
    /// </summary>
    public bool mTutorialFlag;
}
