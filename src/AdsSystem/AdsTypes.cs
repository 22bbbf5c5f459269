/*
 * Enumerations naming the ad providers, request orders, banner sizes and positions, and the
 * source, type and event values that ad log lines record.
 */
namespace AdsSystem
{
    public enum ProviderType { AdMob, Facebook }

    public enum AdsRequestType { RANDOM, ADMOB_FACEBOOK, FACEBOOK_ADMOB, ADMOB, FACEBOOK }

    public enum BannerSize { SMART_BANNER, BANNER_320X50, BANNER_300X250, BANNER_728X90 }

    public enum BannerPosition { TOP, BOTTOM, TOP_LEFT, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_RIGHT }

    public enum AD_SOURCE { ADMOB, FACEBOOK }

    public enum AD_TYPE { BANNER, INTERSTITIAL, REWARD }

    public enum AD_EVENT { REQUEST, LOADED, FAILED, SHOW, HIDE, REWARDED, DISABLE }
}
