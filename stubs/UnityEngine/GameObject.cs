// Stand-in for the game engine's UnityEngine API: GameObject (activation, components, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool activeSelfValue = true;
    internal bool keepOnLoad;
    internal bool isAsset;
    private Transform transformValue;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name)
    {
        this.name = name;
        isAsset = Engine.buildingAsset;
        transformValue = new Transform();
        transformValue.gameObjectValue = this;
        components.Add(transformValue);
        Engine.Register(this);
    }

    internal GameObject(Transform clonedTransform, string name, bool asset)
    {
        this.name = name;
        isAsset = asset;
        transformValue = clonedTransform;
    }

    public Transform transform
    {
        get { return transformValue; }
    }

    public GameObject gameObject
    {
        get { return this; }
    }

    public bool activeSelf
    {
        get { return activeSelfValue; }
    }

    public bool activeInHierarchy
    {
        get
        {
            if (destroyed || isAsset || !activeSelfValue)
            {
                return false;
            }
            Transform parent = transformValue.parentValue;
            return parent == null || parent.gameObjectValue.activeInHierarchy;
        }
    }

    public void SetActive(bool value)
    {
        if (destroyed || activeSelfValue == value)
        {
            return;
        }
        bool before = activeInHierarchy;
        activeSelfValue = value;
        Engine.HierarchyActivityChanged(this, before);
    }

    /// <summary>The first active object with that name, or path of names ("a/b", "/root/b").</summary>
    public static GameObject Find(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        string[] path = name.TrimStart('/').Split('/');
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy || go.name != path[path.Length - 1])
            {
                continue;
            }
            Transform t = go.transform;
            bool match = true;
            for (int i = path.Length - 2; i >= 0 && match; i--)
            {
                t = t.parentValue;
                match = t != null && t.gameObjectValue.name == path[i];
            }
            if (match && (!name.StartsWith("/") || t.parentValue == null))
            {
                return go;
            }
        }
        return null;
    }

    public Component AddComponent(Type componentType)
    {
        if (destroyed || componentType == null)
        {
            return null;
        }
        if (componentType == typeof(Transform))
        {
            return transformValue;
        }
        if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
        {
            Debug.LogError("AddComponent: " + componentType + " is not a concrete component type");
            return null;
        }
        foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
        {
            foreach (Type required in require.types)
            {
                if (required != null && GetComponent(required) == null)
                {
                    AddComponent(required);
                }
            }
        }
        Component component = (Component)Activator.CreateInstance(componentType, true);
        component.gameObjectValue = this;
        components.Add(component);
        Engine.ComponentAdded(component);
        return component;
    }

    public T AddComponent<T>() where T : Component
    {
        return (T)AddComponent(typeof(T));
    }

    public Component GetComponent(Type type)
    {
        return components.Find(component => !component.destroyed && type.IsInstanceOfType(component));
    }

    public T GetComponent<T>()
    {
        return (T)(object)GetComponent(typeof(T));
    }

    public Component GetComponentInChildren(Type type, bool includeInactive = false)
    {
        foreach (GameObject go in transformValue.SelfAndDescendants())
        {
            Component found = includeInactive || go.activeInHierarchy ? go.GetComponent(type) : null;
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<Component> list = new List<Component>();
        foreach (GameObject go in transformValue.SelfAndDescendants())
        {
            if (includeInactive || go.activeInHierarchy)
            {
                list.AddRange(go.components.FindAll(component => !component.destroyed && component is T));
            }
        }
        return Cast<T>(list);
    }

    private static T[] Cast<T>(List<Component> list)
    {
        return list.ConvertAll(component => (T)(object)component).ToArray();
    }

    public void SendMessage(string methodName, SendMessageOptions options)
    {
        SendMessage(methodName, null, options);
    }

    /// <summary>Calls methodName (any visibility) on every component that has it, with value when it takes one.</summary>
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        if (!Engine.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}

public enum SendMessageOptions
{
    RequireReceiver = 0,
    DontRequireReceiver = 1,
}
