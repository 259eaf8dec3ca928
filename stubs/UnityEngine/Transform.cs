// Stand-in for the game engine's UnityEngine API: Transform (hierarchy, position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Transform parentValue;
    internal List<Transform> children = new List<Transform>();

    internal Transform()
    {
    }

    public Transform parent
    {
        get { return parentValue; }
        set { SetParent(value, true); }
    }

    public Transform root
    {
        get { return parentValue == null ? this : parentValue.root; }
    }

    public void SetParent(Transform parent, bool worldPositionStays = true)
    {
        if (parent == parentValue || parent == this)
        {
            return;
        }
        Vector3 worldPosition = position;
        Quaternion worldRotation = rotation;
        bool before = gameObjectValue.activeInHierarchy;
        if (parentValue != null)
        {
            parentValue.children.Remove(this);
        }
        parentValue = parent;
        if (parent != null)
        {
            parent.children.Add(this);
        }
        // Only world position and rotation are restored here. Unity's SetParent with
        // worldPositionStays also adjusts localScale so the world scale stays the same.
        if (worldPositionStays)
        {
            position = worldPosition;
            rotation = worldRotation;
        }
        Engine.HierarchyActivityChanged(gameObjectValue, before);
    }

    /// <summary>The descendant at a path of child names ("a/b"), or null.</summary>
    public Transform Find(string n)
    {
        if (n == null)
        {
            return null;
        }
        Transform current = this;
        foreach (string part in n.Split('/'))
        {
            current = current.children.Find(child => child.gameObjectValue.name == part);
            if (current == null)
            {
                return null;
            }
        }
        return current;
    }

    public Vector3 localPosition { get; set; } = Vector3.zero;

    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 lossyScale
    {
        get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
    }

    public Quaternion rotation
    {
        get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
        set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
    }

    public Vector3 position
    {
        get
        {
            if (parentValue == null)
            {
                return localPosition;
            }
            return parentValue.position + parentValue.rotation * Vector3.Scale(parentValue.lossyScale, localPosition);
        }
        set
        {
            if (parentValue == null)
            {
                localPosition = value;
                return;
            }
            Vector3 local = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
            Vector3 scale = parentValue.lossyScale;
            localPosition = new Vector3(
                scale.x == 0f ? 0f : local.x / scale.x,
                scale.y == 0f ? 0f : local.y / scale.y,
                scale.z == 0f ? 0f : local.z / scale.z);
        }
    }

    public IEnumerator GetEnumerator()
    {
        return new List<Transform>(children).GetEnumerator();
    }

    internal IEnumerable<GameObject> SelfAndDescendants()
    {
        yield return gameObjectValue;
        foreach (Transform child in children.ToArray())
        {
            foreach (GameObject go in child.SelfAndDescendants())
            {
                yield return go;
            }
        }
    }
}
