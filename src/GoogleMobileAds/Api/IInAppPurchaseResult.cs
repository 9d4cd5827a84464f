namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the result of an in-app purchase attempt, either completed or continued.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product id associated with the in-app purchase.
        /// </summary>
        /// <value>The identifier of the product.</value>
        string ProductId { get; }

        /// <summary>
        /// Finishs the in-app purchase.
        /// </summary>
        /// <remarks>
        /// If the result is an successful then this method must be called to indicate that the
        /// purchase should finish. For android this would equate to consuming the product. If
        /// this is not called the associated product id will remain owned (i.e., unconsumed).
        /// </remarks>
        void FinishPurchase();
    }
}
