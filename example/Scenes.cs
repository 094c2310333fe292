// The scenes that the game loads, built in code with the plainest objects (blank art): only the
// components and fields that the game's scripts read. Values are the scripts' defaults unless a
// job needs another. Sounds are silent clips of a length; particles are kept values.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders for each scene the host registers, called by the engine when a scene loads. Objects
/// made with Make land in the new scene, while Sound, Particles and Thing build prefabs through
/// Engine.CreatePrefab that the game's scripts are handed as fields.
/// </summary>
public static class Scenes
{
    /// <summary>Menu zones and where they sit in world units (1 unit is 192 screen pixels from the
    /// screen's centre, 540 960).</summary>
    public static readonly (string name, float x, float y)[] MenuZones =
    {
        ("Start_Endless", 0, -3.5f), ("Level_1", 0, 3), ("Level_2", 2, 1.5f),
        ("Level_3", 2, -1.5f), ("Level_4", -2, -1.5f), ("Level_5", -2, 1.5f),
    };

    /// <summary>
    /// Only four endless zones, matching Register, which gives an endless scene only to levels 1 to
    /// 4; the positions are the first four of MenuZones without the start button.
    /// </summary>
    public static readonly (string name, float x, float y)[] EndlessZones =
    {
        ("Level_1_Endless", 0, 3), ("Level_2_Endless", 2, 1.5f), ("Level_3_Endless", 2, -1.5f), ("Level_4_Endless", -2, -1.5f),
    };

    public static void Register()
    {
        // Both menus share one builder and differ only in their zone list and the endless flag,
        // which each LevelZone receives.
        Engine.RegisterScene("Start", () => Menu(MenuZones, false));
        Engine.RegisterScene("Start_Endless", () => Menu(EndlessZones, true));
        for (int i = 1; i <= 5; i++)
        {
            // A for loop's variable is one variable shared by every pass, so without this copy
            // each lambda would read its final value 6 when the scene is built later.
            int level = i;
            // Worked: level 3 gives "Level_4", the scene its spark is told to go to next.
            string next = "Level_" + (level + 1);
            // The last level is the traveler's. Stars hurt little in the first level and enough to
            // end a run in the others.
            Engine.RegisterScene("Level_" + level, () => Level(next, level == 5, "Start", level == 1 ? 1 : 10));
            // Endless levels reuse the normal level's next name but return to the endless menu,
            // and always use damage 10.
            if (level < 5)
                Engine.RegisterScene("Level_" + level + "_Endless", () => Level(next, false, "Start_Endless", 10));
        }
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are relative to the parent; with no
    /// parent they are world coordinates.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// A black image whose alpha is the only setting; the options backdrop passes 0.6 and all
    /// others stay opaque.
    /// </summary>
    static Image Picture(string name, Transform parent = null, float alpha = 1)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        image.color = new Color(0, 0, 0, alpha);
        return image;
    }

    /// <summary>
    /// Generic so a caller picks screen text (TextMeshProUGUI) or world text (TextMeshPro); each
    /// gets its own object named as given.
    /// </summary>
    static T Text<T>(string name, Transform parent = null, string text = "") where T : TMP_Text
    {
        T label = Make(name, parent).AddComponent<T>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// One channel at 44100 samples a second, truncated to whole samples: 0.1 s gives 4410 samples
    /// and 120 s gives 5292000.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Returns the prefab object, not its AudioSource; loop is set only for music tracks.
    /// </summary>
    static GameObject Sound(string name, float seconds, bool loop = false)
    {
        GameObject prefab = Engine.CreatePrefab(name);
        AudioSource source = prefab.AddComponent<AudioSource>();
        source.clip = Clip(name, seconds);
        source.loop = loop;
        return prefab;
    }

    static GameObject Particles(string name)
    {
        GameObject prefab = Engine.CreatePrefab(name);
        prefab.AddComponent<ParticleSystem>();
        return prefab;
    }

    /// <summary>
    /// The menu camera sits at z -10 and carries StartManager, which is handed every button, the
    /// fade image and the best-attempt text built here.
    /// </summary>
    static void Menu((string name, float x, float y)[] zones, bool endless)
    {
        Make("Data").AddComponent<DataManager>();
        GameObject camera = Make("MainCamera", null, 0, 0, -10);
        camera.AddComponent<Camera>();
        // The zoom sound is a second component on the camera object; playOnAwake false keeps it
        // silent until a script plays it.
        AudioSource zoom = camera.AddComponent<AudioSource>();
        zoom.clip = Clip("Zoom", 1);
        zoom.playOnAwake = false;
        StartManager menu = camera.AddComponent<StartManager>();
        menu.zoomSound = zoom;
        menu.musicTrack = Sound("MenuMusic", 120, true);
        menu.cameraFade = Picture("Fade");
        menu.bestAttempt = Text<TextMeshProUGUI>("BestAttempt");
        menu.optionsButton = Picture("OptionsButton");
        menu.musicButton = Picture("MusicButton");
        Picture("Muted", menu.musicButton.transform);
        menu.musicButton.gameObject.AddComponent<MusicToggle>();
        menu.vibrateButton = Picture("VibrateButton");
        Picture("Off", menu.vibrateButton.transform);
        menu.vibrateButton.gameObject.AddComponent<VibrateToggle>();
        menu.leaderboardButton = Picture("LeaderboardButton");
        // The trophy sits two levels under the button: LeaderboardButton, then Frame, then Trophy.
        Picture("Trophy", Picture("Frame", menu.leaderboardButton.transform).transform);

        OptionsManager options = Make("Options").AddComponent<OptionsManager>();
        options.optionsBackdrop = Picture("Backdrop", null, 0.6f);
        // Built as a bare object with a RectTransform so the cast to the field's type holds; it
        // has no parent and sits at the origin.
        options.optionsPanel = (RectTransform)new GameObject("OptionsPanel", typeof(RectTransform)).transform;
        // The name must stay "VolumeSlider": Program's slide command finds the Slider by it and
        // then presses the VolumeSlider behaviour's UpdateSlider on the same object.
        GameObject slider = Make("VolumeSlider", options.optionsPanel);
        options.slider = slider.AddComponent<Slider>();
        AudioSource tick = slider.AddComponent<AudioSource>();
        tick.clip = Clip("Tick", 0.1f);
        tick.playOnAwake = false;
        slider.AddComponent<VolumeSlider>().moveSound = tick;

        menu.zones = Make("Zones");
        foreach ((string name, float x, float y) in zones)
        {
            // Zones has no parent and sits at the origin, so x and y are world units; Level_2 at
            // (2, 1.5) is at screen (924, 1248) by 192 pixels a unit.
            GameObject zone = Make(name, menu.zones.transform, x, y);
            LevelZone data = zone.AddComponent<LevelZone>();
            data.sceneName = name;
            data.endlessMode = endless;
            // The tile's 1.2 by 1.2 box reaches 0.6 units, about 115 pixels, each way from the
            // zone's centre.
            data.shader = Make("Tile", zone.transform);
            data.shader.AddComponent<SpriteRenderer>();
            data.shader.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
            // Only endless zones get a best-score text and a "New record!" text, the latter
            // inactive until a script shows it.
            if (endless)
            {
                data.bestScore = Text<TextMeshPro>(name + "_Best", zone.transform);
                data.newRecordText = Text<TextMeshPro>(name + "_NewRecord", zone.transform, "New record!");
                data.newRecordText.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A prefab with particles, a circle collider only when the radius is above zero (WinLine
    /// passes 0 and gets a box instead), the behaviour T, and its own burst and sound prefabs.
    /// </summary>
    static T Thing<T>(string name, float radius) where T : Interactable
    {
        GameObject prefab = Engine.CreatePrefab(name);
        prefab.AddComponent<ParticleSystem>();
        if (radius > 0)
            prefab.AddComponent<CircleCollider2D>().radius = radius;
        T thing = prefab.AddComponent<T>();
        thing.deathParticles = Particles(name + "Burst");
        thing.deathSound = Sound(name + "Sound", 0.5f);
        return thing;
    }

    static void Level(string next, bool traveler, string sceneOnEnd, int starDamage)
    {
        Make("Data").AddComponent<DataManager>();

        GameObject body = Make("Spark");
        body.AddComponent<ParticleSystem>();
        // The traveler variant is stored through the WanderingSpark field type, so every
        // assignment below applies to both.
        WanderingSpark spark = traveler ? body.AddComponent<TravelerSpark>() : body.AddComponent<WanderingSpark>();
        spark.head = Make("Head", body.transform).AddComponent<ParticleSystem>();
        spark.directionIndicator = Make("Indicator", body.transform).AddComponent<FlashingSprite>();
        // The camera is a child of the spark body at z -10, so it moves with the spark.
        Make("MainCamera", body.transform, 0, 0, -10).AddComponent<Camera>();
        spark.deathParticles = Particles("SparkBurst");
        spark.deathSound = Sound("DeathSound", 1);
        spark.hitSound = Sound("HitSound", 0.3f);
        spark.musicTrack = Sound("LevelMusic", 120, true);
        spark.startParticles = Particles("StartParticles");
        spark.sceneOnEnd = sceneOnEnd;
        spark.nextLevelID = next;
        spark.winLineColor = new Gradient();

        spark.matter = Thing<Matter>("Matter", 0.2f).gameObject;
        WinLine win = Thing<WinLine>("WinLine", 0);
        win.winSound = Sound("WinSound", 1);
        win.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(6, 0.3f);
        spark.winLine = win.gameObject;

        Star star = Thing<Star>("Star", 0.2f);
        RedStar redStar = Thing<RedStar>("RedStar", 0.2f);
        PinkStar pinkStar = Thing<PinkStar>("PinkStar", 0.2f);
        ShootingStar shootingStar = Thing<ShootingStar>("ShootingStar", 0.2f);
        // A chained assignment: all four star kinds get the same starDamage, 1 in level 1 and 10
        // elsewhere.
        star.damage = redStar.damage = pinkStar.damage = shootingStar.damage = starDamage;
        Blackhole blackhole = Thing<Blackhole>("Blackhole", 0.4f);
        blackhole.hitSound = Sound("BlackholeHit", 0.2f);
        blackhole.gameObject.AddComponent<SpinningObject>();
        PinkBoost boost = Thing<PinkBoost>("PinkBoost", 0.2f);
        boost.boostSound = Sound("BoostSound", 0.5f);
        // A child collider of radius 0.5 around the boost's own 0.2 carries the GravityBoost and
        // its grab sound.
        GameObject pull = Make("BoostPull", boost.transform);
        pull.AddComponent<CircleCollider2D>().radius = 0.5f;
        pull.AddComponent<GravityBoost>().grabSound = Sound("GrabSound", 0.3f);
        // Entries differ in minDistance and frequencey; the fallback sets only obj, leaving its
        // other fields at their defaults.
        spark.spawns = new[]
        {
            new SpawnData { obj = star.gameObject, minDistance = 0, maxDistance = 500, frequencey = 10 },
            new SpawnData { obj = redStar.gameObject, minDistance = 0, maxDistance = 500, frequencey = 5 },
            new SpawnData { obj = pinkStar.gameObject, minDistance = 50, maxDistance = 500, frequencey = 3 },
            new SpawnData { obj = shootingStar.gameObject, minDistance = 0, maxDistance = 500, frequencey = 3 },
            new SpawnData { obj = blackhole.gameObject, minDistance = 100, maxDistance = 500, frequencey = 1 },
            new SpawnData { obj = Thing<GravityRadius>("GravityRadius", 0.5f).gameObject, minDistance = 0, maxDistance = 500, frequencey = 2 },
            new SpawnData { obj = boost.gameObject, minDistance = 0, maxDistance = 500, frequencey = 1 },
            // The last entry is the fallback.
            new SpawnData { obj = star.gameObject },
        };

        GUIManager gui = Make("GUI").AddComponent<GUIManager>();
        gui.fade = Picture("Fade");
        gui.score = Text<TextMeshPro>("Score");
        gui.hpBar = Picture("HPBar");
        // The HP bar starts empty at fill 0 and gets a child label.
        gui.hpBar.fillAmount = 0;
        Text<TextMeshProUGUI>("HPLabel", gui.hpBar.transform);
    }
}
