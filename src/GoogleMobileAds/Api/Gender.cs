namespace GoogleMobileAds.Api
{
    // Lists the possible genders that can be specified in an ad request.
    public enum Gender {
        // Unknown gender unless specified
        Unknown = 0,

        // Male gender can be specified in an ad request
        Male = 1,

        // Female gender can be specified in an ad request
        Female = 2,
    }

}
