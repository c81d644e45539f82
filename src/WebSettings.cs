/*
 * Holds ad unit IDs, ad switches and rating-prompt settings in static fields for use across the
 * game. Start loads cached values from PlayerPrefs, using the field defaults for missing keys,
 * then UpdateValues may request a JSON settings document. On success, WaitForValuesRequest
 * overwrites the statics and writes them back to PlayerPrefs with a timestamp. The component is a
 * scene-persistent singleton.
 */
using UnityEngine;
using System;
using System.Collections;

public class WebSettings : MonoBehaviour {


	private static WebSettings instance;
	private static bool isCreated;
	
	/// <summary>
	/// Default used when PlayerPrefs has no stored value for the key.
	/// </summary>
	public static string admobInterstitialAd = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
	public static string admobBannerAd = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

	public static int interstitialDailyLimit = 10;
	public static int intersStatus;
	public static int bannerStatus;

	//Ratea bagli 
	public static string rateUrl = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_STORE_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
	public static int rateCounter = 11;
	public static int ratePopup;
	public static int rateCoinStatus;
	public static int rateCoin;

	//Rate a bağlı
	
	private static string settingURL = "http://settings.example/defence/settings.php";
	/// <summary>
	/// Negative one day in seconds. The check becomes lastUpdated − 86400 &lt; now, which passes
	/// unless the stored time is more than a day ahead, so a request goes out on nearly every
	/// start.
	/// </summary>
	private static int maxInterval = -1 * 86400;
	/// <summary>
	/// Static guard so that only one request runs at a time.
	/// </summary>
	private static bool isUpdating;

    // Use this for initialization
	void Awake () {
		
		
		if (instance != null) {
			Destroy(gameObject);
		}
		else {
			instance = this;

		}
	}
	void Start () {
		
		
		if (!isCreated) {
			
			DontDestroyOnLoad(gameObject);
			isCreated = true;
		}
		
        // Cached values are loaded before any network refresh, so the statics hold usable values
        // while the request is pending.
        LoadValues();

	}

    private void LoadValues()
    {
        admobInterstitialAd = PlayerPrefs.GetString("admobInterstitialAd", admobInterstitialAd);
        admobBannerAd = PlayerPrefs.GetString("admobBannerAd", admobBannerAd);
        interstitialDailyLimit = PlayerPrefs.GetInt("interstitialDailyLimit", interstitialDailyLimit);
        // Status and rate fields default to 0 when nothing is stored.
        intersStatus = PlayerPrefs.GetInt("intersStatus", 0);
        bannerStatus = PlayerPrefs.GetInt("bannerStatus", 0);

		//Rate dan gelen değerler
		rateUrl = PlayerPrefs.GetString("rateUrl", rateUrl);
		rateCounter = PlayerPrefs.GetInt("rateCounter", rateCounter);

		ratePopup = PlayerPrefs.GetInt("ratePopup" , 0);

		rateCoinStatus = PlayerPrefs.GetInt("rateCoinStatus" , 0);
		rateCoin = PlayerPrefs.GetInt("rateCoin" , 0);
		//Rate dan gelen değerler
		
        UpdateValues();
    }

    private void UpdateValues()
    {
		// With noAds set to 1, only the cached values are used and no request is made.
		if(PlayerProperties.noAds == 1) {
			return;
		}
		
		// Seconds since 1970 based on local time, cast to int.
		int unixTimeStamp = (int) (System.DateTime.Now.Subtract (new System.DateTime (1970, 1, 1))).TotalSeconds;
		int lastUpdated = PlayerPrefs.GetInt("lastValuesUpdate", 0);
		if(!isUpdating && lastUpdated + maxInterval < unixTimeStamp) {
			isUpdating = true;
			WWW www = new WWW(settingURL);
			StartCoroutine(WaitForValuesRequest(www));
		}
    }

    IEnumerator WaitForValuesRequest(WWW www)
	{
		// Yielding the WWW object suspends the coroutine until the download completes.
		yield return www;
		
		// check for errors
		if (www.error == null)
		{
			try
			{
				DateTime now = System.DateTime.Now;
				TimeSpan span = now.Subtract (new System.DateTime (1970, 1, 1));
				int unixTimeStamp = (int)(span.TotalSeconds);
				// JSON numbers decode as double, hence the (int)(double) casts. A missing numeric
				// key throws when unboxed; statics assigned before it stay changed, but nothing is
				// saved.
				object responseObject = OldPrime31.Json.jsonDecode(www.text);;
				// A response that isn't a JSON object is ignored without updating anything.
				if(responseObject is System.Collections.Hashtable) {
					
					System.Collections.Hashtable values = (System.Collections.Hashtable) responseObject;
					
					
					//Rate values
					

					admobInterstitialAd = (string) values["admobInterstitialAd"];
					admobBannerAd = (string) values["admobBannerAd"];
					intersStatus = (int) (double) values["intersStatus"];
					bannerStatus = (int) (double) values["bannerStatus"];
					rateCounter = (int) (double) values["rateCounter"];
					ratePopup = (int) (double) values["ratePopup"];
					rateCoinStatus = (int)(double) values["rateCoinStatus"];
					rateCoin = (int) (double) values["rateCoin"];
					interstitialDailyLimit = (int) (double) values["interstitialDailyLimit"];
					rateUrl = (string) values["rateUrl"];
					//Rate values
					
					PlayerPrefs.SetInt("lastValuesUpdate", unixTimeStamp);
					PlayerPrefs.SetInt("interstitialDailyLimit", interstitialDailyLimit);
					PlayerPrefs.SetInt("intersStatus", intersStatus);
					PlayerPrefs.SetInt("bannerStatus", bannerStatus);
					PlayerPrefs.SetInt("rateCounter", rateCounter);
					PlayerPrefs.SetString("admobInterstitialAd",admobInterstitialAd);
					PlayerPrefs.SetString("admobBannerAd",admobBannerAd);
					
					
					PlayerPrefs.SetString("rateUrl",rateUrl);
					PlayerPrefs.SetInt("ratePopup",ratePopup);
					PlayerPrefs.SetInt("rateCoinStatus" , rateCoinStatus);
					PlayerPrefs.SetInt("rateCoin" , rateCoin);
				}
			}

			catch (Exception e)
			{

				Debug.Log ("WebSettings Exception: " + e.ToString ());
				isUpdating = false;
			}
		}
		else
		{
			Debug.Log("WebSettings Error: "+www.error);
		}
		// The guard is cleared on every path, so a later start can retry.
		isUpdating = false;
	}
}
