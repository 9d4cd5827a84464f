namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a custom in-app purchase involving a custom defined virtual item.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product id associated with this purchase.
        /// </summary>
        /// <remarks>
        /// This value is the product id associated with a custom in-app purchase and in the case of
        /// android this is the "SKU id".
        /// </remarks>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of an in-app purchase.
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        /// <remarks><para>The in-app purchase process can end in 4 different outcomes and it is
        /// important to record each one:</para>
        /// <list type="bullet">
        /// <item>
        /// <description>
        /// <strong>Failure</strong> if the purchase has failed and the user is not entitled to the item.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// <strong>Success</strong> if the purchase has succeeded and the user should be granted the item.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// <strong>Cancelled</strong> if the user cancelled an ongoing purchase process.
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// <strong>Invalid Product</strong> if the product does not belong to the user.
        /// </description>
        /// </item>
        /// </list>
        /// <para>For more information on implementing in-app purchase please see:</para>
        /// <para>https://developers.google.com/games/services/console/setting-up-in-app-purchases</para>
        /// </remarks>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
