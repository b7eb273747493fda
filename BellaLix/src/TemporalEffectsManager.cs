/*
 * Computes scene darkness from the temporal manager's day and night progress, using tunables read
 * from config on awake. Each progress value is raised to its own exponent and maps the baseline
 * toward that phase's final darkness. The two results are then averaged, weighted by those shaped
 * values.
 */
using UnityEngine;
using TemporalSystem;
using ConfigSystem;
using AdvancedInspector;

namespace BellaLix
{
    public class TemporalEffectsManager : Singleton<TemporalEffectsManager>
    {
        protected float _darknessBaselineAmount;
        protected float _darknessDayFinalAmount;
        protected float _darknessNightFinalAmount;

        protected float _dayExponent;
        protected float _nightExponent;

        public TemporalEffectsManager()
        {
        }

        [Inspect]
        public float darknessScale
        {
            get
            {
                // With the default exponent 2, a day progress of 0.5 becomes 0.25.
                float dayScale = Mathf.Pow(Singleton<TemporalManager>.instance.dayScale, _dayExponent);
                float darknessFromDayScale = Mathf.Lerp(_darknessBaselineAmount, _darknessDayFinalAmount, dayScale);

                float nightScale = Mathf.Pow(Singleton<TemporalManager>.instance.nightScale, _nightExponent);
                float darknessFromNightScale = Mathf.Lerp(_darknessBaselineAmount, _darknessNightFinalAmount, nightScale);

                // When neither phase has any weight, the baseline is returned, which also avoids
                // dividing by zero below.
                if (dayScale == 0 && nightScale == 0)
                {
                    return _darknessBaselineAmount;
                }

                // Example with the defaults: dayScale 0.25 gives a day darkness of 0.2625;
                // nightScale 0 adds no weight, so the result is 0.2625.
                return (darknessFromDayScale * dayScale + darknessFromNightScale * nightScale) / (dayScale + nightScale);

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

            _darknessBaselineAmount = Singleton<ConfigManager>.instance.Float("temporal.darkness.baselineAmount", 0.35f);
            _darknessDayFinalAmount = Singleton<ConfigManager>.instance.Float("temporal.darkness.day.finalAmount", 0f);
            _darknessNightFinalAmount = Singleton<ConfigManager>.instance.Float("temporal.darkness.night.finalAmount", 0.85f);
            _dayExponent = Singleton<ConfigManager>.instance.Float("temporal.darkness.day.exponent", 2f);
            _nightExponent = Singleton<ConfigManager>.instance.Float("temporal.darkness.night.exponent", 0.6f);
        }
    }
}
