// Stands in for the app store's in-app purchasing (Unity IAP): nothing is ever paid.
using System;
using System.Collections.Generic;

namespace IAPSystem
{
    /// <summary>
    /// The store with no payment: every purchase fails unless a test simulates its success.
    /// </summary>
    public class IAPManager : Singleton<IAPManager>
    {
        public enum FailureReason
        {
            PaymentDeclined
        }

        public event Action<string> OnPurchaseSucceeded;
        public event Action<string, FailureReason> OnPurchaseFailure;

        public bool initialized { get; protected set; }

        public void Initialize(List<string> productIds)
        {
            UnityEngine.Debug.Log("[IAP] Initialized with products " + string.Join(", ", productIds));
            initialized = true;
        }

        public void MakePurchase(string productId)
        {
            OnPurchaseFailure?.Invoke(productId, FailureReason.PaymentDeclined);
        }

        /// <summary>
        /// For a test's own call only (internal, seen by the tests alone): reports the purchase as paid.
        /// </summary>
        internal void SimulatePurchaseSucceeded(string productId)
        {
            OnPurchaseSucceeded?.Invoke(productId);
        }
    }
}
