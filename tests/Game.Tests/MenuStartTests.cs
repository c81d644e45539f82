using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The launch, the player name, selection and start, through the MainMenu scene.</summary>
public class MenuStartTests
{
    [Fact]
    public void FirstLaunchWritesTheDefaultsAndASecondFindsWhatWasSaved()
    {
        string file = Launch.TempFile();
        string lang = Environment.GetEnvironmentVariable("LANG");
        Environment.SetEnvironmentVariable("LANG", "tr_TR.UTF-8");
        try
        {
            Launch.Start(file);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
        string shown = Launch.Run("wait 0.2", "show");

        Assert.Contains("[enterMenu]", shown);
        Assert.True(PlayerProperties.music && PlayerProperties.soundEffect);
        Assert.Equal(new List<int> { 1 }, PlayerProperties.spells);
        // No saved choice: the system language, and the table has its texts.
        Assert.Equal("TÜRKÇE", Localization.language);
        Assert.Equal("Arbalet", Localization.Get("CrossbowTxt"));
        Assert.Equal(1, PlayerProperties.GetEnterCounter());
        Assert.Contains("Analytics: session started", Player.Log);
        Assert.Contains("PlayGameServices: signed in as LocalPlayer", Player.Log);
        Assert.Contains(Player.Log, line => line.StartsWith("WebSettings Error: "));

        Launch.Run("click SettingsButton", "click MusicButton");
        Launch.Start(file);

        // The defaults are not written again over the saved choice; the launch counts on.
        Assert.False(PlayerProperties.music);
        Assert.True(Camera.main.audio.mute);
        Assert.Equal(2, PlayerProperties.GetEnterCounter());
    }

    [Fact]
    public void SubmitPlayerNameSavesTheNameAndOpensTheUpgradeMenu()
    {
        Launch.Start();
        string shown = Launch.Run("set playerNameInput Alice", "click SubmitPlayerName", "show");

        Assert.Contains("[upgradeMenu]", shown);
        Assert.DoesNotContain("[enterMenu]", shown);
        Assert.Contains("playerName: Alice", shown);
        Assert.Contains("levelLabel: 1", shown);
        Assert.Equal("Alice", PlayerProperties.GetPlayerName());

        Launch.Run("set playerNameInput", "click SubmitPlayerName");
        Assert.Equal("Player", PlayerProperties.GetPlayerName());
        // The host cannot type a lone space, so it goes into the field itself.
        MainMenuManager.instance.playerNameInput.value = " ";
        Launch.Run("click SubmitPlayerName");
        Assert.Equal("Player", PlayerProperties.GetPlayerName());

        Launch.Run("set playerNameInputUpgradeMenu Bob", "click InputPlayerName");
        Assert.Equal("Bob", PlayerProperties.GetPlayerName());
    }

    [Fact]
    public void SelectionShowsTheStageAndTheGameStartsWithTheSavedChoices()
    {
        // Before the first stage PlayButton goes straight into the game.
        Launch.Start();
        Launch.Run("click PlayButton", "wait 0.5");
        Assert.Equal("Game", Application.loadedLevelName);

        string file = Launch.AtStage(5, () => PlayerProperties.SetPlayerLevel(7));
        string shown = Launch.Run("click PlayButton", "click NextButton", "wait 0.1", "show");

        Assert.Contains("[selectionMenu]", shown);
        Assert.Contains("stageNumber: : 6", shown);
        // Stage 6 brings spiders, wolves, snails and bees, not yet the minator.
        foreach (string monster in new[] { "SpiderIdle", "WolfIdle", "SnailIdle", "BeeIdle" })
        {
            Assert.Contains("Spider " + monster + " at 400 ", shown);
        }
        Assert.DoesNotContain("MinatorIdle", shown);

        // Fireball and warrior join the hail of arrows; a second tap takes the warrior off again.
        shown = Launch.Run("click CatapultEquipButton", "click FireballEquipButton", "click WarriorEquipButton",
            "click WarriorEquipButton", "show");
        Assert.Contains("selectedSpellCount: 2/3", shown);
        Launch.Start(file);
        Assert.Equal(1, PlayerProperties.selectedWeapon);
        Assert.Equal(new List<int> { 1, 0 }, PlayerProperties.spells);

        Launch.Run("click PlayButton", "click NextButton", "click StartGame", "wait 0.5");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(1, PlayerProperties.selectedWeapon);
        Assert.Equal(new List<int> { 1, 0 }, PlayerProperties.spells);
    }
}
