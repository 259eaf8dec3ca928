using UnityEngine;

/// <summary>
/// Base of each scene's main script: the engine's lifecycle calls are passed on to the scene's own
/// steps, so a scene only writes what it does at each point.
/// </summary>
public abstract class SceneBase : MonoBehaviour
{
    protected abstract void AwakeInitialize();
    protected abstract void Initialize();
    protected abstract void Process();
    protected abstract void LateProcess();
    protected abstract void EnableProcess();
    protected abstract void DisableProcess();

    void Awake()
    {
        AwakeInitialize();
    }

    void Start()
    {
        Initialize();
    }

    void Update()
    {
        Process();
    }

    void LateUpdate()
    {
        LateProcess();
    }

    void OnEnable()
    {
        EnableProcess();
    }

    void OnDisable()
    {
        DisableProcess();
    }
}
