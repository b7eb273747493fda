using ConfigSystem;
using DG.Tweening;
using RSG;
using StaminaSystem;
using UnityEngine.UI;
using UserInterface;

namespace BellaLix
{
    /// <summary>
    /// The stamina panel: Expand shows it expanded with the stamina and soundstones left; with
    /// collapseAutomatically it collapses again after the configured delay.
    /// </summary>
    public class StaminaUIManager : Singleton<StaminaUIManager>
    {
        public bool collapseAutomatically { get; set; }

        protected BasicUIBlock _block;
        protected float _collapseDelay;
        protected string _textFormat;

        public IPromise Expand()
        {
            if (_block == null)
            {
                _block = UIBlock.SpawnAndShow<BasicUIBlock>("Stamina/StaminaUI", UIBlock.State.Collapsed, false);
            }
            return _block.Expand().Then(() =>
            {
                if (collapseAutomatically)
                {
                    DOVirtual.DelayedCall(_collapseDelay, () => _block.Collapse());
                }
            });
        }

        /// <summary>
        /// The panel follows the stamina and soundstones while it is shown.
        /// </summary>
        protected void Update()
        {
            if (_block != null)
            {
                _block.GetComponent<Text>().text = string.Format(_textFormat, StaminaManager.instance.staminaAvailable, InventoryManager.instance.soundstones);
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

            _collapseDelay = ConfigManager.instance.Float("staminaUI.collapseDelay", 3f);
            _textFormat = ConfigManager.instance.String("staminaUI.textFormat", "STAMINA {0}   SOUNDSTONES {1}");
        }
    }
}
