namespace PulseSystem
{
    /// <summary>
    /// One pulse passed to pulsable elements.
    /// </summary>
    public class Pulse
    {
    }
}
