// Stand-in for the game engine's scenes and prefabs: builds blank placeholder objects that carry what the code looks up.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>Stand-in only: a blank child for each null serialized Component/GameObject field, recursively.</summary>
public static class Placeholder
{
    private const int MaxDepth = 4;
    private const BindingFlags InstanceFields =
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>With a "BackgroundPanel" child, filled before Awake; a null array gets arrayLength(the type that holds it) elements, else 1.</summary>
    public static GameObject Build(string name, Type componentType, Func<Type, int> arrayLength = null)
    {
        return Make(name, new[] { componentType }, arrayLength, true, false);
    }

    /// <summary>A live object carrying the given components (no BackgroundPanel), fields filled.</summary>
    public static GameObject Build(string name, params Type[] components)
    {
        return Make(name, components, null, false, false);
    }

    /// <summary>As Build, made as a prefab asset: not in the scene, never awakened; Instantiate makes live copies.</summary>
    public static GameObject Prefab(string name, Type componentType, Func<Type, int> arrayLength = null)
    {
        return Make(name, new[] { componentType }, arrayLength, true, true);
    }

    public static GameObject Prefab(string name, params Type[] components)
    {
        return Make(name, components, null, false, true);
    }

    private static GameObject Make(string name, Type[] components, Func<Type, int> arrayLength, bool backgroundPanel, bool asset)
    {
        bool wasBuildingAsset = Engine.buildingAsset;
        Engine.buildingAsset = asset;
        GameObject go;
        try
        {
            go = new GameObject(name);
            go.activeSelfValue = false;
            List<Component> added = new List<Component>();
            foreach (Type type in components ?? new Type[0])
            {
                Component component = go.AddComponent(type);
                if (component != null)
                {
                    added.Add(component);
                }
            }
            if (backgroundPanel)
            {
                Child(go, "BackgroundPanel");
            }
            foreach (Component component in added)
            {
                Fill(component, arrayLength, 0, new HashSet<Type> { component.GetType() });
            }
        }
        finally
        {
            Engine.buildingAsset = wasBuildingAsset;
        }
        go.SetActive(true);
        return go;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static void Fill(Component component, Func<Type, int> arrayLength, int depth, HashSet<Type> chain)
    {
        GameObject owner = component.gameObjectValue;
        for (Type type = component.GetType(); type != null && !Cloner.IsEngineBase(type); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(InstanceFields))
            {
                Type fieldType = field.FieldType;
                if (!Cloner.IsSerialized(field))
                {
                    continue;
                }
                if (IsReference(fieldType))
                {
                    if (Object.IsNull(field.GetValue(component) as Object))
                    {
                        Object made = MakeReference(owner, field.Name, fieldType, arrayLength, depth, chain);
                        if (made != null)
                        {
                            field.SetValue(component, made);
                        }
                    }
                }
                else if (fieldType.IsArray && fieldType.GetArrayRank() == 1 && IsReference(fieldType.GetElementType()))
                {
                    Array array = (Array)field.GetValue(component);
                    if (array == null)
                    {
                        array = Array.CreateInstance(fieldType.GetElementType(), arrayLength == null ? 1 : Math.Max(0, arrayLength(component.GetType())));
                        field.SetValue(component, array);
                    }
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (Object.IsNull(array.GetValue(i) as Object))
                        {
                            Object made = MakeReference(owner, field.Name + i, fieldType.GetElementType(), arrayLength, depth, chain);
                            if (made != null)
                            {
                                array.SetValue(made, i);
                            }
                        }
                    }
                }
            }
        }
    }

    private static bool IsReference(Type type)
    {
        return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
    }

    private static Object MakeReference(GameObject owner, string name, Type type, Func<Type, int> arrayLength, int depth, HashSet<Type> chain)
    {
        if (type.IsAbstract)
        {
            return null;
        }
        GameObject child = Child(owner, name);
        if (type == typeof(GameObject))
        {
            return child;
        }
        Component component = child.AddComponent(type);
        if (component != null && !Cloner.IsStandIn(type) && depth < MaxDepth && !chain.Contains(type))
        {
            chain.Add(type);
            Fill(component, arrayLength, depth + 1, chain);
            chain.Remove(type);
        }
        return component;
    }
}
