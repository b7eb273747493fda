using UnityEngine;

namespace Common
{
    /// <summary>
    /// Colour helpers brought in by "using Common;".
    /// </summary>
    public static class ColorExtensions
    {
        public static Color SetA(this Color color, float a)
        {
            color.a = a;
            return color;
        }
    }
}
