namespace BellaLix
{
    /// <summary>
    /// Pooled line of the beat grid; highlighted lines fall on a measure start.
    /// </summary>
    public class GridLine : PooledBehavior
    {
        public double beat;
        public bool highlighted;

        public string ScreenText()
        {
            return "beat " + beat + (highlighted ? " highlighted" : "");
        }
    }
}
