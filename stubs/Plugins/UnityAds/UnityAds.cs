// Stand-in for the Unity Ads 1.x plugin: no ad can ever be shown; show() reports the video as skipped.
using System;
using System.Collections.Generic;

public static class UnityAds
{
    private static Action<string, bool> s_VideoCompleted;

    public static bool canShowAds()
    {
        return false;
    }

    public static bool canShow()
    {
        return false;
    }

    // One slot: a new delegate replaces the previous one.
    public static void setVideoCompletedDelegate(Action<string, bool> videoCompleted)
    {
        s_VideoCompleted = videoCompleted;
    }

    public static void show(string zoneId, string rewardItemKey, Dictionary<string, string> options = null)
    {
        if (s_VideoCompleted != null)
        {
            s_VideoCompleted(rewardItemKey, true);
        }
    }
}

namespace UnityEngine.Advertisements
{
}
