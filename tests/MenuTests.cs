/*
 * Tests for the start menu, run through the GameTest harness. Each test seeds a save or uses the
 * default one, launches the menu and scripts input with Play commands. It then checks scene
 * objects, the camera, the current scene and the text written to the output log. Unlocked zones
 * load their level on a held press, locked zones ignore it, and the endless menu shows stored best
 * scores.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the alpha of the sprite on a zone's shader object, so tests can compare how strongly
    /// each zone is shaded.
    /// </summary>
    static float Shade(string zone) => Find<LevelZone>(zone).shader.GetComponent<SpriteRenderer>().color.a;

    [Fact]
    public void Menu_AtLaunch_FadesIn_ShadesZonesAndShowsBestAttemptAndTogglesFromTheSave()
    {
        Saved(QuietSave);
        Launch();
        Assert.Equal("7/500", Find<TMPro.TMP_Text>("BestAttempt").text);
        Assert.NotNull(Find<UnityEngine.UI.Image>("Muted"));
        Assert.NotNull(Find<UnityEngine.UI.Image>("Off"));
        Play("wait 120");
        Assert.True(Find<UnityEngine.UI.Image>("Fade").color.a <= 0);
        Assert.Null(Find<AudioSource>("MenuMusic(Clone)"));
        // The expected values are byte fractions compared to three decimals, for example 100/255 ≈
        // 0.392 for Level_2 and 200/255 ≈ 0.784 for Level_3.
        Assert.Equal(100f / 255, Shade("Level_2"), 3);
        Assert.Equal(200f / 255, Shade("Level_3"), 3);

        // Relaunching after unlocking Level_5 must leave the BestAttempt text empty instead of
        // showing the fraction seen above.
        DataManager.UnlockLevel("Level_5");
        Launch();
        Assert.Equal("", Find<TMPro.TMP_Text>("BestAttempt").text);
    }

    [Fact]
    public void PressingAnUnlockedZone_ZoomsIn_AndLoadsItsLevelWithItsDirectionAndDistance()
    {
        Launch();
        PressZone("Level_1");
        Assert.Contains("sound: MainCamera plays", output.ToString());
        Play("wait 1");
        Assert.Equal("Level_1", Scene);
        Assert.Equal(500, StartManager.CurrentLevelDistance());
        // A normalized y of -1 means the direction to the centre points straight down.
        Assert.Equal(-1, StartManager.CurrentDirectionToCenter().normalized.y, 3);
    }

    [Fact]
    public void ReleasingBeforeTheZoomEnds_ZoomsBackOut()
    {
        Launch();
        // Presses at that screen position and releases after a short wait, before the zoom
        // finishes. The camera must then return to its resting size of 5 and position (0, 0, -10).
        Play("mouse 540 1536", "down", "wait 4", "up", "wait 60");
        Assert.Equal("Start", Scene);
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void ALockedZone_OrAnOpenOptionsPanel_IgnoresThePress()
    {
        Launch();
        PressZone("Level_2");
        Play("wait 5");
        Assert.Equal("Start", Scene);
        Assert.Equal(5, Camera.main.orthographicSize);

        // With the options panel open, even the unlocked Level_1 must not start zooming or change
        // the scene.
        Play("press Options OpenMenu");
        PressZone("Level_1");
        Play("wait 5");
        Assert.Equal("Start", Scene);
        Assert.Equal(5, Camera.main.orthographicSize);
    }

    [Fact]
    public void EndlessMenu_ShowsEachZonesBestScore()
    {
        // The score key is the zone name followed by "score". Level_2 has no stored score, so its
        // label falls back to "0".
        Saved(("Level_1", true), ("Start_Endless", true), ("Level_1_Endless", true), ("Level_1_Endlessscore", 115));
        Launch();
        PressZone("Start_Endless");
        Play("wait 2");
        Assert.Equal("Start_Endless", Scene);
        Assert.Equal("115", Find<TMPro.TMP_Text>("Level_1_Endless_Best").text);
        Assert.Equal("0", Find<TMPro.TMP_Text>("Level_2_Endless_Best").text);
        Assert.Null(Find<TMPro.TMP_Text>("Level_1_Endless_NewRecord"));
    }
}
