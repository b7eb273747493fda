using UnityEngine;

namespace BellaLix
{
    /// <summary>
    /// Average frames per second since the counters were last reset.
    /// </summary>
    public class FPSMonitor : Behavior
    {
        protected int _frames;
        protected float _time;

        public float avgFPS
        {
            get { return _time > 0f ? _frames / _time : 0f; }
        }

        public void ResetCounters()
        {
            _frames = 0;
            _time = 0f;
        }

        protected void Update()
        {
            _frames++;
            _time += Time.unscaledDeltaTime;
        }
    }
}
