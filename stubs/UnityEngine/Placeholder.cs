// Stand-in for the game engine's scenes and prefabs: builds blank placeholder objects that carry what the code looks up.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only. Builds a GameObject carrying a component, with a blank child for every serialized
    /// reference field (public or [SerializeField], of a Component or GameObject type, or an array of
    /// one) that is still null, filled recursively for the game's own component types.
    /// </summary>
    public static class Placeholder
    {
        private const int MaxDepth = 4;
        private const BindingFlags InstanceFields =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A live scene object named <paramref name="name"/> carrying <paramref name="componentType"/>
        /// (and what RequireComponent adds), a child "BackgroundPanel" and the blank children of its fields.
        /// The fields are filled before Awake runs. A null array field gets <paramref name="arrayLength"/> elements.</summary>
        public static GameObject Build(string name, Type componentType, int arrayLength = 1)
        {
            return Make(name, new[] { componentType }, arrayLength, true, false);
        }

        /// <summary>A live scene object carrying the given components, their fields filled as in Build.</summary>
        public static GameObject Build(string name, params Type[] components)
        {
            return Make(name, components, 1, false, false);
        }

        /// <summary>The same object as Build(name, componentType, arrayLength), made as a prefab asset: not in
        /// the scene and never awakened; Object.Instantiate makes live copies of it. This is what a
        /// Resources hook should return for "Prefab/..." paths.</summary>
        public static GameObject Prefab(string name, Type componentType, int arrayLength = 1)
        {
            return Make(name, new[] { componentType }, arrayLength, true, true);
        }

        /// <summary>A prefab asset carrying the given components, fields filled (see Prefab above).</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            return Make(name, components, 1, false, true);
        }

        private static GameObject Make(string name, Type[] components, int arrayLength, bool backgroundPanel, bool asset)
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
                    Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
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

        private static void Fill(Component component, int arrayLength, int depth, HashSet<Type> chain)
        {
            GameObject owner = component.gameObjectValue;
            for (Type type = component.GetType(); type != null && !Cloner.IsEngineBase(type); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(InstanceFields))
                {
                    if (!Cloner.IsSerialized(field))
                    {
                        continue;
                    }
                    Type fieldType = field.FieldType;
                    if (IsReference(fieldType))
                    {
                        object value = field.GetValue(component);
                        if (Object.IsNull(value as Object))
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
                        Type element = fieldType.GetElementType();
                        Array array = (Array)field.GetValue(component);
                        if (array == null)
                        {
                            array = Array.CreateInstance(element, Math.Max(0, arrayLength));
                            field.SetValue(component, array);
                        }
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (Object.IsNull(array.GetValue(i) as Object))
                            {
                                Object made = MakeReference(owner, field.Name + i, element, arrayLength, depth, chain);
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

        private static Object MakeReference(GameObject owner, string name, Type type, int arrayLength, int depth, HashSet<Type> chain)
        {
            if (type != typeof(GameObject) && type != typeof(Transform) && type.IsAbstract)
            {
                return null;
            }
            GameObject child = Child(owner, name);
            if (type == typeof(GameObject))
            {
                return child;
            }
            if (type == typeof(Transform))
            {
                return child.transform;
            }
            Component component = child.AddComponent(type);
            if (component != null && IsGameType(type) && depth < MaxDepth && !chain.Contains(type))
            {
                chain.Add(type);
                Fill(component, arrayLength, depth + 1, chain);
                chain.Remove(type);
            }
            return component;
        }

        private static bool IsGameType(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return assembly != "UnityEngine" && assembly != "Plugins";
        }
    }
}
