using ConfigSystem;
using UnityEngine;

namespace StaminaSystem
{
    /// <summary>
    /// Stamina points spent to open levels: starts at the configured maximum, never below 0.
    /// </summary>
    public class StaminaManager : Singleton<StaminaManager>
    {
        public int staminaAvailable { get; protected set; }

        public void Decrement(int amount)
        {
            staminaAvailable = Mathf.Max(staminaAvailable - amount, 0);
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            staminaAvailable = (int)ConfigManager.instance.Float("stamina.max", 5f);
        }
    }
}
