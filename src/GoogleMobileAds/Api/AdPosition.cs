namespace GoogleMobileAds.Api
{
    // Represents the position of a banner ad on the screen.
    public enum AdPosition
    {
        /// <summary>
        /// Top and Bottom place the banner on that edge. The other four values pin it to a corner.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
