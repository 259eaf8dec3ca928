// Stand-in for the game engine's UnityEngine API: Mathf and Random.
using System;

namespace UnityEngine;

public static class Mathf
{
    public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
    public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
    public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
}

public static class Random
{
    private static readonly System.Random generator = new System.Random();

    public static int Range(int minInclusive, int maxExclusive)
    {
        // A minimum above the maximum gives the minimum here, whereas the engine draws between the
        // two.
        return minInclusive >= maxExclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
    }
}
