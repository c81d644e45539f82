/*
 * Drives the MainMenu scene through host commands and checks both the text that "show" prints and
 * the engine, preference and plug-in state behind it. Shows requires each expected line with its
 * trailing newline, so a value cannot pass as the start of a longer one. Tests set up progress
 * with Launch.AtStage, or with PlayerPrefs and a relaunch from the same file, and use a later
 * relaunch to check what was saved. Store and sign-in outcomes come from raising the plug-in
 * managers' events directly, and opened addresses, analytics and sign-in messages are read from
 * Player.Log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's settings, upgrades, market, rate prompt, Play Games, tutorials and other buttons, typed into the host's MainMenu scene.</summary>
public class MenuTests
{
    static void Shows(string shown, params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Contains(line + "\n", shown);
        }
    }

    [Fact]
    public void SettingsMuteTheMusicSwitchEffectsKeepTheLanguageAndResetEverything()
    {
        string file = Launch.AtStage(1, () => PlayerProperties.SetCoin(500));
        // Music is the main camera's AudioSource and effects are the menu manager's own, so each
        // button is checked on its own source.
        AudioSource music = Camera.main.audio;
        AudioSource effects = MainMenuManager.instance.audio;

        Launch.Run("click SettingsButton", "click MusicButton");
        Assert.True(music.mute);
        Launch.Run("click MusicButton");
        Assert.False(music.mute);
        // An upgrade press plays its sound only while effects are on.
        Launch.Run("click SoundEffectButton", "click SettingsCloseButton", "click PlayButton", "click UpgradeButton");
        Assert.False(effects.isPlaying);
        Launch.Run("click SettingsButton", "click SoundEffectButton", "click SettingsCloseButton", "click UpgradeButton");
        Assert.True(effects.isPlaying);

        Launch.Run("click SettingsButton", "set languageSelection TÜRKÇE", "click SaveLanguage", "click SettingsCloseButton");
        // The relaunch shows that the language choice was saved; the castle info and lock labels
        // then come out in Turkish.
        Launch.Start(file);
        string shown = Launch.Run("click PlayButton", "click CastleTap", "click CastleInfoButton", "show");
        Shows(shown, "infoLabel: Kalen. Canı biterse bölümü kaybedersin.", "Label: Kale canı seviyesi 5 gerekli",
            "Label: Kale canı seviyesi 10 gerekli");

        // The two Escapes close the info popup and leave the upgrade menu before settings are
        // opened.
        shown = Launch.Run("key Escape", "key Escape", "click SettingsButton", "click ResetData", "show");
        Shows(shown, "[enterMenu]");
        Assert.DoesNotContain("[settingsPanel]", shown);
        // ResetData removes the saved language and zeroes coins, stage and tutorial, while music
        // and effects return to on.
        Assert.False(PlayerPrefs.HasKey("language"));
        Assert.Equal(0, PlayerProperties.GetCoin());
        Assert.Equal(0, PlayerProperties.GetStageNumber());
        Assert.Equal(0, PlayerProperties.GetTutorialStatus());
        Assert.True(PlayerProperties.music && PlayerProperties.soundEffect);
        // Back at stage 0, PlayButton leads into the first stage again.
        Launch.Run("click PlayButton", "wait 0.5");
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void UpgradeMenuTabsInfosPanelsAndPurchases()
    {
        // Player level 7; castle level 4 after three steps from 1; crossbow rate 35, its cap,
        // after 34 steps; 300 coins and 12 gems, enough for exactly one crossbow damage upgrade
        // and one castle upgrade.
        Launch.AtStage(1, () =>
        {
            PlayerProperties.SetPlayerLevel(7);
            for (int i = 0; i < 3; i++) UpgradeController.SetCastleHealth();
            for (int i = 0; i < 34; i++) UpgradeController.SetCrossbowRate();
            PlayerProperties.SetCoin(300);
            PlayerProperties.SetJewel(12);
        });

        // Player level 7 opens the catapult, castle level 4 opens neither tower nor lava.
        string shown = Launch.Run("click PlayButton", "show");
        Shows(shown, "[weaponPanel]", "[spellTowerLockedPanel]", "coinLabel: 300", "jewelLabel: 12");
        Assert.DoesNotContain("[catapultLockedPanel]", shown);
        // Tower and lava stay locked below castle levels 5 and 10.
        Shows(Launch.Run("click CastleTap", "show"), "[castlePanel]", "[towerLockedPanel]", "[LavaLockedPanel]");
        Shows(Launch.Run("click SpellTap", "show"), "[spellPanel]");
        Shows(Launch.Run("click MarketTap", "show"), "[marketPanel]");

        string[] infos = { "Crossbow", "Catapult", "SpellTower", "Castle", "Lava", "Tower", "Mana", "Fireball", "HoA", "Warrior", "Lightning", "TimeStopper" };
        // Each info button shows the localized text keyed by its name plus Info, and Escape closes
        // that popup.
        foreach (string info in infos)
        {
            Shows(Launch.Run("click " + info + "InfoButton", "show"), "infoLabel: " + Localization.Get(info + "Info"));
            Assert.DoesNotContain("[infoPanel]", Launch.Run("key Escape", "show"));
        }

        // Each row holds the upgrade, its current value, next value and cost at the levels set
        // above; the crossbow damage row, for example, reads 20, 22 and 200 at level 1 and becomes
        // 22, 24 and 400 after the purchase below.
        string[][] panels =
        {
            new[] { "CrossbowDamage", "20", "22", "200" }, new[] { "CrossbowRate", "11.36", "MAX", "7000" },
            new[] { "CrossbowSpecial", "%0", "%20", "3" }, new[] { "CatapultDamage", "45", "49", "800" },
            new[] { "CatapultRate", "0.85", "0.86", "800" }, new[] { "CatapultSpecial", "% 5", "% 10", "3" },
            new[] { "SpellTowerDamage", "70", "76", "400" }, new[] { "SpellTowerRate", "0.85", "0.86", "400" },
            new[] { "SpellTowerSpecial", "%40", "%45", "4" }, new[] { "CastleHealth", "130", "140", "12" },
            new[] { "TowerDamage", "10", "15", "2" }, new[] { "TowerRate", "0.85", "0.86", "2" },
            new[] { "LavaDamage", "8", "12", "500" }, new[] { "LavaSpecial", "%30", "%33", "2" },
            new[] { "ManaLevel", "100", "110", "2" }, new[] { "FireballLevel", "50", "60", "2" },
            new[] { "TimeStopperLevel", "2.00", "2.25", "3" }, new[] { "WarriorLevel", "15/20", "17/25", "3" },
            new[] { "HoALevel", "20", "25", "3" }, new[] { "LightningLevel", "50", "55", "2" },
        };
        // Every panel is closed before the next one opens, so one panel's values never show in
        // another's check.
        foreach (string[] p in panels)
        {
            shown = Launch.Run("click " + p[0] + "Button", "show");
            Shows(shown, "[UpgradePanel]", "upgradeCurrentValue: " + p[1], "upgradeNextValue: " + p[2], "upgradeCostValue: " + p[3]);
            Assert.DoesNotContain("[UpgradePanel]", Launch.Run("click CloseUpgradePanel", "show"));
        }

        // Paid in coins, then short of coins: the not-enough panel, and on to the market.
        shown = Launch.Run("click WeaponTap", "click CrossbowDamageButton", "click UpgradeButton", "show");
        Shows(shown, "coinLabel: 100", "crossbowDamageLabel: 2", "upgradeCurrentValue: 22", "upgradeNextValue: 24", "upgradeCostValue: 400");
        shown = Launch.Run("click UpgradeButton", "show");
        Shows(shown, "[notEnoughMoneyPanel]", "notEnoughMoneyLabel: Not enough coins!", "coinLabel: 100", "crossbowDamageLabel: 2");
        Assert.DoesNotContain("[UpgradePanel]", shown);
        // GoToMarket leaves the popup for the market tab.
        shown = Launch.Run("click GoToMarket", "show");
        Shows(shown, "[marketPanel]");
        Assert.DoesNotContain("[notEnoughMoneyPanel]", shown);

        // The crossbow rate is at its maximum: refused, nothing paid, no not-enough panel.
        shown = Launch.Run("click WeaponTap", "click CrossbowRateButton", "click UpgradeButton", "show");
        Shows(shown, "[UpgradePanel]", "crossbowRateLabel: 35", "coinLabel: 100");
        Assert.DoesNotContain("[notEnoughMoneyPanel]", shown);

        // Paid in gems: castle level 5 opens the tower.
        shown = Launch.Run("key Escape", "click CastleTap", "click CastleHealthButton", "click UpgradeButton", "show");
        Shows(shown, "jewelLabel: 0", "castleHealthLabel: 5", "upgradeCurrentValue: 140", "upgradeNextValue: 150", "upgradeCostValue: 15", "[LavaLockedPanel]");
        Assert.DoesNotContain("[towerLockedPanel]", shown);
        shown = Launch.Run("click UpgradeButton", "show");
        Shows(shown, "[notEnoughMoneyPanel]", "notEnoughMoneyLabel: Not enough gems!");

        // Escape and BackButton step back: popup, selection, upgrade menu, enter menu.
        Assert.DoesNotContain("[notEnoughMoneyPanel]", Launch.Run("key Escape", "show"));
        Shows(Launch.Run("click NextButton", "key Escape", "show"), "[upgradeMenu]");
        Shows(Launch.Run("key Escape", "show"), "[enterMenu]");
        // BackButton takes the same two steps back from the selection menu as Escape.
        Shows(Launch.Run("click PlayButton", "click NextButton", "click BackButton", "show"), "[upgradeMenu]");
        Shows(Launch.Run("click BackButton", "show"), "[enterMenu]");
    }

    [Fact]
    public void MarketAsksTheStoreAndCreditsOnlyCompletedPurchases()
    {
        // Each press is answered with a purchase failure naming its product, and nothing is
        // credited, no-ads included.
        Launch.AtStage(1);
        string[] products = { "df5000coin", "df40000coin", "df100000coin", "df300000coin", "df5gem", "df50gem", "df250gem", "dfnoads" };
        Launch.Run("click PlayButton", "click MarketTap");
        for (int i = 0; i < 8; i++)
        {
            Launch.Run("click BuyCoin Item" + (i + 1), "wait 0.1");
            Assert.Contains("Purchase Failed. Error: store stand-in: " + products[i] + " not paid", Player.Log);
        }
        Assert.Equal(0, PlayerProperties.GetCoin());
        Assert.Equal(0, PlayerProperties.GetJewel());
        Assert.Equal(0, PlayerProperties.noAds);

        // Raising the inventory event with a price for each product, $0.99 to $7.99 in store
        // order, sets the eight price labels.
        GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), products.Select((id, i) => new GoogleSkuInfo
            { productId = id, price = "$" + i + ".99", priceCurrencyCode = "USD", priceAmountMicros = i * 1000000 + 990000 }).ToList());
        string shown = Launch.Run("show");
        for (int i = 0; i < 8; i++)
        {
            Shows(shown, "item" + (i + 1) + "PriceLabel: $" + i + ".99");
        }

        // Expected credits per product, in the same order: four coin packs, three gem packs and
        // no-ads, which credits neither. Summed from 0, they give the 445000 coins and 305 gems
        // checked at the end.
        int[] coins = { 5000, 40000, 100000, 300000, 0, 0, 0, 0 };
        int[] gems = { 0, 0, 0, 0, 5, 50, 250, 0 };
        for (int i = 0; i < 8; i++)
        {
            int coin = PlayerProperties.GetCoin(), gem = PlayerProperties.GetJewel();
            // Only a succeeded purchase event credits; the order id becomes the analytics
            // transaction id and the product id its affiliation, with the revenue matching that
            // product's injected price.
            GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = products[i], orderId = "GPA." + i, packageName = "castle" });
            Assert.Equal(coin + coins[i], PlayerProperties.GetCoin());
            Assert.Equal(gem + gems[i], PlayerProperties.GetJewel());
            Assert.Contains("Analytics transaction: id=GPA." + i + ", affiliation=" + products[i] + ", revenue=" + i + ".99, tax=0, shipping=0, currency=USD", Player.Log);
        }
        Assert.Equal(1, PlayerProperties.noAds);
        Shows(Launch.Run("show"), "coinLabel: 445000", "jewelLabel: 305");
    }

    [Fact]
    public void RatePromptOpensAtTheCountAndALongReturnGivesTheCoins()
    {
        string file = Launch.TempFile();
        Launch.Start(file);
        // Saved before the relaunch, so the game starts with the counter, popup and coin flags
        // already set.
        PlayerPrefs.SetInt("rateCounter", 3);
        PlayerPrefs.SetInt("ratePopup", 1);
        PlayerPrefs.SetInt("rateCoin", 1);
        // This launch counts 2, one below rateCounter.
        Launch.Start(file);
        Shows(Launch.Run("show"), "[ratePanel]");

        // RateButton closes the prompt and opens the rate address.
        Assert.DoesNotContain("[ratePanel]", Launch.Run("click RateButton", "show"));
        Assert.Contains("OpenURL: " + WebSettings.rateUrl, Player.Log);
        // Three seconds away pays nothing; six seconds after a fresh RateButton press pay 2000 and
        // mark the game rated.
        Launch.Run("pause", "wait 3", "resume", "wait 1");
        Assert.Equal(0, PlayerProperties.GetCoin());
        Launch.Run("click RateButton", "pause", "wait 6", "resume", "wait 1");
        Assert.Equal(2000, PlayerProperties.GetCoin());
        Assert.Equal(1, PlayerProperties.GetRated());
    }

    [Fact]
    public void PlayGamesSignsInToShowAndACancelledSignInStopsTheAutomaticOne()
    {
        string file = Launch.TempFile();
        Launch.Start(file);
        // One stage passed, which the leaderboard then lists as a stage score of 1.
        PlayerProperties.SetStageNumber();
        // Before the automatic sign-in: the button signs in first, then shows.
        Launch.Run("click LeaderboardButton", "wait 0.1");
        // log is searched again after the achievements click, so the test relies on Player.Log
        // handing back the list the host keeps appending to.
        List<string> log = Player.Log;
        // Sign-in must be asked for before the leaderboards are shown, so the show entry's index
        // must come after the request's.
        int asked = log.IndexOf("PlayGameServices: leaderboards need sign-in");
        Assert.True(asked >= 0 && log.IndexOf("PlayGameServices: leaderboards (1)") > asked);
        Assert.Contains("  LEADERBOARD_STAGE_ID: 1", log);
        Launch.Run("click AchievementsButton");
        Assert.Contains("PlayGameServices: achievements (0)", log);

        // A cancelled sign-in, raised before the relaunch, keeps the next launch from signing in
        // on its own, yet the achievements button still reaches the achievements list.
        GPGManager.RaiseAuthenticationFailed("Canceled");
        Launch.Start(file);
        Launch.Run("wait 1");
        Assert.False(PlayGameServices.isSignedIn());
        Launch.Run("click AchievementsButton", "wait 0.1");
        Assert.Contains("PlayGameServices: achievements (0)", Player.Log);
    }

    [Fact]
    public void MenuTutorialsLeadThroughOneUpgradeAndTheirPages()
    {
        // Stage 2 with 200 coins: the weapon tutorial runs, and its one crossbow damage purchase
        // takes every coin.
        string file = Launch.AtStage(2, () => PlayerProperties.SetCoin(200));
        MainMenuManager menu = MainMenuManager.instance;
        Shows(Launch.Run("click PlayButton", "show"), "weaponTutor1: Tap the crossbow damage to upgrade it.");
        Launch.Run("click CrossbowDamageButton", "click CloseUpgradePanel", "wait 1");
        // After the panel is closed and a second passes, the tutorial finger stands on the upgrade
        // button's position.
        Assert.Equal(menu.UpgradeButtonGO.transform.localPosition, menu.tapFinger.transform.localPosition);
        string shown = Launch.Run("click UpgradeButton", "show");
        Shows(shown, "weaponTutor2: Tap Next to choose your weapon and spells.", "crossbowDamageLabel: 2", "coinLabel: 0");
        Assert.DoesNotContain("[UpgradePanel]", shown);
        // NextButton ends the weapon tutorial and hides the finger.
        Launch.Run("click NextButton");
        Assert.False(menu.tapFinger.activeSelf);

        // Stage 4: the castle tutorial, its upgrade free without gems.
        Launch.Start(file);
        PlayerProperties.SetStageNumber();
        PlayerProperties.SetStageNumber();
        Launch.Start(file);
        menu = MainMenuManager.instance;
        Shows(Launch.Run("click PlayButton", "show"), "castleTutor1: Open the castle tab.");
        Shows(Launch.Run("click CastleTap", "show"), "castleTutor2: Tap the castle health to upgrade it.");
        shown = Launch.Run("click CastleHealthButton", "click UpgradeButton", "show");
        Shows(shown, "weaponTutor2: Tap Next to choose your weapon and spells.", "castleHealthLabel: 2", "jewelLabel: 0");
        Launch.Run("click NextButton");
        Assert.False(menu.tapFinger.activeSelf);

        // Each page button shows the next list text, from tutorList2 for Tutor1AButton to
        // tutorList8; the key must translate to something other than itself, and exactly one
        // tutorList line may show, so the previous page is hidden.
        string[] steps = { "Tutor1AButton", "Tutor2Button", "Tutor3Button", "Tutor4Button", "Tutor5Button", "Tutor6Button", "Tutor7Button" };
        for (int i = 0; i < steps.Length; i++)
        {
            shown = Launch.Run("click " + steps[i], "wait 0.5", "show");
            string key = "TutorList" + (i + 2) + "Txt";
            Assert.NotEqual(key, Localization.Get(key));
            Shows(shown, "tutorList" + (i + 2) + ": " + Localization.Get(key));
            Assert.Single(shown.Split('\n'), line => line.StartsWith("tutorList"));
        }
    }

    [Fact]
    public void OtherButtonsOpenAddressesTheExitPanelQuitAndMonsterInfo()
    {
        Launch.AtStage(1);
        // Both presses are checked through the addresses logged as opened.
        Launch.Run("click MoreButton", "click LikeButton");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=SolnoZo", Player.Log);
        Assert.Contains("OpenURL: https://social.example/pages/monster-defender", Player.Log);

        Launch.Run("click PlayButton", "click NextButton");
        // Parallel arrays: each monster's info button and the upper-case name its panel shows.
        string[] monsters = { "Spider", "Wolf", "Snail", "Bee", "Minator", "Indian", "MotherSpider", "OneEyed", "DragonflyMan" };
        string[] names = { "SPIDER", "WOLF", "SNAIL", "BEE", "MINATOR", "INDIAN", "MOTHER SPIDER", "ONE EYED", "DRAGONFLY MAN" };
        for (int i = 0; i < monsters.Length; i++)
        {
            string shown = Launch.Run("click " + monsters[i] + "InfoButton", "show");
            Shows(shown, "[monsterInfoPanel]", "monsterNameLabel: " + names[i], "monsterInfoLabel: " + Localization.Get(monsters[i] + "Info"));
            Assert.DoesNotContain("[monsterInfoPanel]", Launch.Run("click CloseMonsterInfoPanel", "show"));
        }

        // Escape back to the enter menu, where it opens the exit panel.
        Shows(Launch.Run("key Escape", "key Escape", "key Escape", "show"), "[enterMenu]", "[exitPanel]");
        Assert.DoesNotContain("[exitPanel]", Launch.Run("click ExitPanelClose", "show"));
        // ExitButton on the exit panel requests a quit; after a fresh start, the Home key does
        // too.
        Launch.Run("key Escape", "click ExitButton");
        Assert.True(Player.QuitRequested);
        Launch.Start();
        Launch.Run("key Home");
        Assert.True(Player.QuitRequested);
    }
}
