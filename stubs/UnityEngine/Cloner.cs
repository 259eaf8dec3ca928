// Stand-in for the game engine's UnityEngine API: the deep copy behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the engine copies what the Serializable/NonSerialized flags mark

namespace UnityEngine;

/// <summary>New components get the serialized fields (all, for stand-ins); references inside the copy are remapped.</summary>
internal static class Cloner
{
    private const BindingFlags InstanceFields =
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
    {
        if (Object.IsNull(original))
        {
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        GameObject source = original as GameObject;
        if (source == null && original is Component component)
        {
            source = component.gameObjectValue;
        }
        if (source == null)
        {
            Object copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
        GameObject root = CopyTree(source, map, pairs);
        root.name = source.name + "(Clone)";
        foreach (KeyValuePair<Component, Component> pair in pairs)
        {
            CopyFields(pair.Key, pair.Value, map);
        }
        foreach (GameObject go in root.transform.SelfAndDescendants())
        {
            Engine.Register(go);
        }
        if (placed)
        {
            root.transform.position = position;
            root.transform.rotation = rotation;
        }
        Engine.Activate(root);
        return (Object)map[original];
    }

    private static GameObject CopyTree(GameObject source, Dictionary<object, object> map,
        List<KeyValuePair<Component, Component>> pairs)
    {
        Transform sourceTransform = source.transform;
        Transform transform = new Transform();
        transform.localPosition = sourceTransform.localPosition;
        transform.localRotation = sourceTransform.localRotation;
        transform.localScale = sourceTransform.localScale;
        GameObject go = new GameObject(transform, source.name, false);
        go.activeSelfValue = source.activeSelfValue;
        transform.gameObjectValue = go;
        go.components.Add(transform);
        map[source] = go;
        map[sourceTransform] = transform;

        foreach (Component component in source.components)
        {
            if (component is Transform || component.destroyed)
            {
                continue;
            }
            Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
            copy.gameObjectValue = go;
            go.components.Add(copy);
            map[component] = copy;
            pairs.Add(new KeyValuePair<Component, Component>(component, copy));
        }
        foreach (Transform child in sourceTransform.children)
        {
            GameObject childCopy = CopyTree(child.gameObjectValue, map, pairs);
            childCopy.transform.parentValue = transform;
            transform.children.Add(childCopy.transform);
        }
        return go;
    }

    private static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
    {
        if (source is Behaviour behaviour)
        {
            ((Behaviour)copy).enabledValue = behaviour.enabledValue;
        }
        for (Type type = source.GetType(); type != null && !IsEngineBase(type); type = type.BaseType)
        {
            // For types from the UnityEngine and Plugins assemblies every instance field is
            // copied, private and non-serialized ones included; Unity copies only serialized
            // fields.
            bool standIn = IsStandIn(type);
            foreach (FieldInfo field in type.GetFields(InstanceFields))
            {
                if (!standIn && !IsSerialized(field))
                {
                    continue;
                }
                field.SetValue(copy, CopyValue(field.GetValue(source), map, 0));
            }
        }
    }

    internal static bool IsEngineBase(Type type)
    {
        return type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component)
            || type == typeof(Object) || type == typeof(object) || type == typeof(Transform);
    }

    internal static bool IsStandIn(Type type)
    {
        string assembly = type.Assembly.GetName().Name;
        return assembly == "UnityEngine" || assembly == "Plugins";
    }

    internal static bool IsSerialized(FieldInfo field)
    {
        if (field.IsStatic || field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0)
        {
            return false;
        }
        return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
    }

    private static object CopyValue(object value, Dictionary<object, object> map, int depth)
    {
        if (value == null || value is string || value.GetType().IsValueType)
        {
            return value;
        }
        if (value is Object obj)
        {
            object mapped;
            return map.TryGetValue(obj, out mapped) ? mapped : obj;
        }
        // Delegates, and objects nested deeper than 8 levels, are shared with the original here;
        // Unity never serializes delegate fields, so a clone's delegates stay as its constructor
        // leaves them.
        if (depth > 8 || value is Delegate)
        {
            return value;
        }
        Type type = value.GetType();
        if (value is Array array)
        {
            Array copy = (Array)array.Clone();
            Type element = type.GetElementType();
            if (!element.IsValueType && element != typeof(string) && array.Rank == 1)
            {
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
            }
            return copy;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList copy = (IList)Activator.CreateInstance(type);
            foreach (object item in (IList)value)
            {
                copy.Add(CopyValue(item, map, depth + 1));
            }
            return copy;
        }
        if ((type.Attributes & TypeAttributes.Serializable) != 0 && !IsSystemType(type))
        {
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(InstanceFields))
                {
                    if (!field.IsStatic && (field.Attributes & FieldAttributes.NotSerialized) == 0)
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
                    }
                }
            }
            return copy;
        }
        // A value of a type the engine does not serialize, such as a Dictionary or a class without
        // Serializable, is returned as is, so the clone shares the original's object; Unity leaves
        // such a field as the new component's own constructor value.
        return value;
    }

    private static bool IsSystemType(Type type)
    {
        string ns = type.Namespace ?? string.Empty;
        return ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal);
    }
}
