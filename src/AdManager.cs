/*
 * Keeps a single ad object alive across scenes and lets any code show ads through static calls.
 * The first instance to wake claims a static slot and later copies destroy themselves. In Start
 * the object is kept across scene loads, counts an entry, requests interstitials and initializes
 * the Facebook wrapper. DisplayInterstitial and DisplayBanner return without showing anything when
 * the player's noAds flag is 1 or the matching WebSettings status is 0. OnEnable and OnDisable
 * attach and detach handlers that only log AdMob load results.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first AdManager to wake; being static, it lets later copies find it in Awake.
    /// </summary>
    private static AdManager instance;
    bool isCreated = false;

    void Awake()
    {
        // A copy created after the first destroys its whole GameObject, so a scene that holds one
        // does not add a second.
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        if (!isCreated)
        {
            // Keeps the object through scene loads, so its AdMob event subscriptions stay in
            // place.
            DontDestroyOnLoad(this.gameObject);
            isCreated = true;
        }

        PlayerProperties.SetEnterCounter();

        // interstital ads requested
        AdMob.requestInterstital("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/0000000001");

        // facebook initialize
        FacebookCombo.init();
    }

    public static void DisplayInterstitial()
    {
        if (PlayerProperties.noAds == 1)
        {
            return;
        }

        if(WebSettings.intersStatus == 0)
        {
            return;
        }

        // Shows an interstitial only if one has already loaded; otherwise nothing happens, and
        // this method makes no new request.
        bool isInterstitalReady = AdMob.isInterstitalReady();

        if (isInterstitalReady)
        {
            AdMob.displayInterstital();
        }

    }

    public static void DisplayBanner()
    {
        if (PlayerProperties.noAds == 1)
        {
            return;
        }

        if (WebSettings.bannerStatus == 0)
        {
            return;
        }

        AdMob.createBanner("ca-app-pub-0000000000000000/0000000002", "ca-app-pub-0000000000000000/0000000002", AdMobBanner.SMART_BANNER, AdMobLocation.BottomCenter);
    }

    void OnEnable()
    {
        // Each handler added here is removed in OnDisable, so re-enabling does not subscribe twice
        // and a disabled object gets no callbacks.
        AdMob.receivedAdEvent += ReceivedAdEvent;
        AdMob.failedToReceiveAdEvent += FailedToReceivedAdEvent;
        AdMob.interstitialReceivedAdEvent += InterstitialReceivedAdEvent;
        AdMob.interstitialFailedToReceiveAdEvent += InterstitialFailedToReceiveAdEvent;
    }

    void OnDisable()
    {
        AdMob.receivedAdEvent -= ReceivedAdEvent;
        AdMob.failedToReceiveAdEvent -= FailedToReceivedAdEvent;
        AdMob.interstitialReceivedAdEvent -= InterstitialReceivedAdEvent;
        AdMob.interstitialFailedToReceiveAdEvent -= InterstitialFailedToReceiveAdEvent;
    }


    private void ReceivedAdEvent()
    {
        Debug.Log("Ad is Received");
    }

    private void FailedToReceivedAdEvent( string error )
    {
        Debug.Log("Ad failed: " + error);
    }

    private void InterstitialReceivedAdEvent()
    {
        Debug.Log("Interstitial Ad is Received");
    }

    private void InterstitialFailedToReceiveAdEvent( string error )
    {
        Debug.Log("Interstitial is Failed: " + error);
    }

}
