/*
 * Tints a static blur image with the primary color lightened toward white by a configured amount.
 * The handler is subscribed at wake time, so each color change re-tints the image using whatever
 * amount ApplyConfig last read (default 0.5).
 */
using UnityEngine;
using UnityEngine.UI;
using ConfigSystem;
using ColorSystem;
using BellaLix;

namespace BellaLix {
	///<summary>
	///The viewports that are active while the Game module is running.
	///</summary>
	public class GameViewportManager:ViewportSystem.ViewportManager {
		[SerializeField,NotNull] protected Image _staticBlurImage=null;
	
		protected float _staticBlurLightenAmount;

		protected void OnColorsChanged() {
			// Color.Lerp clamps the amount to 0..1: 0 keeps primaryColor1, 1 gives white, and 0.5
			// lands halfway between the two.
			_staticBlurImage.color=Color.Lerp(ColorManager.instance.primaryColor1,Color.white,_staticBlurLightenAmount);
		}
	
		protected override void AwakeBehavior() {
			base.AwakeBehavior();
	
			ColorManager.instance.OnColorsChanged+=OnColorsChanged;
		}
	
		protected override void ApplyConfig() {
			base.ApplyConfig();
	
			_staticBlurLightenAmount=Singleton<ConfigManager>.instance.Float(@"gameViewport.staticBlurLightenAmount",0.5f);
		}
	}
}
