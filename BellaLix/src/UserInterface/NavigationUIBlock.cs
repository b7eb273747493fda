/*
 * Writes the current navigation suggestion into its label once, when the block wakes; the label
 * does not follow later changes.
 */
using BellaLix;
using UnityEngine;
using UnityEngine.UI;

namespace UserInterface
{
    /// <summary>
    /// The navigation suggestion block: names the suggested planet and mode.
    /// </summary>
    public class NavigationUIBlock : UIBlock
    {
        [SerializeField] protected Text _label;

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            var suggestion = NavigationManager.instance.GetCurrentSuggestion();
            // Any mode other than Casual is shown as NIGHT. For example, a Casual suggestion for
            // planet Foo reads "NEXT: Foo (DAY)".
            var mode = suggestion.gameMode == SinglePlayerGameplay.GameMode.Casual ? "DAY" : "NIGHT";
            _label.text = string.Format("NEXT: {0} ({1})", suggestion.planet.planetResource.name, mode);
        }
    }
}
