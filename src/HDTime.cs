using System;

/// <summary>
/// The game's clock: the server time given at sign-in plus the play time since. Before sign-in it
/// runs from the device clock.
/// </summary>
public static class HDTime
{
    private static DateTime mBaseTime = DateTime.Now;
    private static float mBaseRealtime = UnityEngine.Time.realtimeSinceStartup;

    public static void TimeInitialize(long unixSeconds)
    {
        mBaseTime = DateTimeOffset.FromUnixTimeSeconds(unixSeconds).LocalDateTime;
        mBaseRealtime = UnityEngine.Time.realtimeSinceStartup;
    }

    public static DateTime Time
    {
        get { return mBaseTime.AddSeconds(UnityEngine.Time.realtimeSinceStartup - mBaseRealtime); }
    }
}
