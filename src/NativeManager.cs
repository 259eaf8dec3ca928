// Plain stand-in for the native logger: its state line names the platform and the OS.
using UnityEngine;

/// <summary>
/// Values the native side of the game exposes.
/// </summary>
public static class NativeManager
{
    /// <summary>
    /// The native logger's state line: the platform the build runs on and the device's OS.
    /// </summary>
    public static string Logger
    {
        get { return Application.platform + "_" + System.Environment.OSVersion.Platform; }
    }
}
