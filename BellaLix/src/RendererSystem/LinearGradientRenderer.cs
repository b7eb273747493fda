namespace RendererSystem
{
    /// <summary>
    /// Draws a full-screen linear gradient whose colours' alpha is scaled by alphaScale.
    /// </summary>
    public class LinearGradientRenderer : Behavior
    {
        public float alphaScale { get; set; }

        public string ScreenText()
        {
            return string.Format("gradient alpha {0:0.##}", alphaScale);
        }
    }
}
