namespace Meters
{
    /// <summary>
    /// The radial meter drawn in the UI canvas.
    /// </summary>
    public class UIRadialMeter : RadialMeter
    {
    }
}
