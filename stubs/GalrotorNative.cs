// Stand-in for the game maker's native SDK (an Android plug-in, not rebuilt): it answers what the
// host has set: placements by key ("" where unset), the ad request type (RANDOM until set), the
// cohort and whether there is internet (on until set).
using System.Collections.Generic;
using UnityEngine;
using AdsSystem;

public static class GalrotorNative
{
    public static Dictionary<string, string> Placements = new Dictionary<string, string>();
    public static AdsRequestType RequestType = AdsRequestType.RANDOM;
    public static ProviderType Cohort;
    public static bool HasInternet = true;

    public static void Init()
    {
        Debug.Log("GalrotorNative.Init()");
    }

    public static AdsRequestType GetAdRequestType()
    {
        return RequestType;
    }

    public static string GetPlacementByKey(string key)
    {
        string placement;
        return Placements.TryGetValue(key, out placement) ? placement : "";
    }
}
