/*
 * Five ad categories; two of them split interstitial from banner ads.
 */
namespace SoulcraftArena.Engine.Ads
{
    public enum AdCategory
    {
        BrandBoost,

        AdmobInterstitial,
        AdmobBanner,

        ChartBoost,

        TapJoy
    }
}
