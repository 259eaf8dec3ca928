// Stand-in for the game engine's UnityEngine API: Application, RuntimePlatform, NetworkReachability and Input.
using System;
using System.IO;

namespace UnityEngine;

public enum RuntimePlatform
{
    Android = 11,
}

public enum NetworkReachability
{
    NotReachable = 0,
    ReachableViaLocalAreaNetwork = 2,
}

public static class Application
{
    public static RuntimePlatform platform
    {
        get { return RuntimePlatform.Android; }
    }

    public static string version
    {
        get
        {
            string value = Environment.GetEnvironmentVariable("UNITY_APP_VERSION");
            return string.IsNullOrEmpty(value) ? "1.0.0" : value;
        }
    }

    /// <summary>The folder from UNITY_DATA_PATH, else ./PersistentData; made when missing.</summary>
    public static string persistentDataPath
    {
        get
        {
            string value = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
            string path = Path.GetFullPath(string.IsNullOrEmpty(value) ? "PersistentData" : value);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static int targetFrameRate { get; set; } = -1;

    public static NetworkReachability internetReachability
    {
        get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static void OpenURL(string url)
    {
        Console.Out.WriteLine("OpenURL: " + url);
    }
}

public enum KeyCode
{
    Escape = 27,
}

public static class Input
{
    /// <summary>True for one frame after the host presses back (Engine.PressBack).</summary>
    public static bool GetKeyUp(KeyCode key)
    {
        return key == KeyCode.Escape && Engine.backThisFrame;
    }
}
