using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The end of a stage and the bosses; the victory check, coins, gems and XP.</summary>
public class StageEndTests
{
    [Fact]
    public void AVictoryPaysAndTheNextStageFollows()
    {
        // Stage 5 with a brick castle; 60 XP of the 100 level 1 needs.
        Stage.Start(4, castle: 19, tower: 10, xp: 60);
        Stage.PlayToTheEnd();
        int kills = GameManager.instance.monsterKill, coins = PlayerProperties.GetCoin();
        string shown = Launch.Run("wait 8", "show");

        // The counters have run: stage, kills, castle health, XP with a level-up, coins and gems.
        Assert.Contains("[victoryPanel]", shown);
        Assert.Contains("victoryStageLabel: 5\n", shown);
        Assert.Contains("victoryKillLabel: " + kills + "\n", shown);
        Assert.Contains("victoryHealthLabel: 290\n", shown);
        Assert.Contains("victoryLevelLabel: 2\n", shown);
        Assert.Contains("victoryXpRatio: " + PlayerProperties.GetExperience() + "/200\n", shown);
        Assert.Contains("victoryCoinLabel: " + (PlayerProperties.GetCoin() - coins) + "\n", shown);
        Assert.Contains("coinLabel: " + PlayerProperties.GetCoin() + "\n", shown);
        Assert.Contains("victoryJewelLabel: 2\n", shown);
        Assert.Equal(2, PlayerProperties.GetJewel());
        Assert.Equal(2, PlayerProperties.GetPlayerLevel());

        // The next stage is saved, and after a fifth stage it comes with the next background.
        Assert.Equal(5, PlayerProperties.GetStageNumber());
        Assert.DoesNotContain("[victoryPanel]", Launch.Run("click RestartGame", "wait 0.1", "show"));
        Assert.Equal(5, GameManager.instance.stageNumber);
        Assert.Equal("background1", GameManager.instance.BG.renderer.material.mainTexture.name);

        Assert.Contains("[upgradeMenu]", Launch.Run("click LoadMainMenu", "wait 0.1", "show"));
    }

    [Fact]
    public void TheCastleFallingIsADefeatAndRestartPlaysTheStageAgain()
    {
        Stage.Start(1);
        Stage.PlayToTheEnd();
        Assert.Equal(0f, GameManager.instance.castleCurrentHealth);
        int kills = GameManager.instance.monsterKill, coins = PlayerProperties.GetCoin();
        string shown = Launch.Run("wait 3", "show");

        // No coins and no gems; XP 20 + stage + half the kills; the stage is not passed.
        Assert.Contains("[defeatPanel]", shown);
        Assert.Contains("defeatStageLabel: 2\n", shown);
        Assert.Contains("defeatCoinLabel: 0\n", shown);
        Assert.Contains("defeatJewelLabel: 0\n", shown);
        Assert.Contains("defeatXpLabel: " + (20 + 1 + kills / 2) + "\n", shown);
        Assert.Equal(coins, PlayerProperties.GetCoin());
        Assert.Equal(0, PlayerProperties.GetJewel());
        Assert.Equal(1, PlayerProperties.GetStageNumber());

        shown = Launch.Run("click RestartGame", "wait 0.1", "show");
        Assert.DoesNotContain("[defeatPanel]", shown);
        Assert.Contains("healthLabel: 100\n", shown);
        Assert.Equal(1, GameManager.instance.stageNumber);
    }

    [Fact]
    public void BossesComeAfterTheLastWave()
    {
        // Stages 10, 20, 30 and 50, each with its boss, against a brick castle.
        var bosses = new[] { (9, "MotherSpider", "THE_QUEEN_IS_DEAD"), (19, "OneEyed", "EYE_FOR_AN_EYE"), (29, "DragonflyMan", "NEW_SHERIFF_IN_TOWN"), (49, "MotherSpiderWithEgg", null) };
        foreach ((int stage, string boss, string achievement) in bosses)
        {
            // The boss comes once every monster of the waves has come.
            Stage.Start(stage, castle: 19, tower: 12);
            StageManager stageManager = StageManager.instance;
            Stage.Until(() => stageManager.stageMonster.Any(monster => monster.name == boss));
            Assert.Equal(WaveCalculator.instance.calculatedMonsterCount + 1, stageManager.createdMonsterCount);

            // The mother with eggs lays them as she dies; they hatch into spiders that fight the
            // castle, count as kills, and must die before the victory.
            Stage.Until(() => !stageManager.stageMonster.Any(monster => monster.name == boss));
            float health = GameManager.instance.castleCurrentHealth;
            Stage.PlayToTheEnd();
            if (boss == "MotherSpiderWithEgg")
            {
                Assert.True(GameManager.instance.monsterKill > stageManager.createdMonsterCount);
                Assert.True(GameManager.instance.castleCurrentHealth < health);
            }

            // The boss kill is counted; the kills and the boss's achievement are in Play Games.
            Assert.Contains("[victoryPanel]", Launch.Run("wait 1", "show"));
            Assert.Equal(1, PlayerProperties.GetBossKill());
            int kills = GameManager.instance.monsterKill;
            Launch.Run("click LoadMainMenu", "wait 0.1", "click AchievementsButton");
            Assert.Contains("  ACHIEVEMENT_HEADHUNTER_ID: 1 steps", Player.Log);
            Assert.Contains("  ACHIEVEMENT_SLAYER_ID: " + kills + " steps", Player.Log);
            Assert.True(achievement == null || Player.Log.Contains("  ACHIEVEMENT_" + achievement + "_ID: unlocked"), boss);
        }
    }

    [Fact]
    public void VictoryCoinsGemsAndXp()
    {
        // Castle level 10 wins stage 5 with less than 80% of its health: one gem.
        Stage.Start(4, castle: 9);
        Stage.PlayToTheEnd();
        int kills = GameManager.instance.monsterKill;
        Assert.True(GameManager.instance.castleCurrentHealth < 0.8f * GameManager.instance.castleHealth);
        string shown = Launch.Run("wait 3", "show");
        Assert.Contains("victoryJewelLabel: 1\n", shown);
        Assert.Equal(1, PlayerProperties.GetJewel());

        // Coins 50 + 12 per stage + the kills, XP 40 + stage + kills (the stage counted is the next).
        Assert.Contains("victoryCoinLabel: " + (50 + 12 * 5 + kills) + "\n", shown);
        Assert.Contains("victoryXpLabel: " + (40 + 5 + kills) + "\n", shown);
        Assert.Equal(40 + 5 + kills, PlayerProperties.GetExperience());
    }
}

/// <summary>A stage started as a user does, after progress made by the game's own calls.</summary>
static class Stage
{
    public static void Start(int stage, int castle = 0, int mana = 0, int tower = 0, int xp = 0)
    {
        Launch.Start();
        PlayerProperties.SetPlayerLevel(1);
        PlayerProperties.SetExperience(xp);
        PlayerProperties.SetTutorialFinished();
        for (int i = 0; i < stage; i++)
        {
            PlayerProperties.SetStageNumber();
        }
        Upgrade(castle, mana, tower);
        Launch.Run("click PlayButton", "click NextButton", "click StartGame", "wait 0.1");
    }

    public static void Upgrade(int castle = 0, int mana = 0, int tower = 0)
    {
        for (int i = 0; i < castle; i++)
        {
            UpgradeController.SetCastleHealth();
        }
        for (int i = 0; i < mana; i++)
        {
            UpgradeController.SetMana();
        }
        for (int i = 0; i < tower; i++)
        {
            UpgradeController.SetTowerDamage();
        }
    }

    /// <summary>Runs frames until the condition holds (or the time is up).</summary>
    public static void Until(Func<bool> done, float seconds = 300)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            Launch.Run("wait 0.1");
        }
    }

    /// <summary>
    /// Plays until the stage ends. The victory check: a stage won has every monster created and
    /// dead and no boss still to come.
    /// </summary>
    public static void PlayToTheEnd()
    {
        Until(() => GameManager.instance.isGameFinished);
        Assert.True(GameManager.instance.isGameFinished);
        StageManager stage = StageManager.instance;
        if (GameManager.instance.castleCurrentHealth > 0)
        {
            Assert.True(stage.currentMonsterCount == 0 && stage.stageMonster.Count == 0, "all dead");
            Assert.True(stage.createdMonsterCount >= WaveCalculator.instance.calculatedMonsterCount, "all created");
            Assert.False(stage.willBossCome, "no boss to come");
        }
    }
}
