/*
 * Tests the ads layer on the stubbed engine. Each test sets the GalrotorNative placements, request
 * type or internet flag, restarts ads and the game through TestGame while capturing the logged
 * text, and then checks the logged ADS lines and the state of Ads.Instance. Most tests end in a
 * finally that resets these static settings, because they outlive the test that changed them.
 */
using System.Text.RegularExpressions;
using AdsSystem;
using UnityEngine;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// These three AdMob placement keys are blanked to take AdMob out of a test. Restore sets each
    /// one back to its own key with '_' turned into '-', so admob_banner becomes admob-banner.
    /// </summary>
    static readonly string[] AdMobKeys = { "admob_banner", "admob_inter", "admob_rewarded" };

    /// <summary>
    /// Returns only the text logged during the restart. The tests that set PlayerPrefs just before
    /// the restart pass keepSaved true to TestGame.Open.
    /// </summary>
    static string Start(bool keepSaved = false)
    {
        return TestGame.Log(() =>
        {
            TestGame.RestartAds();
            TestGame.Open(keepSaved: keepSaved);
        });
    }

    /// <summary>
    /// Restarts the game after resetting the settings, so the Ads instance that later tests find is
    /// built from the AdMob placements and ADMOB_FACEBOOK.
    /// </summary>
    static void Restore()
    {
        foreach (string key in AdMobKeys)
            GalrotorNative.Placements[key] = key.Replace('_', '-');
        GalrotorNative.RequestType = AdsRequestType.ADMOB_FACEBOOK;
        Start();
    }

    /// <summary>
    /// In the first row the AdMob ids are present, so every ad type loads and shows from AdMob and
    /// no FACEBOOK text appears. In the second row the ids are blank, so Facebook serves every ad
    /// and no AdMob banner ever loads.
    /// </summary>
    [Theory]
    [InlineData(true, "ADMOB", "FACEBOOK ")]
    [InlineData(false, "FACEBOOK", "ADMOB BANNER LOADED")]
    public void StartLoadsEachAdFromTheFirstNetworkThatLoads(bool adMobIds, string from, string notLogged)
    {
        try
        {
            if (!adMobIds)
                foreach (string key in AdMobKeys)
                    GalrotorNative.Placements[key] = "";
            string log = Start();

            foreach (string type in new[] { "BANNER", "INTERSTITIAL", "REWARD" })
                Assert.Contains("ADS " + from + " " + type + " LOADED", log);
            Assert.Contains("ADS " + from + " BANNER SHOW", log);
            Assert.DoesNotContain(notLogged, log);
            // An AdMob banner failure must be logged exactly when the ids are blank.
            Assert.Equal(adMobIds, !log.Contains("ADS ADMOB BANNER FAILED"));
            Assert.True(Ads.Instance.IsInterstitialLoaded);
            Assert.True(Ads.Instance.IsRewardLoaded);
        }
        finally
        {
            Restore();
        }
    }

    /// <summary>
    /// With storedBeforeStart, the AdsDisabled key already exists when the game opens, even with
    /// the value 0, so ads start disabled and no banner is ever shown. Otherwise DisableAds runs
    /// after the first network's banner has been shown. In every row the rewarded ad still loads.
    /// </summary>
    [Theory]
    [InlineData(false, "ADMOB")]
    [InlineData(true, "ADMOB")]
    [InlineData(false, "FACEBOOK")]
    public void DisabledAdsLoadNoBannerOrInterstitialButTheRewarded(bool storedBeforeStart, string first)
    {
        try
        {
            // Clears the stored prefs so that only the key set below, if any, decides whether ads
            // start disabled.
            PlayerPrefs.DeleteAll();
            if (first == "FACEBOOK")
                GalrotorNative.RequestType = AdsRequestType.FACEBOOK_ADMOB;
            if (storedBeforeStart)
                PlayerPrefs.SetInt("AdsDisabled", 0);
            string log = Start(true);
            bool? banner = null, interstitial = null;
            log += TestGame.Log(() =>
            {
                if (!storedBeforeStart)
                    Ads.Instance.DisableAds();
                Ads.Instance.RequestBanner(loadedCallback: (loaded) => banner = loaded);
                Ads.Instance.RequestInterstitial((loaded) => interstitial = loaded);
            });

            Assert.True(Ads.Instance.AdsDisabled);
            Assert.False(banner);
            Assert.False(interstitial);
            Assert.False(Ads.Instance.IsInterstitialLoaded);
            Assert.True(Ads.Instance.IsRewardLoaded);
            // Facebook's disable lines are expected in every row, including the rows where AdMob
            // is the first network.
            Assert.Contains("ADS FACEBOOK BANNER DISABLE", log);
            Assert.Contains("ADS FACEBOOK INTERSTITIAL DISABLE", log);
            Assert.Equal(!storedBeforeStart, log.Contains("ADS " + first + " BANNER SHOW"));
            // the shown banner's view is taken off the screen
            Assert.Equal(!storedBeforeStart, Regex.IsMatch(log, "(BannerView|AdView) .* (destroyed|disposed)"));
        }
        finally
        {
            Restore();
        }
    }

    [Fact]
    public void RandomRequestTypeUsesTheStoredMainNetwork()
    {
        try
        {
            // With RANDOM, the main network is the one stored under MainAd, either "AdMob" or
            // "Facebook", and its banner is the one that loads.
            GalrotorNative.RequestType = AdsRequestType.RANDOM;
            string log = Start();
            string main = PlayerPrefs.GetString("MainAd");
            Assert.Contains(main, new[] { "AdMob", "Facebook" });
            Assert.Contains("ADS " + main.ToUpper() + " BANNER LOADED", log);

            string other = main == "AdMob" ? "Facebook" : "AdMob";
            // Swapping the stored value and restarting with the saved prefs kept must keep the
            // swapped value and switch the banner fully to the other network.
            PlayerPrefs.SetString("MainAd", other);
            log = Start(true);
            Assert.Equal(other, PlayerPrefs.GetString("MainAd"));
            Assert.Contains("ADS " + other.ToUpper() + " BANNER LOADED", log);
            Assert.DoesNotContain("ADS " + main.ToUpper() + " BANNER", log);
        }
        finally
        {
            Restore();
        }
    }

    [Fact]
    public void ReInitRequestsAgainOnceTheInternetIsBack()
    {
        try
        {
            Start();
            string log = TestGame.Log(() =>
            {
                Ads.Instance.ShowInterstitial();
                Ads.Instance.ReInit();
                Ads.Instance.ReInit();
            });
            // with the internet on all along, nothing is requested again
            Assert.DoesNotContain("ADS ADMOB INTERSTITIAL REQUEST", log);
            log = TestGame.Log(() =>
            {
                GalrotorNative.HasInternet = false;
                Ads.Instance.ReInit();
                GalrotorNative.HasInternet = true;
                Ads.Instance.ReInit();
            });
            // An offline ReInit followed by an online one must give exactly one new interstitial
            // request, and that request must load.
            Assert.Single(Regex.Matches(log, "ADS ADMOB INTERSTITIAL REQUEST"));
            Assert.True(Ads.Instance.IsInterstitialLoaded);
        }
        finally
        {
            // Only the internet flag changed here, so Restore is not needed.
            GalrotorNative.HasInternet = true;
        }
    }

    [Fact]
    public void AdMobBannerRequestsOnceAndKeepsTheLatestCallbacks()
    {
        // Drives a banner directly, without starting the game.
        var banner = new AdMobBanner();
        bool? failed = null, first = null, second = null;
        string shown = "";
        string log = TestGame.Log(() =>
        {
            // An empty id must report false through the loaded callback.
            banner.Request("", loadedCallback: (loaded) => failed = loaded);
            banner.Request("id", loadedCallback: (loaded) => first = loaded, shownCalback: () => shown += "first");
            banner.Request("id", loadedCallback: (loaded) => second = loaded, shownCalback: () => shown += "second");
            banner.Show();
            banner.Show();
        });

        Assert.False(failed);
        Assert.True(first);
        Assert.True(second);
        Assert.Equal("second", shown);
        // The three Request calls must log exactly two REQUEST lines. Both "id" calls must report
        // loaded, yet only the latest shown callback runs, once, and the two Show calls log one
        // SHOW line between them.
        Assert.Equal(2, Regex.Matches(log, "ADS ADMOB BANNER REQUEST").Count);
        Assert.Single(Regex.Matches(log, "ADS ADMOB BANNER SHOW"));
    }
}
