// Stand-in for the game engine's UnityEngine API: simulated Time (each frame is 1/60 s).
namespace UnityEngine;

public static class Time
{
    internal static double timeValue;
    internal static double unscaledTimeValue;
    private static float timeScaleValue = 1f;

    public static float deltaTime
    {
        get { return Engine.FrameStep * timeScaleValue; }
    }

    public static float unscaledDeltaTime
    {
        get { return Engine.FrameStep; }
    }

    public static float time
    {
        get { return (float)timeValue; }
    }

    public static float realtimeSinceStartup
    {
        get { return (float)unscaledTimeValue; }
    }

    public static float fixedDeltaTime { get; set; } = 0.02f;

    public static float timeScale
    {
        get { return timeScaleValue; }
        set { timeScaleValue = value < 0f ? 0f : value; }
    }

    public static int frameCount { get; internal set; }

    internal static void ResetClock()
    {
        timeValue = 0;
        unscaledTimeValue = 0;
        timeScaleValue = 1f;
        fixedDeltaTime = 0.02f;
        frameCount = 0;
    }

    internal static void Advance()
    {
        frameCount++;
        timeValue += (double)Engine.FrameStep * timeScaleValue;
        unscaledTimeValue += Engine.FrameStep;
    }
}
