namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Gender specifies the user gender.
    /// </summary>
    public enum Gender {
        // The user did not specify a gender.
        Unknown,

        // The user is male.
        Male,

        // The user is female.
        Female,
    }
}
