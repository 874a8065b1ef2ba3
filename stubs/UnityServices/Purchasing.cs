// Stand-in for Unity IAP (UnityEngine.Purchasing); a plain billing replacement that never takes money: every purchase is declined.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled, Unknown }

    public class Product
    {
        public Product(string id) { this.id = id; }

        public string id { get; private set; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        /// <summary>Hands the listener the stand-in store at once.</summary>
        public static void Initialize(IStoreListener listener)
        {
            // OnInitialized runs inside this call; Unity IAP calls it later, once the store
            // answers.
            listener.OnInitialized(new StoreStandIn(listener));
        }
    }

    /// <summary>The store: InitiatePurchase answers OnPurchaseFailed(PaymentDeclined).</summary>
    public class StoreStandIn : IStoreController
    {
        private static bool payNext;
        private readonly IStoreListener listener;

        internal StoreStandIn(IStoreListener listener) { this.listener = listener; }

        /// <summary>For tests only: the next InitiatePurchase (just that one) goes to ProcessPurchase.</summary>
        public static void PayNextPurchaseForTest()
        {
            payNext = true;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = new Product(productId);
            if (payNext)
            {
                payNext = false;
                // ProcessPurchase's result is ignored here; Unity IAP keeps a Pending purchase
                // open until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
                return;
            }
            System.Console.WriteLine("[IAP] purchase of " + productId + " declined (store stand-in)");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
