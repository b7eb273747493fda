/*
 * Keeps the beat count, which grows with scaled frame time at the configured tempo. Tempo (default
 * 120) and audio latency (default 0) are read from config when the object wakes.
 */
using ConfigSystem;
using UnityEngine;

namespace ConductorSystem
{
    /// <summary>
    /// The beat clock: while playing, beat advances with the scaled time at tempo beats per minute.
    /// </summary>
    public class Conductor : Singleton<Conductor>
    {
        public double beat { get; protected set; }

        public float tempo { get; protected set; }

        public float audioLatency { get; protected set; }

        protected bool _playing;

        /// <summary>
        /// Sets the beat to zero and starts counting. Stop only pauses and keeps the beat.
        /// </summary>
        public void Restart()
        {
            beat = 0;
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }

        protected void Update()
        {
            if (_playing)
            {
                // Example: at tempo 120, a 0.5 s frame adds 0.5 × 120 / 60 = 1 beat. Scaled time
                // means a time scale of zero freezes the beat.
                beat += Time.deltaTime * tempo / 60.0;
            }
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            ApplyConfig();
        }

        protected override void ApplyConfig()
        {
            base.ApplyConfig();

            tempo = ConfigManager.instance.Float("conductor.tempo", 120f);
            audioLatency = ConfigManager.instance.Float("conductor.audioLatency", 0f);
        }
    }
}
