using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Maths helpers: a modulo that is never negative and the multiples of an interval in [start, end).
/// </summary>
public static class MathE
{
    public static double Mod(double a, double b)
    {
        return a - b * Math.Floor(a / b);
    }

    public static int FixedIntervalRangeLength(float start, float end, float interval)
    {
        return Math.Max(0, (int)Math.Ceiling(end / interval) - (int)Math.Ceiling(start / interval));
    }

    public static List<double> FixedIntervalRange(float start, float end, float interval)
    {
        return Enumerable.Range((int)Math.Ceiling(start / interval), FixedIntervalRangeLength(start, end, interval))
            .Select(index => index * (double)interval).ToList();
    }
}
