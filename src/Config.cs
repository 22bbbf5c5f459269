/*
 * Holds the ad ids for Facebook and AdMob as two shared AdIds instances. GetIdsFromNative can
 * replace their placement ids from native lookups while Enabled is true. AdIds is a class, so
 * controllers given these instances see such changes through the same objects.
 */
using UnityEngine;

public static class AdsConfig
{
    public static bool Enabled = true;

    public static AdIds FacebookMain = new AdIds(
        "FACEBOOK_APP_ID",
        "FACEBOOK_REWARD_PLACEMENT_ID",
        "FACEBOOK_BANNER_PLACEMENT_ID",
        "FACEBOOK_INTERSTITIAL_PLACEMENT_ID",
        false,
        false,
        false);

    public static AdIds AdMobMain = new AdIds(
        "ADMOB_APP_ID",
        "ADMOB_REWARD_UNIT_ID",
        "ADMOB_BANNER_UNIT_ID",
        "ADMOB_INTERSTITIAL_UNIT_ID",
        false,
        false,
        false);

    /// <summary>
    /// Only placement ids are replaced; the App ids and the disabled flags keep their compiled
    /// values.
    /// </summary>
    public static void GetIdsFromNative()
    {
        if (!Enabled)
        {
            Debug.Log("GET ADS IDS FROM NATIVE DISABLED");
            return;
        }

        AdMobMain.Reward = GalrotorNative.GetPlacementByKey("admob_rewarded");
        AdMobMain.Interstitial = GalrotorNative.GetPlacementByKey("admob_inter");
        AdMobMain.Banner = GalrotorNative.GetPlacementByKey("admob_banner");

        FacebookMain.Banner = GalrotorNative.GetPlacementByKey("facebook_banner");
        FacebookMain.Interstitial = GalrotorNative.GetPlacementByKey("facebook_inter");
        FacebookMain.Reward = GalrotorNative.GetPlacementByKey("facebook_rewarded");
    }
}

public class AdIds
{
    public bool RewardDisabled;
    public bool BannerDisabled;
    public bool InterstitialDisabled;

    public string App;
    public string Reward;
    public string Banner;
    public string Interstitial;

    /// <summary>
    /// The argument order is app, reward, banner and interstitial, then the reward, banner and
    /// interstitial disabled flags; both configs above follow it.
    /// </summary>
    public AdIds(string appId, string reward, string banner, string interstitial, bool rewardDisabled, bool bannerDisabled, bool interstitialDisabled)
    {
        App = appId;
        Reward = reward;
        Banner = banner;
        Interstitial = interstitial;
        RewardDisabled = rewardDisabled;
        BannerDisabled = bannerDisabled;
        InterstitialDisabled = interstitialDisabled;
    }

}
