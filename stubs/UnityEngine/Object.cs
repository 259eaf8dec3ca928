// Stand-in for the game engine's UnityEngine API: the base Object (naming, cloning, destroying, finding).
using System;

namespace UnityEngine;

public class Object
{
    private static int nextInstanceId = 1;

    internal bool destroyed;
    private string objectName = string.Empty;
    private int instanceId = nextInstanceId++;

    public virtual string name
    {
        get { return objectName; }
        set { objectName = value ?? string.Empty; }
    }

    internal Object ShallowCopy()
    {
        Object copy = (Object)MemberwiseClone();
        copy.instanceId = nextInstanceId++;
        copy.destroyed = false;
        return copy;
    }

    public static Object Instantiate(Object original)
    {
        return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        return Cloner.Clone(original, true, position, rotation);
    }

    public static T Instantiate<T>(T original) where T : Object
    {
        return (T)Instantiate((Object)original);
    }

    public static void Destroy(Object obj, float t = 0f)
    {
        Engine.ScheduleDestroy(obj, t);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject;
        if (go == null && target is Component component)
        {
            go = component.gameObject;
        }
        if (go != null)
        {
            // This stub marks the root of any object it is given, even one deep in a hierarchy.
            // Unity's DontDestroyOnLoad only works for root GameObjects or components on them.
            go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public static Object FindObjectOfType(Type type)
    {
        foreach (Object found in Engine.FindAll(type))
        {
            return found;
        }
        return null;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        return (T)FindObjectOfType(typeof(T));
    }

    internal static bool IsNull(Object obj)
    {
        return ReferenceEquals(obj, null) || obj.destroyed;
    }

    /// <summary>A destroyed object equals null, as in the engine.</summary>
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = IsNull(a);
        bool bNull = IsNull(b);
        if (aNull || bNull)
        {
            return aNull && bNull;
        }
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
        return !(a == b);
    }

    public override bool Equals(object other)
    {
        return other == null ? IsNull(this) : ReferenceEquals(this, other);
    }

    public override int GetHashCode()
    {
        return instanceId;
    }

    public override string ToString()
    {
        return name + " (" + GetType().FullName + ")";
    }
}
