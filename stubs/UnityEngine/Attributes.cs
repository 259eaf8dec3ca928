// Stand-in for the game engine's UnityEngine API: the inspector and component attributes.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

/// <summary>AddComponent adds the types named here first, when the object lacks them.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type[] types;

    public RequireComponent(params Type[] requiredComponents)
    {
        types = requiredComponents;
    }
}
