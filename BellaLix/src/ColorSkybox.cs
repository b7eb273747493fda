/*
 * Tints the skybox with the primary color, darkened toward black by the temporal darkness scale,
 * and re-tints whenever colors or time change. Awake copies the skybox material so its original
 * tint can be written back on destroy. It also subscribes to both managers' events, and those
 * handlers are removed on destroy.
 */
using UnityEngine;
using ColorSystem;
using TemporalSystem;

namespace BellaLix
{
    public class ColorSkybox : Behavior
    {
        private Material _originalSkybox;

        protected void OnColorsChanged()
        {
            UpdateColors();
        }

        protected void OnTimeChanged()
        {
            UpdateColors();
        }

        protected void UpdateColors()
        {
            // A darkness of 0 keeps the primary color and 1 gives black; 0.35 mixes in 35% black.
            Color tint = Color.Lerp(Singleton<ColorManager>.instance.primaryColor1, Color.black, Singleton<TemporalEffectsManager>.instance.darknessScale);
            RenderSettings.skybox.SetColor("_Tint", tint);
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            _originalSkybox = new Material(RenderSettings.skybox);

            Singleton<ColorManager>.instance.OnColorsChanged += OnColorsChanged;
            Singleton<TemporalManager>.instance.OnTimeChanged += OnTimeChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Singleton<ColorManager>.instance.OnColorsChanged -= OnColorsChanged;
            Singleton<TemporalManager>.instance.OnTimeChanged -= OnTimeChanged;

            RenderSettings.skybox.SetColor("_Tint", _originalSkybox.GetColor("_Tint"));
        }
    }
}
