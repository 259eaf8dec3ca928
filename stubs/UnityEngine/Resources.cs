// Stand-in for the game engine's UnityEngine API: Resources (files under the output's Resources folder) and TextAsset.
using System;
using System.IO;

namespace UnityEngine;

public class TextAsset : Object
{
    private readonly byte[] content;

    internal TextAsset(string name, byte[] content)
    {
        this.name = name;
        this.content = content;
    }

    public string text
    {
        get { return WWW.Decode(content); }
    }
}

public static class Resources
{
    public static Object Load(string path)
    {
        return Load(path, typeof(Object));
    }

    public static T Load<T>(string path) where T : Object
    {
        return Load(path, typeof(T)) as T;
    }

    /// <summary>A file at path (any extension) as a TextAsset, else what Engine.ResourceHook gives, else null.</summary>
    public static Object Load(string path, Type systemTypeInstance)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        Type type = systemTypeInstance ?? typeof(Object);
        // Here any file with a matching name comes back as a TextAsset, whatever its extension.
        // Unity imports each file by its kind, so an image, for example, loads as a texture and
        // not as text.
        if (type.IsAssignableFrom(typeof(TextAsset)))
        {
            TextAsset asset = LoadFile(path);
            if (asset != null)
            {
                return asset;
            }
        }
        Object found = Engine.ResourceHook == null ? null : Engine.ResourceHook(path, type);
        return found != null && type.IsInstanceOfType(found) ? found : null;
    }

    private static TextAsset LoadFile(string path)
    {
        string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
        string directory = Path.GetDirectoryName(full);
        string fileName = Path.GetFileName(full);
        if (directory == null || !Directory.Exists(directory))
        {
            return null;
        }
        foreach (string file in Directory.GetFiles(directory))
        {
            if (Path.GetFileNameWithoutExtension(file) == fileName && !file.EndsWith(".meta", StringComparison.Ordinal))
            {
                return new TextAsset(fileName, File.ReadAllBytes(file));
            }
        }
        return null;
    }
}
