namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface for a class that can process in-app purchases for a default in-app purchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the completed in-app purchase.
        /// </summary>
        /// <param name="result">A result of an attempted in-app purchase.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines whether the specified in-app purchase is allowed.
        /// </summary>
        /// <returns><c>true</c> if the purchase can be completed, <c>false</c> otherwise.</returns>
        /// <param name="sku">The id standing for the item being purchased on Google Play.</param>
        /// <remarks>
        /// Android only. This allows the game to verify any user-attempted purchase before the
        /// purchase has actually occurred. If the purchase may be completed, return <c>true</c>,
        /// else return <c>false</c> if there is a problem and the purchase should be banned.
        /// </remarks>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the Android public key.
        /// </summary>
        /// <value>The Android public key.</value>
        /// <remarks>
        /// Android only. This is the Android public key to verify purchases made using Google
        /// Play. This may be retrieved from the Google Play Development Console under the in-app
        /// billing section or via Play Services.
        /// </remarks>
        string AndroidPublicKey { get; }
    }
}
