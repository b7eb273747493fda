using System;
using ConductorSystem;

namespace ThrumSystem
{
    /// <summary>
    /// The beat's pulse: 1 on each conductor beat, falling linearly to 0 by the next.
    /// </summary>
    public class ThrumManager : Singleton<ThrumManager>
    {
        public float Intensity()
        {
            var beat = Conductor.instance.beat;
            return (float)(1.0 - (beat - Math.Floor(beat)));
        }
    }
}
