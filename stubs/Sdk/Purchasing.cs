// Stand-in for Unity IAP (UnityEngine.Purchasing), reduced to the one call the game's IAPController makes:
// there is no store and no payment, so every purchase is declined as unpaid unless a test sets
// Store.Paid. See README.md.
using System;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public static class Store
    {
        // Stand-in only, for tests: whether payments go through. Nothing in the game or the start sets it.
        public static bool Paid;

        static Store() { Host.Resetting += () => Paid = false; }

        // Calls back at once: onPurchased(productId) or onFailed(productId, reason).
        public static void InitiatePurchase(string productId, Action<string> onPurchased,
            Action<string, PurchaseFailureReason> onFailed)
        {
            if (string.IsNullOrEmpty(productId))
                onFailed(productId, PurchaseFailureReason.ProductUnavailable);
            else if (!Paid)
                onFailed(productId, PurchaseFailureReason.PaymentDeclined);
            else
                onPurchased(productId);
        }
    }
}
