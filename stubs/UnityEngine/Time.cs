// Stand-in for the game engine's UnityEngine API: simulated Time (each frame is 1/60 s).
namespace UnityEngine;

public static class Time
{
    internal static double timeValue;
    internal static double unscaledTimeValue;

    public static float deltaTime
    {
        // Every frame reports the same fixed Engine.FrameStep here, with no timeScale. Unity
        // measures deltaTime from real frame time.
        get { return Engine.FrameStep; }
    }

    public static float unscaledDeltaTime
    {
        get { return Engine.FrameStep; }
    }

    public static float realtimeSinceStartup
    {
        get { return (float)unscaledTimeValue; }
    }

    public static float fixedDeltaTime { get; set; } = 0.02f;

    public static int frameCount { get; internal set; }

    internal static void ResetClock()
    {
        timeValue = 0;
        unscaledTimeValue = 0;
        fixedDeltaTime = 0.02f;
        frameCount = 0;
    }

    internal static void Advance()
    {
        frameCount++;
        timeValue += Engine.FrameStep;
        unscaledTimeValue += Engine.FrameStep;
    }
}
