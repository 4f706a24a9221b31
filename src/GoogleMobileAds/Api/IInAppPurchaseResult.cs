namespace GoogleMobileAds.Api
{
    // An interface that represents the result of an in-app purchase request.
    // Must call FinishPurchase to tell the Google Mobile Ads SDK to close the
    // overlay.
    public interface IInAppPurchaseResult {
        // Tells the SDK to close the purchase dialog and resume the
        // Interstitial instance.
        void FinishPurchase();

        // The product ID for this purchase.
        string ProductId {
            // Read-only: callers can read the product ID but never set it.
            get;
        }
    }
}
