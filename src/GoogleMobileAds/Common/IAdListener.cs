namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // This handler is a delegate for the underlying platform's
    // ad listener callbacks.
    internal interface IAdListener {
        /// <summary>
        /// One method per ad lifecycle event; only a failed load carries data, a message.
        /// </summary>
        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
