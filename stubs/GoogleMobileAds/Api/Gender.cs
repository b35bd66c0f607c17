namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Unknown is the first member, so it is the default value.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
