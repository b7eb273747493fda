namespace Meters
{
    /// <summary>
    /// A ring that fills to percentage (0 to 1); the screen shows the fill.
    /// </summary>
    public class RadialMeter : Behavior
    {
        public float percentage { get; set; }

        public string ScreenText()
        {
            return string.Format("fill {0:0}%", percentage * 100f);
        }
    }
}
