/*
 * Keeps the target active only while the configured general.lod value is below level. The check
 * runs each time ApplyConfig runs, the first time from Start.
 */
using UnityEngine;
using ConfigSystem;

namespace BellaLix
{
    public class LodLevel : Behavior
    {

        public GameObject target;

        public float level = 999;

        protected float _lod;

        public LodLevel() { }

        protected void UpdateLod()
        {
            // With the default level 999 and lod 0 the target stays active; lod 2 against level 2
            // hides it.
            bool enabled = _lod < level;
            target.SetActive(enabled);
        }

        protected override void Start()
        {
            base.Start();
            ApplyConfig();
        }

        protected override void ApplyConfig()
        {
            base.ApplyConfig();

            _lod = Singleton<ConfigManager>.instance.Float("general.lod", 0f);
            UpdateLod();
        }
    }
}
