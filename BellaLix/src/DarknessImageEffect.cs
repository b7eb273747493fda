/*
 * Post-processing pass that draws each rendered camera image through a darkening material, whose
 * strength is set through amount. Awake swaps the assigned material for a private copy, so setting
 * amount changes only this instance. That copy is destroyed along with the component.
 */
using UnityEngine;
using AdvancedInspector;

namespace BellaLix
{
    public class DarknessImageEffect : Behavior
    {
        [SerializeField]
        [NotNull]
        protected Material _material;

        protected float _amount;

        public DarknessImageEffect()
        {
        }

        [Inspect]
        public float amount
        {
            get { return _amount; }

            set
            {
                // Out-of-range values are clamped before reaching the shader, e.g. 1.4 becomes 1
                // and -0.2 becomes 0.
                _amount = Mathf.Clamp01(value);
                _material.SetFloat("_Darkness", amount);
            }
        }

        protected void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, _material);
        }

        protected override void AwakeBehavior()
        {
            _material = Object.Instantiate(_material);

            base.AwakeBehavior();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Object.Destroy(_material);
        }
    }
}
