/*
 * Plays the game's levels from start to finish. Each test launches the Start scene, sometimes
 * after writing a save that unlocks later levels, then presses a menu zone. It then moves the
 * pointer and waits through the example host, and checks what the scene holds and what was
 * printed. Hazards are often copied from the spark's spawn table and placed right next to it, so
 * each effect can be seen on its own. Pointer positions are pixels on the 1080 by 1920 screen: 540
 * 960 is the camera's centre, and an orthographic size of 5 gives 192 pixels per world unit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void Play_IntroFlashesThenFades_HudFills_SparkFollowsThePointer_AndThingsSpawnAheadAndGo()
    {
        Launch();
        PressZone("Level_1");
        Play("mouse 540 960", "wait 60");
        SpriteRenderer indicator = Find<SpriteRenderer>("Indicator");
        Assert.True(indicator.color.a > 0);
        Assert.NotNull(Find<ParticleSystem>("StartParticles(Clone)"));

        Play("wait 120");
        Assert.True(indicator.color.a <= 0);
        Assert.True(Find<Image>("Fade").color.a <= 0);
        Assert.InRange(Find<Image>("HPBar").fillAmount, 0.5f, 0.52f);
        Assert.Equal("50%", Find<TMPro.TMP_Text>("HPLabel").text);

        // A pointer at y 100 is (100 − 960) × 5 / 960 ≈ 4.5 units below the camera's centre, so
        // the spark is steered downward and is expected below y −3.
        Play("mouse 540 100", "wait 60");
        Assert.True(Spark.transform.position.y < -3);
        int score = int.Parse(Find<TMPro.TMP_Text>("Score").text);
        Assert.InRange(score, 490, 497);
        Interactable first = Object.FindObjectsOfType<Interactable>().First();
        Assert.True(first.transform.position.y < 0);

        Play("wait 240");
        // Checked with == rather than Assert.Null, because the stub's operator makes a destroyed
        // object equal null while the reference itself is still held.
        Assert.True(first == null);
        Assert.True(Spark.DistanceAsPercentage() > 0.05f);
    }

    [Fact]
    public void Spawns_ComeFromEntriesWhoseWindowHoldsTheDistanceCovered_ElseFromTheLastEntry()
    {
        Launch();
        EnterLevel("Level_1");
        SpawnData[] level = Spark.spawns;
        // The first entry's window closes at 5, and the second's opens at 100. The third covers 0
        // to 500 with frequencey 0. The test expects the Star first, then the PinkStar from the
        // last entry, and never the blackhole.
        Spark.spawns = new[]
        {
            new SpawnData { obj = level[0].obj, minDistance = 0, maxDistance = 5, frequencey = 1 },
            new SpawnData { obj = level[4].obj, minDistance = 100, maxDistance = 200, frequencey = 100 },
            new SpawnData { obj = level[2].obj, minDistance = 0, maxDistance = 500, frequencey = 0 },
        };
        Play("mouse 540 100");
        System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
        // AddRange takes each name before the next one is tested, so two copies in the same batch
        // are also recorded once, in the order they were first seen.
        for (int i = 0; i < 40; i++)
        {
            Play("wait 5");
            seen.AddRange(Object.FindObjectsOfType<Star>().Select(o => o.name).Where(n => !seen.Contains(n)));
        }
        Assert.Equal(new[] { "Star(Clone)", "PinkStar(Clone)" }, seen);
        Assert.Empty(Object.FindObjectsOfType<Blackhole>());
    }

    [Fact]
    public void Matter_GrowsHp_UpToMaxHp()
    {
        Launch();
        EnterLevel("Level_1");
        Place(Spark.matter);
        Play("wait 2");
        Assert.Equal(100 + Spark.matter.GetComponent<Matter>().density, Spark.GetHP());

        Place(Spark.matter).GetComponent<Matter>().SetDensity(500);
        Play("wait 2");
        Assert.Equal(Spark.maxHP, Spark.GetHP());
        Assert.Equal("100%", Find<TMPro.TMP_Text>("HPLabel").text);
    }

    [Fact]
    public void Stars_DamageOnce_ShakingTheCamera_WithASoundThatRemovesItself()
    {
        // Level_2 can be pressed only when it is unlocked, so the save is written before Launch.
        Saved(("Level_1", true), ("Start_Endless", true), ("Level_2", true));
        Launch();
        EnterLevel("Level_2");
        Transform camera = Camera.main.transform;
        Place(Spark.spawns[1].obj);
        Play("wait 1");
        // (0, 0, −10) is the camera's resting local position. Any other value just after the hit
        // is taken as the shake; the same value after the wait shows the shake has ended.
        Assert.NotEqual(new Vector3(0, 0, -10), camera.localPosition);
        Assert.NotNull(Find<AudioSource>("HitSound(Clone)"));
        Assert.Contains("device: vibrate", output.ToString());

        Play("wait 20");
        // One star hit costs 10 of the spark's 100 HP, and only once over the 21 waits.
        Assert.Equal(90, Spark.GetHP());
        Assert.Equal(new Vector3(0, 0, -10), camera.localPosition);
        Assert.Null(Find<AudioSource>("HitSound(Clone)"));
    }

    [Fact]
    public void Blackhole_HitsOncePerRate()
    {
        Launch();
        EnterLevel("Level_1");
        Place(Spark.spawns[4].obj);
        Play("wait 6");
        // Each hit takes 5 HP: one within the first 6 waits and a second within the next 6.
        Assert.Equal(95, Spark.GetHP());
        Play("wait 6");
        Assert.Equal(90, Spark.GetHP());
    }

    [Fact]
    public void Gravity_PullsTheSpark_AndABoostLaunchesItWhenTheBoostIsLeftBehind()
    {
        Launch();
        EnterLevel("Level_1");
        // The well sits 0.6 units to the right of the spark, and the spark is expected to move
        // more than 0.1 toward it. The Destroy below is queued and takes effect at the end of the
        // frame.
        GameObject well = Place(Spark.spawns[5].obj, 0.6f);
        Play("wait 10");
        Assert.True(Spark.transform.position.x > 0.1f);
        Object.Destroy(well);

        Vector3 start = Spark.transform.position;
        // The boost sits 0.6 units below. After the grab sound, steering toward y 100 leaves it
        // behind, and the launch must carry the spark more than 20 units down from its start.
        Place(Spark.spawns[6].obj, 0, -0.6f);
        Play("wait 2");
        Assert.Contains("GrabSound(Clone) plays", output.ToString());
        Play("mouse 540 100", "wait 100");
        Assert.Contains("BoostSound(Clone) plays", output.ToString());
        Assert.True(start.y - Spark.transform.position.y > 20);
    }

    [Fact]
    public void AShootingStarFliesAtTheSpark_AndASpinningObjectTurns()
    {
        Launch();
        EnterLevel("Level_1");
        Transform star = Place(Spark.spawns[3].obj, 0, 1.5f).transform;
        Transform hole = Place(Spark.spawns[4].obj, 1.5f).transform;
        Quaternion turn = hole.rotation;
        Play("wait 10");
        Assert.True(star.position.y < 1.5f);
        // Only the z components of the two rotations are compared.
        Assert.NotEqual(turn.z, hole.rotation.z);
    }

    [Fact]
    public void Win_AtTheGoalsLine_UnlocksTheNextLevelAndItsEndless_AndFadesToTheMenu()
    {
        Launch();
        // A goal distance of 12 lets the downward run below reach the goal within its waits.
        Find<LevelZone>("Level_1").levelDistance = 12;
        EnterLevel("Level_1");
        Play("mouse 540 100", "wait 240");
        Assert.Contains("WinSound(Clone) plays", output.ToString());
        Play("wait 200");
        Assert.Equal("Start", Scene);
        Assert.True(DataManager.LevelUnlocked("Level_2"));
        Assert.True(DataManager.LevelUnlocked("Level_1_Endless"));
    }

    [Fact]
    public void Death_OnTheFurthestLevel_SavesTheBestDistance_HidesTheHud_AndFadesToTheMenu()
    {
        Launch();
        EnterLevel("Level_1");
        Play("mouse 540 100", "wait 30", "mouse 540 960");
        Place(Spark.spawns[4].obj);
        Play("wait 200");
        Assert.Null(Find<TMPro.TMP_Text>("Score"));
        int covered = DataManager.GetBestDistance();
        Assert.InRange(covered, 1, 10);
        Play("wait 200");
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void Death_OnALevelBehindTheFurthest_KeepsTheBestDistance()
    {
        // Level_2 already reached makes Level_1 a level behind the furthest, and the saved best of
        // 3 must survive the death.
        Saved(("Level_1", true), ("Start_Endless", true), ("Level_2", true), ("Best_Distance", 3));
        Launch();
        EnterLevel("Level_1");
        Play("mouse 540 100", "wait 60", "mouse 540 960");
        Place(Spark.spawns[4].obj);
        Play("wait 200");
        Assert.False(Spark.IsAlive());
        Assert.Equal(3, DataManager.GetBestDistance());
    }

    [Fact]
    public void EndlessDeath_SavesTheRecord_ReportsIt_ShowsNewRecord_AndShowsTheAd()
    {
        Saved(("Level_1", true), ("Start_Endless", true), ("Level_1_Endless", true));
        Launch();
        PressZone("Start_Endless");
        // Reseeded after the menu press, so the random draws made while entering the endless level
        // are the same on every run.
        Random.InitState(2);
        // A dy of −60 presses 60 pixels, about 0.31 units, below the zone's centre.
        EnterLevel("Level_1_Endless", -60);
        Assert.Contains("log: Playing ad", output.ToString());
        Play("mouse 540 1800", "wait 30", "mouse 540 960");
        Place(Spark.spawns[4].obj);
        Play("wait 400");
        Assert.Equal("Start_Endless", Scene);
        int record = DataManager.GetBestScore("Level_1_Endless");
        Assert.InRange(record, 1, 10);
        Assert.Contains("social: score " + record + " reported to Level_1_Endless", output.ToString());
        Assert.Contains("ads: showing video", output.ToString());
        Assert.Equal(record.ToString(), Find<TMPro.TMP_Text>("Level_1_Endless_Best").text);
        Assert.NotNull(Find<TMPro.TMP_Text>("Level_1_Endless_NewRecord"));
    }

    [Fact]
    public void RestartLevel_FadesAndReloadsTheScene()
    {
        Launch();
        EnterLevel("Level_1");
        Spark before = Spark;
        // The old spark compares equal to null once destroyed, and a new one is found after the
        // scene reloads.
        Play("press GUI RestartLevel", "wait 62");
        Assert.Equal("Level_1", Scene);
        Assert.True(before == null);
        Assert.NotNull(Spark);
    }

    [Fact]
    public void Traveler_AdvancesAlongXByItself_WhileThePointerSteers()
    {
        Saved(("Level_1", true), ("Start_Endless", true), ("Level_5", true));
        Launch();
        EnterLevel("Level_5");
        Assert.IsType<TravelerSpark>(Spark);
        Vector3 start = Spark.transform.position;
        // A pointer at y 1500 is (1500 − 960) × 5 / 960 ≈ 2.8 units above centre. It has no x
        // offset, so the more-than-7 gain along x comes from the spark itself.
        Play("mouse 540 1500", "wait 60");
        Assert.True(Spark.transform.position.x - start.x > 7);
        Assert.True(Spark.transform.position.y > start.y + 0.5f);

        // Level_5 heads down and right; steering up takes the spark off course and the indicator shows.
        Play("mouse 540 1900", "wait 30");
        Assert.True(Find<SpriteRenderer>("Indicator").color.a > 0);
    }
}
