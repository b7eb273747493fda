/*
 * Converts between colours and HTML hex strings. Six-digit input is read as fully opaque, and
 * output always carries alpha.
 */
using System;
using UnityEngine;

/// <summary>
/// Colours to and from HTML strings: "#RRGGBB" or "#RRGGBBAA".
/// </summary>
public static class ColorE
{
    public static Color FromHTML(this string html)
    {
        var hex = html.TrimStart('#');
        // Example: "#FF8000" becomes "FF8000FF", giving r 1, g 128/255, b 0, a 1.
        var value = Convert.ToUInt32(hex.Length == 6 ? hex + "FF" : hex, 16);
        return new Color((value >> 24) / 255f, (value >> 16 & 255) / 255f, (value >> 8 & 255) / 255f, (value & 255) / 255f);
    }

    public static string ToHTML(this Color color)
    {
        return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", Mathf.RoundToInt(color.r * 255), Mathf.RoundToInt(color.g * 255),
            Mathf.RoundToInt(color.b * 255), Mathf.RoundToInt(color.a * 255));
    }
}
