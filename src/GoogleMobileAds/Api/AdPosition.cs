namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Represents positions where ad can be placed on a banner.
    /// </summary>
    public enum AdPosition
    {
        // Equivalent to: Top.
        Top,

        // Equivalent to: Bottom (Default).
        Bottom,

        // Equivalent to: TopLeft.
        TopLeft,

        // Equivalent to: TopRight.
        TopRight,

        // Equivalent to: BottomLeft.
        BottomLeft,

        // Equivalent to: BottomRight.
        BottomRight,

        // Equivalent to: Center.
        Center,
    }
}
