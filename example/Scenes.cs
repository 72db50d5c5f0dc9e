// The host's part: the build list, and the scenes and prefabs that the engine's scene files would
// hold, built in code from the game's own classes. Sprites are blank placeholders.
using System.Linq;
using FMODUnity;
using NavMeshPlus.Components;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    static GameObject valiant, runner, guardian, queen, melee, dandelion, floor, projectile, fakeAttack, dust;

    /// <summary>Registers 0 MainMenu, 1 Level1, 2 Level2 and makes the prefabs.</summary>
    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("Level1", () => Level(1));
        Engine.AddScene("Level2", () => Level(2));

        projectile = Make("Projectile");
        projectile.AddComponent<ProjectileScript>();
        projectile.AddComponent<Rigidbody2D>();
        Circle(projectile, 0.1f, true);
        fakeAttack = Make("FakeAttack");
        fakeAttack.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "FakeAttack" };
        dust = Make("Dust");
        dust.AddComponent<DestroyInTime>().TimeToDestroy = 1;

        valiant = Enemy("Valiant", global::Enemy.BehaviourType.Valiant, 3, 1);
        runner = Enemy("Runner", global::Enemy.BehaviourType.Runner, 1, 1.5f);
        guardian = Enemy("Guardian", global::Enemy.BehaviourType.Guardian, 3, 0.8f);
        queen = Enemy("Queen", global::Enemy.BehaviourType.Valiant, 4, 0.6f);
        var corrosion = Make("Corrosion", queen.transform);
        corrosion.AddComponent<QueenCorrosion>();
        Circle(corrosion, 2.5f, true);

        melee = Plant("Melee", out var ally);
        ally.AddComponent<MeleeAlly>().With("particleDust", dust);
        Circle(ally, 1.3f, true);
        Make("Spikes", ally.transform).AddComponent<Animator>();

        dandelion = Plant("Dandelion", out ally);
        dandelion.AddComponent<DandelionAnimationGestor>();
        var animator = dandelion.GetComponent<Animator>();
        animator.AddEvent("Shoot", "Shoot", 0.3f);
        animator.AddEvent("", "GrowSound", 0.1f);
        ally.AddComponent<Sight>().With("targetTags", new[] { "Enemy" });
        ally.AddComponent<RangeAlly>().With("anim", animator).With("Projectile", projectile).With("FakeAttack", fakeAttack)
            .With("ShootPoint", Make("ShootPoint", ally.transform, 0, 0.5f).transform).With("spr", dandelion.GetComponent<SpriteRenderer>());

        floor = Plant("Floor", out ally);
        ally.AddComponent<FloorAlly>();
        Circle(ally, 1.3f, true);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.transform.position = (parent ? parent.position : Vector3.zero) + new Vector3(x, y, 0);
        return g;
    }

    static void Circle(GameObject g, float radius, bool trigger = false)
    {
        var c = g.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
    }

    static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        var button = Make(name, parent.transform).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Slider Slider(string name, GameObject parent) => Make(name, parent.transform).AddComponent<Slider>();

    static GameObject Enemy(string name, Enemy.BehaviourType kind, float life, float speed)
    {
        var root = Make(name, tag: "Enemy");
        var sprite = Make("Sprite", root.transform);
        sprite.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        var animator = sprite.AddComponent<Animator>();
        animator.AddEvent("Attack", "CallAttack", 1);
        sprite.AddComponent<EnemyAnimationGestor>();
        root.AddComponent<NavMeshAgent>().speed = speed;
        root.AddComponent<Enemy>().With("animator", animator).behaviourType = kind;
        root.GetComponent<NavigateToTransform>().With("animator", animator);
        root.AddComponent<Sight>();
        root.AddComponent<TargetWithLifeThatNotifies>().Life = life;
        Circle(root, 0.5f);
        return root;
    }

    static GameObject Plant(string name, out GameObject ally)
    {
        var root = Make(name, tag: "Plant");
        Circle(root, 0.25f);
        root.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        root.AddComponent<Animator>();
        ally = Make(name + "Ally", root.transform);
        ally.AddComponent<TargetAlly>().Life = 3;
        return root;
    }

    static void MainMenu()
    {
        Make("Music").AddComponent<SonidoInicio>().musicEvent = new EventReference { Path = "event:/Music/Menu" };
        Make("EventSystem").AddComponent<DontDestroyOnLoad>();
        var canvas = Make("Canvas");
        var main = Make("MainPanel", canvas.transform);
        var settings = Make("SettingsPanel", canvas.transform);
        var levels = Make("LevelPanel", canvas.transform);

        var panel = main.AddComponent<ButtonPanel>().With("SettingsPanel", settings).With("LevelPanel", levels);
        Button("Start", main, panel.StartButtonPressed).gameObject.AddComponent<pressButton>().ButtonToPress = "return";
        Button("Settings", main, panel.SettingsButtonPressed);
        Button("Levels", main, panel.LevelSelectionButtonPressed);

        var audio = settings.AddComponent<AudioManager>().With("MainPanel", main);
        var fmod = settings.AddComponent<SettingsFmod>();
        var onEnable = settings.AddComponent<OnEnableAudioManager>();
        audio.masterMixer = new AudioMixer { name = "Mixer" };
        fmod.sliderMaster = onEnable.sliderMaster = Slider("Master", settings);
        fmod.sliderMusic = onEnable.sliderMusic = audio.sliderMusic = Slider("Music", settings);
        fmod.sliderEffects = onEnable.sliderEffects = audio.sliderEffects = Slider("Effects", settings);
        fmod.sliderMaster.onValueChanged.AddListener(fmod.SetMasterVolume);
        fmod.sliderMusic.onValueChanged.AddListener(fmod.SetMusicVolume);
        fmod.sliderMusic.onValueChanged.AddListener(audio.SetMusicVolume);
        fmod.sliderEffects.onValueChanged.AddListener(fmod.SetEffectsVolume);
        fmod.sliderEffects.onValueChanged.AddListener(audio.SetEffectsVolume);
        var video = Make("Video", settings.transform).AddComponent<OnEnableVideoManager>();
        video.dropScreen = Make("Screen", video.transform).AddComponent<TMP_Dropdown>();
        video.dropQuality = Make("Quality", video.transform).AddComponent<TMP_Dropdown>();
        video.dropResolution = Make("Resolution", video.transform).AddComponent<TMP_Dropdown>();
        Button("SettingsBack", settings, audio.DisableAudioPanel);

        levels.SetActive(false);
        levels.AddComponent<OnEnableLevelSelectorPanel>();
        Button("Level1", levels, panel.StartButtonPressed);
        var level2 = Button("Level2", levels, () => SceneManager.LoadScene("Level2")).gameObject;
        level2.AddComponent<EventTrigger>();
        level2.AddComponent<CheckLevelAvaiable>();
        Button("LevelsBack", levels, () => { levels.SetActive(false); main.SetActive(true); });
    }

    static void Level(int level)
    {
        var grid = Make("Grid").AddComponent<Grid>();
        grid.cellSize = new Vector3(1, 0.5f, 0);
        grid.cellLayout = GridLayout.CellLayout.Isometric;
        var navMesh = Make("NavMesh");
        navMesh.AddComponent<NavMeshSurface>().navMeshData = new NavMeshData();
        navMesh.AddComponent<NavmeshUpdate>();

        var tower = Make("Tower", tag: "Tower");
        var towerLife = tower.AddComponent<TargetWithLife>();
        towerLife.Life = 10;
        Circle(tower, 0.8f);
        Make("TowerLeft", tower.transform, -0.8f);
        Make("TowerRight", tower.transform, 0.8f);
        Circle(Make("Borders", null, 0, -4, "Borders"), 0.5f);

        var spot = Make("PlantSpot");
        spot.AddComponent<SpriteRenderer>();
        spot.SetActive(false);
        var player = Make("Player", null, 0, -1.75f, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>().AddEvent("Velocity", "Footstep", 0.4f);
        Circle(player, 0.3f);
        var bar = Make("Bar", player.transform, 0, 1);
        Make("Fill", bar.transform).AddComponent<SpriteRenderer>();
        bar.AddComponent<Bar>();
        var plants = new[] { (melee, 2f), (dandelion, 3f), (floor, 1f) }
            .Select(p => new CharacterController2D.Plant { plant = p.Item1, cost = p.Item2 }).ToArray();
        player.AddComponent<CharacterController2D>().With("plants", plants).With("plant_spot", spot).With("atk_cost", 1f)
            .With("energyParticles", Make("Energy", player.transform).AddComponent<ParticleSystem>())
            .With("carriedItem", Make("Seed", player.transform));

        var camera = Make("Camera", null, 0, -1.75f, "MainCamera");
        camera.transform.position += new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMove>().smoothing = 0.1f;

        var ui = Make("UI");
        var options = Make("Options", ui.transform);
        for (int i = 0; i < plants.Length; i++) Make("Icon", Make("Option" + i, options.transform, i).transform).AddComponent<Image>();
        var mana = Make("ManaBar", ui.transform);
        mana.AddComponent<Image>();
        ui.AddComponent<UI>().With("panel", options).With("selector", Make("Selector", ui.transform))
            .With("mana_bar", mana).With("ability_cooldown", Make("Cooldown", ui.transform));
        var health = Make("TowerHealth", ui.transform).AddComponent<HealthBarTower>();
        health.healthBarImage = health.gameObject.AddComponent<Image>();
        health.target = towerLife;

        var pause = Make("Pause");
        var pausePanel = Make("PausePanel", pause.transform);
        var pausePanel2 = Make("PausePanel2", pause.transform);
        pausePanel.SetActive(false);
        pausePanel2.SetActive(false);
        var control = pause.AddComponent<PauseControl>().With("PausePanel", pausePanel).With("PausePanel2", pausePanel2);
        Button("Pause", pause, control.PressPause);
        Button("Resume", pausePanel, control.PressPause);
        Button("Reload", pausePanel, control.Reload);
        Button("Menu", pausePanel, control.MainMenu);

        // Made before the RoundsManager, so that it hears the first OnRoundFinished.
        if (level == 1)
        {
            var tutorial = Make("Tutorial").AddComponent<TutorialPanelGestor>();
            var panels = new GameObject[2];
            for (int i = 0; i < panels.Length; i++)
            {
                int index = i;
                panels[i] = Make("TutorialPanel" + i, tutorial.transform);
                Button("Close" + i, panels[i], () => tutorial.DeactivatePanel(index));
            }
            tutorial.With("TutorialPanels", panels);
        }

        var manager = Make("RoundsManager");
        var rounds = manager.AddComponent<RoundsManager>().With("TimeBetweenRounds", 3f);
        rounds.musicEvent = new EventReference { Path = "event:/Music/Level" };
        rounds.SpawnPoints = new[] { ("Top", 0, 5), ("Bot", 0, -5), ("Right", 7, 0), ("Left", -7, 0) }
            .Select(s => Make(s.Item1, manager.transform, s.Item2, s.Item3).transform).ToArray();
        var Top = EnemySpawnInfo.Path.Top; var Bot = EnemySpawnInfo.Path.Bot;
        var Right = EnemySpawnInfo.Path.Right; var Left = EnemySpawnInfo.Path.Left;
        var waves = level == 1
            ? new[] { new[] { new[] { (valiant, Right, 0f) } },
                      new[] { new[] { (runner, Top, 0f) }, new[] { (guardian, Left, 0f) } },
                      new[] { new[] { (valiant, Bot, 0f), (runner, Right, 1f) } } }
            : new[] { new[] { new[] { (queen, Right, 0f) } },
                      new[] { new[] { (guardian, Top, 0f), (valiant, Left, 1f) } },
                      new[] { new[] { (runner, Bot, 0f), (queen, Left, 1f) } } };
        for (int r = 0; r < waves.Length; r++)
        {
            var round = Make("Round" + r, manager.transform);
            round.AddComponent<Round>();
            for (int w = 0; w < waves[r].Length; w++)
                Make("Wave" + w, round.transform).AddComponent<Wave>().Enemies = waves[r][w]
                    .Select(e => new EnemySpawnInfo { enemyGO = e.Item1, spawnPoint = e.Item2, time = e.Item3 }).ToArray();
        }
    }
}
