namespace GoogleMobileAds.Api
{
    // An interface to receive purchase requests from the AdMob network and to
    // close the out-of-app purchase flow.
    public interface IInAppPurchaseHandler {
        // Callback that fires once the purchase processing has been completed.
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        // Verifies that a purchase is valid and has not already been consumed.
        bool IsValidPurchase(string sku);

        // Returns the base64-encoded Android Public Key
        string AndroidPublicKey { get; }
    }
}
