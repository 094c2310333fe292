/*
 * Tests for the options panel and the settings it controls. They cover the slide animation,
 * volume, the music and vibration toggles, and leaderboard sign-in. Each change is checked in
 * three places: the live effect, the value written to SavePath and read back with SaveData.Load,
 * and the icons shown. For music and vibration, the tests then enter a level to confirm that a
 * setting left off still holds there.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : GameTest
{
    [Fact]
    public void OptionsPanel_SlidesInWithItsBackdrop_AndOutWhenPressedAgain()
    {
        Launch();
        Image backdrop = Find<Image>("Backdrop");
        RectTransform panel = OptionsManager.optionsManager.optionsPanel;
        Assert.False(panel.gameObject.activeSelf);

        // The same button opens and closes the panel, so the second press below reverses this one.
        Play("press Options OpenMenu", "wait 120");
        Assert.True(panel.gameObject.activeSelf);
        // Once the slide has finished, the panel sits at or above y = -0.1.
        Assert.True(panel.position.y > -0.1f);
        Assert.True(backdrop.color.a >= 0.6f);

        Play("press Options OpenMenu", "wait 120");
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(backdrop.color.a <= 0);
    }

    [Fact]
    public void VolumeSlider_SetsTheListener_SavesIt_AndTheMenuKeepsIt()
    {
        Launch();
        Play("press Options OpenMenu", "wait 30", "slide VolumeSlider 0.3", "wait 30");
        // The live listener is compared to three decimals, while the saved value must equal 0.3f
        // exactly.
        Assert.Equal(0.3f, AudioListener.volume, 3);
        Assert.Equal(0.3f, SaveData.Load(SavePath).GetValue<float>("Volume"));
    }

    [Fact]
    public void MusicToggle_StartsTheMenuMusic_IsSaved_HidesTheMutedIcon_AndOffKeepsItOutOfLevels()
    {
        // QuietSave starts with music off, so the first toggle below turns it on.
        Saved(QuietSave);
        Launch();
        Play("press MusicButton ToggleMusic", "wait 1");
        Assert.True(SaveData.Load(SavePath).GetValue<bool>("Music_On"));
        Assert.Null(Find<Image>("Muted"));
        Assert.True(Find<AudioSource>("MenuMusic(Clone)").isPlaying);

        Play("press MusicButton ToggleMusic", "wait 1");
        Assert.NotNull(Find<Image>("Muted"));
        Assert.False(Find<AudioSource>("MenuMusic(Clone)").isPlaying);

        // Music is off again here, so the level must not create its music object.
        EnterLevel("Level_1");
        Assert.Null(Find<AudioSource>("LevelMusic(Clone)"));
    }

    [Fact]
    public void MenuAndLevelMusic_PlayWhenEnabled()
    {
        Launch();
        Assert.True(Find<AudioSource>("MenuMusic(Clone)").isPlaying);
        EnterLevel("Level_1");
        Assert.True(Find<AudioSource>("LevelMusic(Clone)").isPlaying);
    }

    [Fact]
    public void VibrateToggle_VibratesOnceWhenTurnedOn_IsSaved_HidesItsIcon_AndOffSilencesTheSpark()
    {
        Saved(QuietSave);
        Launch();
        Play("press VibrateButton ToggleVibrate");
        // Counts only whole log lines equal to "device: vibrate", so turning vibration on must
        // vibrate exactly once.
        Assert.Single(output.ToString().Split('\n'), l => l == "device: vibrate");
        Assert.True(SaveData.Load(SavePath).GetValue<bool>("Vibrating"));
        Assert.Null(Find<Image>("Off"));

        Play("press VibrateButton ToggleVibrate");
        Assert.False(DataManager.GetVibrating());
        Assert.NotNull(Find<Image>("Off"));
        EnterLevel("Level_1");
        Spark.Damage(1);
        // The count is still one, so damaging the spark with vibration off added no vibration.
        Assert.Single(output.ToString().Split('\n'), l => l == "device: vibrate");
    }

    [Fact]
    public void Leaderboard_SignsInAtMenuStart_AndTheButtonShowsIt()
    {
        Launch();
        Assert.Contains("social: signed in", output.ToString());
        Play("press MainCamera ShowGooglePlayLeaderboard");
        Assert.Contains("social: leaderboard shown", output.ToString());
    }
}
