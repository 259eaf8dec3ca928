// Stand-in for the game engine's UnityEngine API: Mathf and Random.
using System;

namespace UnityEngine;

public static class Mathf
{
    public const float PI = (float)Math.PI;

    public static float Abs(float f) { return Math.Abs(f); }
    public static int Abs(int value) { return Math.Abs(value); }
    public static float Min(float a, float b) { return a < b ? a : b; }
    public static int Min(int a, int b) { return a < b ? a : b; }
    public static float Max(float a, float b) { return a > b ? a : b; }
    public static int Max(int a, int b) { return a > b ? a : b; }
    public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }
    public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
    public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Cos(float f) { return (float)Math.Cos(f); }
    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
    public static float Floor(float f) { return (float)Math.Floor(f); }
    public static float Ceil(float f) { return (float)Math.Ceiling(f); }
    public static float Round(float f) { return (float)Math.Round(f); }
    public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    public static int RoundToInt(float f) { return (int)Math.Round(f); }
}

public static class Random
{
    private static readonly System.Random generator = new System.Random();

    public static float value
    {
        get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
    }

    public static int Range(int minInclusive, int maxExclusive)
    {
        return minInclusive >= maxExclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
    }

    public static float Range(float minInclusive, float maxInclusive)
    {
        return minInclusive + (maxInclusive - minInclusive) * value;
    }
}
