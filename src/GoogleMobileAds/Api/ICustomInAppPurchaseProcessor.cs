namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface for a class that processes in-app purchases on behalf of a ad instance.
    /// </summary>
    /// <remarks>
    /// This class is expected to process in-app purchases and inform the Google Mobile Ads
    /// SDK about the outcome of the purchase. It is not meant to be implemented by the client, but
    /// is used by Google Mobile Ads to call back into and handle the purchases.
    /// </remarks>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the in-app purchase.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
