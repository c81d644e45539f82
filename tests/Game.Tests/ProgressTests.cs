/*
 * Checks that progress written through one start's prefs file is read back by the next start, and
 * checks the saving rules: coins floored at zero, XP level-ups, spell slot order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Progress is kept across starts, and the saving rules it rests on.</summary>
public class ProgressTests
{
    [Fact]
    public void ProgressIsFoundAgainAfterARestart()
    {
        string file = Launch.TempFile();
        // Both starts share this fresh file, so the second start can only see what the first
        // saved.
        Launch.Start(file);
        PlayerProperties.SetCoin(750);
        // Zeroing the field first gives the saved gem count a known base.
        PlayerProperties.jewel = 0;
        PlayerProperties.SetJewel(12);
        PlayerProperties.SetStageNumber();
        // One castle upgrade takes level 1 to level 2 with 110 health.
        UpgradeController.SetCastleHealth();
        PlayerProperties.SetMusic(false);
        PlayerProperties.SetSoundEffect(false);

        Launch.Start(file);

        Assert.Equal(750, PlayerProperties.GetCoin());
        Assert.Equal(12, PlayerProperties.GetJewel());
        Assert.Equal(1, PlayerProperties.stageNumber);
        Assert.Equal(110, UpgradeController.GetCastleHealth());
        Assert.Equal(2, UpgradeController.GetCastleHealthLevel());
        Assert.False(PlayerProperties.music);
        Assert.False(PlayerProperties.soundEffect);
    }

    [Fact]
    public void SavingRules()
    {
        Launch.Start();

        // The coin balance never goes below 0.
        PlayerProperties.SetCoin(30);
        PlayerProperties.SetCoin(-50);
        // 30 − 50 would be −20, which is held at 0.
        Assert.Equal(0, PlayerProperties.GetCoin());

        // One level-up per call, the remainder kept: level 3 needs 300, so 280 + 50 leaves 30.
        PlayerProperties.SetPlayerLevel(3 - PlayerProperties.GetPlayerLevel());
        PlayerProperties.xp = 280;
        PlayerProperties.SetExperience(50);
        Assert.Equal(4, PlayerProperties.GetPlayerLevel());
        Assert.Equal(30, PlayerProperties.GetExperience());
        // 30 + 1000 = 1030 gives one level-up only: level 4 takes 400, leaving 630.
        PlayerProperties.SetExperience(1000);
        Assert.Equal(5, PlayerProperties.GetPlayerLevel());
        Assert.Equal(630, PlayerProperties.GetExperience());

        // The spell slots are saved and restored in order.
        PlayerProperties.spells = new List<int> { 3, 0, 4 };
        PlayerProperties.SetSelectedSpell();
        // Emptying the list shows the load restores the saved slots.
        PlayerProperties.spells = new List<int>();
        PlayerProperties.GetSelectedSpell();
        Assert.Equal(new List<int> { 3, 0, 4 }, PlayerProperties.spells);
    }
}
