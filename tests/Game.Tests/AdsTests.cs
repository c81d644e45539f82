using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Ads at the end of a stage by the remote switches, and never after no-ads.</summary>
public class AdsTests
{
    [Fact]
    public void AStageEndShowsTheAdsAndTheMenuRemovesTheBanner()
    {
        Assert.Contains("[defeatPanel]", LoseAStage(1, false));
        Assert.Contains("AdMob: interstitial shown", Player.Log);
        Assert.Contains("AdMob: banner shown (SMART_BANNER, BottomCenter)", Player.Log);

        Launch.Run("click LoadMainMenu", "wait 0.1");
        Assert.Contains("AdMob: banner removed", Player.Log);
    }

    [Fact]
    public void NoAdsOnceNoAdsIsBoughtOrWhileTheSwitchesAreOff()
    {
        Assert.Contains("[defeatPanel]", LoseAStage(1, true));
        Assert.DoesNotContain(Player.Log, line => line.StartsWith("AdMob: interstitial") || line.StartsWith("AdMob: banner"));

        Assert.Contains("[defeatPanel]", LoseAStage(0, false));
        Assert.DoesNotContain(Player.Log, line => line.StartsWith("AdMob: interstitial") || line.StartsWith("AdMob: banner"));
    }

    /// <summary>
    /// Launches with both remote switches saved as given, past the first stage (after buying no-ads
    /// and launching again, if asked), then starts stage 2 and waits until the castle falls.
    /// </summary>
    static string LoseAStage(int switches, bool noAdsBought)
    {
        string file = Launch.TempFile();
        PlayerPrefs.UseFile(file);
        PlayerPrefs.SetInt("intersStatus", switches);
        PlayerPrefs.SetInt("bannerStatus", switches);
        Launch.Start(file);
        PlayerProperties.SetStageNumber();
        PlayerProperties.SetTutorialFinished();
        if (noAdsBought)
        {
            GoogleSkuInfo sku = new GoogleSkuInfo { productId = "dfnoads", price = "$1.99", priceCurrencyCode = "USD", priceAmountMicros = 1990000 };
            GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo> { sku });
            GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "dfnoads", orderId = "order-1" });
            Launch.Start(file);
        }
        return Launch.Run("click PlayButton", "click NextButton", "click StartGame", "wait 40", "show");
    }
}
