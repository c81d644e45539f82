/*
 * Checks the upgrade price formulas, the level caps, the refusal when the balance is short, the
 * three-slot spell list and the one-time rate reward, all through host commands. Buy measures a
 * cost as the fall in coins or gems across one open-press-close sequence, so any refused press
 * reads as 0. Each test first saves its progress with Launch.AtStage, which relaunches from the
 * file so the menu starts from the saved values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the main menu jobs rest on: prices, caps, the balance check, the spell list, the rate reward.</summary>
public class MenuRulesTests
{
    static int Balance(bool gems)
    {
        return gems ? PlayerProperties.GetJewel() : PlayerProperties.GetCoin();
    }

    /// <summary>Presses UpgradeButton on that upgrade's panel; returns what it cost.</summary>
    static int Buy(string upgrade, bool gems)
    {
        int before = Balance(gems);
        // Both close buttons are clicked every time, so the menu is back where it started whether
        // the press paid or opened the not-enough panel.
        Launch.Run("click " + upgrade + "Button", "click UpgradeButton", "click CloseUpgradePanel", "click NotEnoughMoneyPanelClose");
        return before - Balance(gems);
    }

    [Fact]
    public void PricesRiseWithTheLevelAndOnlyTheWholePriceBuys()
    {
        Launch.AtStage(1, () =>
        {
            // 2499 coins pay 200 + 400 + 800 and leave 1099, one short of the second catapult
            // level's 500 + 300 × 2 = 1100.
            PlayerProperties.SetCoin(2499);
            PlayerProperties.SetJewel(8);
        });
        Launch.Run("click PlayButton");

        // Coins: crossbow damage 200 a level, catapult damage 500 + 300 a level.
        Assert.Equal(200, Buy("CrossbowDamage", false));
        Assert.Equal(400, Buy("CrossbowDamage", false));
        Assert.Equal(800, Buy("CatapultDamage", false));
        // Pressed without Buy so that the not-enough panel can be seen open before it is closed.
        Launch.Run("click CatapultDamageButton", "click UpgradeButton");
        Assert.True(MainMenuManager.instance.notEnoughMoneyPanel.activeSelf);
        Assert.Equal(1099, PlayerProperties.GetCoin());
        Assert.Equal(2, UpgradeController.GetCatapultDamageLevel());
        Launch.Run("click NotEnoughMoneyPanelClose");
        // SetCoin adds to the balance here: 1099 + 1 gives exactly the 1100 the next purchase
        // takes.
        PlayerProperties.SetCoin(1);
        Assert.Equal(1100, Buy("CatapultDamage", false));

        // Gems: mana 2 a level, the crossbow special 3 a level counted from 0.
        Assert.Equal(2, Buy("ManaLevel", true));
        Assert.Equal(4, Buy("ManaLevel", true));
        // 8 gems less 2 and 4 leave 2, below the crossbow special's price of 3 at level 0, so
        // nothing is paid; adding 1 makes the 3 it takes, and the next level's price then shows 6.
        Assert.Equal(0, Buy("CrossbowSpecial", true));
        Assert.Equal(0, UpgradeController.GetCrossbowSpecialLevel());
        PlayerProperties.SetJewel(1);
        Assert.Equal(3, Buy("CrossbowSpecial", true));
        Assert.Equal(6, int.Parse(MainMenuManager.instance.upgradeCostValue.text));
    }

    [Fact]
    public void UpgradesStopAtTheirMaximum()
    {
        Launch.AtStage(1, () =>
        {
            // One step below the cap: crossbow rate level 35, the other rates 40, specials at 100.
            for (int i = 0; i < 38; i++)
            {
                // From level 1, 33 steps bring the crossbow rate to 34 and 38 steps bring the
                // other rates to 39, so one purchase each reaches the 35 and 40 asserted at the
                // end.
                if (i < 33) UpgradeController.SetCrossbowRate();
                UpgradeController.SetCatapultRate();
                UpgradeController.SetSpellTowerRate();
                UpgradeController.SetTowerRate();
                // With the per-level steps the upgrade panels show, the catapult special reaches 5
                // + 18 × 5 = 95, one purchase from 100, while the spell tower and lava specials
                // are already at or past their cap.
                if (i < 16) UpgradeController.SetCrossbowSpecial();
                if (i < 18) UpgradeController.SetCatapultSpecial();
                if (i < 12) UpgradeController.SetSpellTowerSpecial();
                if (i < 24) UpgradeController.SetLavaSpecial();
            }
            PlayerProperties.SetCoin(100000);
            PlayerProperties.SetJewel(1000);
        });
        Launch.Run("click PlayButton");

        string[] coins = { "CrossbowRate", "CatapultRate", "SpellTowerRate" };
        string[] gems = { "TowerRate", "CrossbowSpecial", "CatapultSpecial" };
        foreach (string upgrade in coins)
        {
            // Balances are large, so a zero second cost can come only from the cap and not from a
            // shortage.
            Assert.NotEqual(0, Buy(upgrade, false));
            Assert.Equal(0, Buy(upgrade, false));
        }
        foreach (string upgrade in gems)
        {
            Assert.NotEqual(0, Buy(upgrade, true));
            Assert.Equal(0, Buy(upgrade, true));
        }
        // Spell tower special 100, lava special 102: refused.
        Assert.Equal(0, Buy("SpellTowerSpecial", true));
        Assert.Equal(0, Buy("LavaSpecial", true));
        Assert.Equal(35, UpgradeController.GetCrossbowRateLevel());
        Assert.Equal(40, UpgradeController.GetTowerRateLevel());
        Assert.Equal(100f, UpgradeController.GetCatapultSpecial());
    }

    [Fact]
    public void TheSpellListKeepsThreeAndDropsTheOldest()
    {
        string file = Launch.AtStage(1);
        MainMenuManager menu = MainMenuManager.instance;
        // Fireball (0) and warrior (2) are appended after the starting hail of arrows (1); once
        // three are held, lightning (4) pushes out 1 and time stopper (3) pushes out 0.
        Launch.Run("click PlayButton", "click NextButton", "click FireballEquipButton", "click WarriorEquipButton");
        Assert.Equal(new List<int> { 1, 0, 2 }, PlayerProperties.spells);

        Launch.Run("click LightningEquipButton");
        Assert.Equal(new List<int> { 0, 2, 4 }, PlayerProperties.spells);
        Assert.Equal("SpellSelectNormalBG", menu.HoASelect.GetComponent<UISprite>().spriteName);
        Assert.Equal("WeaponSelectSelectedBG", menu.lightningSelect.GetComponent<UISprite>().spriteName);
        Launch.Run("click TimeStopperEquipButton");
        Assert.Equal(new List<int> { 2, 4, 3 }, PlayerProperties.spells);
        Assert.Equal("SpellSelectNormalBG", menu.fireballSelect.GetComponent<UISprite>().spriteName);
        Assert.Equal("3/3", menu.selectedSpellCount.text);

        // The relaunch reads the list back from the file.
        Launch.Start(file);
        Assert.Equal(new List<int> { 2, 4, 3 }, PlayerProperties.spells);
    }

    [Fact]
    public void TheRateRewardIsGivenOnce()
    {
        string file = Launch.TempFile();
        Launch.Start(file);
        PlayerPrefs.SetInt("rateCoin", 1);
        Launch.Start(file);
        string[] rate = { "click RateButton", "pause", "wait 6", "resume", "wait 1" };

        // A short return uses up the press: the next long one without RateButton gives nothing.
        Launch.Run("click RateButton", "pause", "wait 4", "resume", "pause", "wait 6", "resume", "wait 1");
        Assert.Equal(0, PlayerProperties.GetCoin());
        Launch.Run(rate);
        Assert.Equal(2000, PlayerProperties.GetCoin());
        // After one reward, neither another full return nor a relaunch from the same file pays
        // again.
        Launch.Run(rate);
        Assert.Equal(2000, PlayerProperties.GetCoin());
        Launch.Start(file);
        Launch.Run(rate);
        Assert.Equal(2000, PlayerProperties.GetCoin());
    }
}
