/*
 * Three gender values, including Unknown, that describe an ad audience.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
