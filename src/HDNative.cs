// Plain stand-in for the device plug-in and the push service: the locale's country and a token it makes.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Calls into the device's native plug-in. Each answer comes back through the callback a frame
/// later, as the plug-in's message to the game would.
/// </summary>
public static class HDNative
{
    /// <summary>
    /// The device locale's two-letter region code (e.g. "US"). The DEVICE_COUNTRY setting stands for
    /// the device's region when it is set.
    /// </summary>
    public static void GetCountry(Action<string> callback)
    {
        string country = Environment.GetEnvironmentVariable("DEVICE_COUNTRY");
        if (string.IsNullOrEmpty(country))
        {
            try
            {
                // The invariant locale's region "IV" names no country.
                country = CultureInfo.CurrentCulture.Equals(CultureInfo.InvariantCulture) ? string.Empty : RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            catch (ArgumentException)
            {
                country = string.Empty;
            }
        }
        Answer(callback, country.ToUpperInvariant());
    }

    /// <summary>
    /// The push service's token for this device: made once per run, as the service hands out a
    /// token on registration.
    /// </summary>
    public static void GetPushToken(Action<string> callback)
    {
        if (string.IsNullOrEmpty(pushToken))
        {
            pushToken = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
        }
        Answer(callback, pushToken);
    }

    private static string pushToken;

    private static void Answer(Action<string> callback, string value)
    {
        DataManager.instance.StartCoroutine(AnswerNextFrame(callback, value));
    }

    private static IEnumerator AnswerNextFrame(Action<string> callback, string value)
    {
        yield return null;
        if (callback != null)
        {
            callback(value);
        }
    }
}
