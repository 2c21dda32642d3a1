// Stand-in for the Google Mobile Ads SDK's AdSize: the banner size, with the smart banner used.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }
}
