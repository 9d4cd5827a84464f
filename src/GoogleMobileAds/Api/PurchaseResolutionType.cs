namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum used to communicate in-app purchase resolution outcomes.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Indicates that the in-app purchase has failed. No purchase has been made.
        /// </summary>
        Failure,

        /// <summary>
        /// Indicates that the in-app purchase has succeeded. The user is granted the product.
        /// </summary>
        Success,

        /// <summary>
        /// Indicates that the in-app purchase was cancelled. No purchase has been made.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Indicates that the product does not belong to the user. No purchase has been made.
        /// </summary>
        InvalidProduct
    }
}
