// Stand-in for the game engine's UnityEngine API: Component, Behaviour and MonoBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject gameObjectValue;
    internal bool awakeDone;
    internal bool startDone;
    internal bool enableDone;

    public GameObject gameObject
    {
        // This still returns the old GameObject after the component is destroyed, where Unity
        // throws MissingReferenceException.
        get { return gameObjectValue; }
    }

    public Transform transform
    {
        get { return gameObjectValue == null ? null : gameObjectValue.transform; }
    }

    public override string name
    {
        get { return gameObjectValue == null ? string.Empty : gameObjectValue.name; }
        set
        {
            if (gameObjectValue != null)
            {
                gameObjectValue.name = value;
            }
        }
    }

    public T GetComponent<T>()
    {
        return gameObjectValue.GetComponent<T>();
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        return gameObjectValue.GetComponentInChildren<T>(includeInactive);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
    }
}

public class Behaviour : Component
{
    internal bool enabledValue = true;

    public bool enabled
    {
        get { return enabledValue; }
        set
        {
            if (enabledValue != value)
            {
                enabledValue = value;
                Engine.BehaviourEnabledChanged(this);
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal List<Coroutine> coroutines = new List<Coroutine>();

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        return Engine.StartCoroutine(this, routine);
    }

    public static void print(object message)
    {
        Debug.Log(message);
    }
}
