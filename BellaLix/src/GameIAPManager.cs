/*
 * Sells one in-app product, a pack of three soundstones, through the shared IAPManager.
 * AwakeBehavior initializes the store with that single product id and subscribes to IAPManager's
 * purchase results. Those results are filtered down to this product and raised again as soundstone
 * events, and a success carries the fixed count of 3. PurchaseThreeSoundstones makes sure the
 * store is initialized before it starts a purchase.
 */
using IAPSystem;

namespace BellaLix {
	public class GameIAPManager : Singleton<GameIAPManager> {
		public delegate void SoundstonePurchaseFailed (
			IAPManager.FailureReason error,
			string productId
		);
		
		public delegate void SoundstonePurchaseSucceeded (
			int numSoundstones,
			string productId
		);
		
		public event SoundstonePurchaseSucceeded OnSoundstonePurchaseSucceeded;
		public event SoundstonePurchaseFailed OnSoundstonePurchaseFailed;
		
		/// <summary>
		/// The id and the count go together: a success for this id always grants
		/// soundstoneThreePackCount soundstones.
		/// </summary>
		protected static string soundstoneThreePackProductId = "soundstones_003";
		protected static int soundstoneThreePackCount = 3;
		
		public void Initialize () {
			// Once IAPManager reports itself initialized, the product list is not registered
			// again, so repeated calls cost nothing.
			if(IAPManager.instance.initialized) {
				return;
			}
			
			var productIds = new System.Collections.Generic.List<string> {
				soundstoneThreePackProductId
			};
			
			IAPManager.instance.Initialize(productIds);
		}
		
		public void PurchaseThreeSoundstones () {
			// Initialize returns early after the first setup, so calling it before every purchase
			// is harmless.
			Initialize();
			IAPManager.instance.MakePurchase(soundstoneThreePackProductId);
		}
		
		protected void TriggerOnSoundstonePurchaseSucceeded (string productId) {
			// Results for any other product id are ignored, so these events fire only for the
			// three-pack.
			if(productId != soundstoneThreePackProductId) {
				return;
			}
			
			this.MessageFormat("[GameIAPManager] Purchase {0} succeeded", productId);
			
			if(OnSoundstonePurchaseSucceeded != null) {
				// Listeners receive the count rather than the product, e.g. (3,
				// "soundstones_003").
				OnSoundstonePurchaseSucceeded(soundstoneThreePackCount, productId);
			}
		}
		
		protected void TriggerOnSoundstonePurchaseFailed (
			string productId,
			IAPManager.FailureReason failureReason
		) {
			if(productId != soundstoneThreePackProductId) {
				return;
			}
			
			this.MessageFormat(
				"[GameIAPManager] Purchase {0} failed: {1}",
				productId,
				failureReason.ToString()
			);
			
			if(OnSoundstonePurchaseFailed != null) {
				OnSoundstonePurchaseFailed(failureReason, productId);
			}
		}
		
		public void OnPurchaseSucceeded (string productId) {
			TriggerOnSoundstonePurchaseSucceeded(productId);
		}
		
		public void OnPurchaseFailure (
			string productId,
			IAPManager.FailureReason failureReason
		) {
			TriggerOnSoundstonePurchaseFailed(productId, failureReason);
		}
		
		protected override void AwakeBehavior () {
			base.AwakeBehavior();
			Initialize();
			
			IAPManager.instance.OnPurchaseSucceeded += OnPurchaseSucceeded;
			IAPManager.instance.OnPurchaseFailure += OnPurchaseFailure;
		}
	}
}
