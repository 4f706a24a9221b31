namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // Handler that fires when an in app purchase event occurs.
    internal interface IInAppPurchaseListener {
        // Fired when an InAppPurchase event occurs
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        // Called to check if a purchase is already finished.
        bool FireIsValidPurchase(string sku);
    }
}
