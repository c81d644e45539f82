using UnityEngine;
using Xunit;

/// <summary>Pause, resume, speed and the sound buttons in game; none of pause, Escape and speed on stage 0.</summary>
public class PauseTests
{
    [Fact]
    public void PauseSpeedAndSoundButtons()
    {
        Stage.Start(1);
        AudioSource music = Camera.main.audio;

        // The pause panel shows the sound states; time, monsters and music stop.
        string shown = Launch.Run("wait 3", "click PauseTheGame", "show");
        Assert.Contains("[pausePanel]", shown);
        Assert.Contains("Spider Run", shown);
        Assert.Equal("SettingsOnButton", GUIManager.instance.musicIcon.spriteName);
        Assert.Equal("SettingsOnButton", GUIManager.instance.soundEffectIcon.spriteName);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Equal(shown, Launch.Run("wait 2", "show"));

        // The music and sound buttons switch, mute and save.
        Launch.Run("click MusicButton", "click SoundEffectButton");
        Assert.Equal("SettingsOffButton", GUIManager.instance.musicIcon.spriteName);
        Assert.Equal("SettingsOffButton", GUIManager.instance.soundEffectIcon.spriteName);
        Assert.True(music.mute);
        PlayerProperties.GetMusic();
        PlayerProperties.GetSoundEffect();
        Assert.False(PlayerProperties.music || PlayerProperties.soundEffect);

        Assert.DoesNotContain("[pausePanel]", Launch.Run("click ResumeGame", "show"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.NotEqual(shown, Launch.Run("wait 1", "show"));

        // Escape pauses as well, and a second Escape resumes.
        Assert.Contains("[pausePanel]", Launch.Run("key Escape", "show"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("[pausePanel]", Launch.Run("key Escape", "show"));
        Assert.Equal(1f, Time.timeScale);

        // 2x speed, kept through a pause; Pause is a plain pause without the panel.
        Launch.Run("click SpeedButton");
        Assert.Equal("speed2xButton", GUIManager.instance.speedButton.spriteName);
        Assert.Equal(2f, Time.timeScale);
        Launch.Run("click PauseTheGame", "click ResumeGame");
        Assert.Equal(2f, Time.timeScale);
        Launch.Run("click SpeedButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("[pausePanel]", Launch.Run("click Pause", "show"));
        Assert.Equal(0f, Time.timeScale);
        Launch.Run("click Pause");
        Assert.Equal(1f, Time.timeScale);

        // Stage 0, the first-stage tutorial: pause, Escape and speed do nothing.
        Launch.Start();
        shown = Launch.Run("click PlayButton", "wait 1", "click PauseTheGame", "key Escape", "click SpeedButton", "show");
        Assert.Contains("scene: Game", shown);
        Assert.DoesNotContain("[pausePanel]", shown);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("speed1xButton", GUIManager.instance.speedButton.spriteName);
    }
}
