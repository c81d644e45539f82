// Stand-in for Prime31's AdMob and FacebookCombo plug-ins: a plain ad network that loads blank ads and logs what it shows.
using System;
using UnityEngine;

public enum AdMobBanner
{
    SMART_BANNER,
}

public enum AdMobLocation
{
    BottomCenter,
}

public static class AdMob
{
    public static event Action receivedAdEvent;
#pragma warning disable CS0414 // the stand-in's ads never fail to load
    public static event Action<string> failedToReceiveAdEvent;
    public static event Action interstitialReceivedAdEvent;
    public static event Action<string> interstitialFailedToReceiveAdEvent;
#pragma warning restore CS0414

    static bool interstitialReady;
    static bool bannerShown;

    // Loads a blank interstitial; interstitialReceivedAdEvent follows on a later frame.
    public static void requestInterstital(string androidAdUnitId, string iOSAdUnitId)
    {
        Player.Later(() =>
        {
            interstitialReady = true;
            if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent();
        });
    }

    public static bool isInterstitalReady()
    {
        return interstitialReady;
    }

    // Shows the loaded interstitial (a log line) and uses it up.
    public static void displayInterstital()
    {
        if (!interstitialReady)
        {
            return;
        }
        interstitialReady = false;
        Debug.Log("AdMob: interstitial shown");
    }

    public static void createBanner(string androidAdUnitId, string iOSAdUnitId, AdMobBanner type, AdMobLocation placement)
    {
        bannerShown = true;
        Debug.Log("AdMob: banner shown (" + type + ", " + placement + ")");
        Player.Later(() =>
        {
            if (receivedAdEvent != null) receivedAdEvent();
        });
    }

    // Removes the banner if one is shown.
    public static void destroyBanner()
    {
        if (bannerShown)
        {
            bannerShown = false;
            Debug.Log("AdMob: banner removed");
        }
    }

    internal static void ResetState()
    {
        interstitialReady = false;
        bannerShown = false;
        receivedAdEvent = null;
        failedToReceiveAdEvent = null;
        interstitialReceivedAdEvent = null;
        interstitialFailedToReceiveAdEvent = null;
    }
}

public static class FacebookCombo
{
    public static void init()
    {
        Debug.Log("Facebook: init");
    }
}
