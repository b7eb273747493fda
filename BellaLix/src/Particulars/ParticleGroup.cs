/*
 * Holds a particle system and its renderer and exposes five tuning values. Each setter stores the
 * value in its field and pushes it to the matching multiplier on the main, emission or noise
 * module. The getters return what was last set rather than reading the system back. ScreenText
 * formats the stored values for an on-screen readout.
 */
using UnityEngine;

namespace Particulars
{
    /// <summary>
    /// The tunable values of one particle system, kept here and applied to its modules when set.
    /// </summary>
    public class ParticleGroup : Behavior
    {
        [SerializeField] protected ParticleSystem _particleSystem;
        [SerializeField] protected ParticleSystemRenderer _particleRenderer;
        /// <summary>
        /// Starts at 1 so the getter matches an unscaled system before any set. The other floats
        /// start at 0 and only match the system once they have been set.
        /// </summary>
        protected float _sizeScale = 1f;
        protected Vector3 _sizeScale3D = Vector3.one;
        protected float _forwardVelocity;
        protected float _emissionRateOverTime;
        protected float _noiseStrength;

        public ParticleSystem particleSystem
        {
            get { return _particleSystem; }
        }

        public ParticleSystemRenderer particleRenderer
        {
            get { return _particleRenderer; }
        }

        public float sizeScale
        {
            get { return _sizeScale; }
            set
            {
                _sizeScale = value;
                // The module is a struct handle on the particle system, so assigning through this
                // local copy still writes to the system and needs no write-back.
                var main = _particleSystem.main;
                main.startSizeMultiplier = value;
            }
        }

        public Vector3 sizeScale3D
        {
            get { return _sizeScale3D; }
            set
            {
                _sizeScale3D = value;
                var main = _particleSystem.main;
                // The per-axis multipliers only take effect when the system uses separate-axis
                // start size; sizeScale drives the single multiplier instead.
                main.startSizeXMultiplier = value.x;
                main.startSizeYMultiplier = value.y;
                main.startSizeZMultiplier = value.z;
            }
        }

        public float forwardVelocity
        {
            get { return _forwardVelocity; }
            set
            {
                _forwardVelocity = value;
                var main = _particleSystem.main;
                main.startSpeedMultiplier = value;
            }
        }

        public float emissionRateOverTime
        {
            get { return _emissionRateOverTime; }
            set
            {
                _emissionRateOverTime = value;
                var emission = _particleSystem.emission;
                emission.rateOverTimeMultiplier = value;
            }
        }

        public float noiseStrength
        {
            get { return _noiseStrength; }
            set
            {
                _noiseStrength = value;
                var noise = _particleSystem.noise;
                noise.strengthMultiplier = value;
            }
        }

        public string ScreenText()
        {
            return string.Format("size {0:0.##} size3D {1} speed {2:0.##} rate {3:0.##} noise {4:0.##}",
                _sizeScale, _sizeScale3D, _forwardVelocity, _emissionRateOverTime, _noiseStrength);
        }
    }
}
