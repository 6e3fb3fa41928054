/*
 * Names the kinds of analytics events, from app start to ad errors.
 */
namespace FenveFen
{
    public enum AnalyticsEvents
    {
        StartApplication, CloseApplication, LogScreen, BannerClicked, InterstitialClicked,
        OpenPub, OpenPromo, Custom, NeatPlugError, HomeAdsError
    }
}
