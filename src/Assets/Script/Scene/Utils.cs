using System;
using UnityEngine;

// Small helpers: time stamps, string arrays, screen and curves
public static class Utils
{
    static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    // UI units per screen pixel (the UI is laid out for a 640 wide screen)
    public static float GetUIScaleFactor()
    {
        return 640f / Screen.width;
    }

    // An iPad has a 3:4 screen; phones are narrower
    public static bool IsIpad()
    {
        return (float)Screen.width / Screen.height > 0.7f;
    }

    // Seconds since 1970 in UTC
    public static double ConvertToUnixTimestamp(DateTime date)
    {
        return (date.ToUniversalTime() - epoch).TotalSeconds;
    }

    // Seconds since 1970 on the local clock, so that whole days start at local midnight
    public static double ConvertToLocalTimestamp(DateTime date)
    {
        return (date.ToLocalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
    }

    // True when the local time stamp lies on an earlier day than today
    public static bool IsPastDays(double stamp)
    {
        double today = Math.Floor(ConvertToLocalTimestamp(DateTime.Now) / 86400);
        return Math.Floor(stamp / 86400) < today;
    }

    public static bool ArrayContains<T>(T[] array, T value)
    {
        return ArrayIndexOf(array, value) != -1;
    }

    public static int ArrayIndexOf<T>(T[] array, T value)
    {
        return array != null ? Array.IndexOf(array, value) : -1;
    }

    public static void ArrayAdd<T>(ref T[] array, T value)
    {
        int length = array != null ? array.Length : 0;
        Array.Resize(ref array, length + 1);
        array[length] = value;
    }

    // The first na items of a followed by the first nb items of b
    public static T[] MergeArray<T>(T[] a, int na, T[] b, int nb)
    {
        T[] merged = new T[na + nb];
        Array.Copy(a, 0, merged, 0, na);
        Array.Copy(b, 0, merged, na, nb);
        return merged;
    }

    public static void CopyArray<T>(T[] source, T[] dest, int destOffset)
    {
        Array.Copy(source, 0, dest, destOffset, source.Length);
    }

    // Point at t (0..1) on the cubic Bezier curve p0 p1 p2 p3
    public static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
    }
}
