// The game's scenes, built in code in place of scene files, in build order: Menu, Tutorial, Map 1
// to Map 5, Boss and End. Tutorial, maps and Boss share the arena. Art is blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each Build method runs inside Engine.LoadNow, after every object of the previous scene is
/// destroyed; Awake and OnEnable are held back until it returns, so fields can be wired in any
/// order within one Build method.
/// </summary>
public static class Scenes
{
    // what the arena made for the scene being built
    static GameObject player, ui, templates, enemies, enemyBullets;
    /// <summary>
    /// BuildArena makes one fade and hands the same Image to player, pause menu, level and
    /// teleporter, so each of them holds a field pointing at one shared object.
    /// </summary>
    static Image transition;
    static HUD hud;
    /// <summary>
    /// Index is tier minus one: tiers[0] holds the Level1EnemyController template and tiers[4] the
    /// Level5 one. BuildArena fills this array, so Spawner must not be called before it.
    /// </summary>
    static GameObject[] tiers;

    /// <summary>
    /// The order of these calls is the build index. Host.Start's LoadScene(0) builds Menu, and each
    /// map lambda captures its own number, so "Map 3" builds with mapNumber 3.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("Tutorial", BuildTutorial);
        Engine.AddScene("Map 1", () => BuildMap(1));
        Engine.AddScene("Map 2", () => BuildMap(2));
        Engine.AddScene("Map 3", () => BuildMap(3));
        Engine.AddScene("Map 4", () => BuildMap(4));
        Engine.AddScene("Map 5", () => BuildMap(5));
        Engine.AddScene("Boss", BuildBoss);
        Engine.AddScene("End", BuildEnd);
    }

    /// <summary>
    /// The tag is set in the initializer. With active false, an object built during a scene load is
    /// not woken when the load ends, because Engine.Wake skips whatever is not active in the
    /// hierarchy, and the same holds for everything made under it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent?.transform;
        obj.transform.position = new Vector3(x, y, z);
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// Gives back the object rather than the collider, so calls chain as
    /// Box(Make(...)).AddComponent&lt;...&gt;(). With the default trigger false the box is solid;
    /// the effects, checkpoints, zones and pickups pass true.
    /// </summary>
    static GameObject Box(GameObject obj, float x, float y, float z, bool trigger = false)
    {
        var box = obj.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return obj;
    }

    /// <summary>
    /// The Text sits on a child object of its own, named name, so Host reports it as Parent/Name.
    /// </summary>
    static Text Text(string name, GameObject parent, string text = "")
    {
        var component = Make(name, parent).AddComponent<Text>();
        component.text = text;
        return component;
    }

    /// <summary>
    /// With no onClick, no listener is added. The stat Plus and Minus buttons are made this way.
    /// </summary>
    static Button Button(string name, GameObject parent, UnityAction onClick = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Only maxValue is set; value and minValue keep whatever the Slider component starts with.
    /// </summary>
    static Slider Slider(string name, GameObject parent, float maxValue)
    {
        var slider = Make(name, parent).AddComponent<Slider>();
        slider.maxValue = maxValue;
        return slider;
    }

    /// <summary>
    /// Each scene that calls this gets a new root object. FadeComplete is registered under the
    /// FadeOut event on the Animator before SceneTransition is given that Animator, and callers
    /// store the Image from the same object as their sceneTransition.
    /// </summary>
    static Image Transition()
    {
        var obj = Make("SceneTransition");
        var animator = obj.AddComponent<Animator>();
        animator.AddEvent("FadeOut", "FadeComplete");
        obj.AddComponent<SceneTransition>().animator = animator;
        return obj.AddComponent<Image>();
    }

    /// <summary>
    /// Effects are parented under templates, which is inactive, so they stay unwoken. size is the
    /// edge of a cubic trigger: Explosion is 6, Blast and Vortex are 10. Only Vortex overrides the
    /// 0.5 s duration, with 3.
    /// </summary>
    static ParticleSystem Effect(string name, string tag, float size, float duration = 0.5f)
    {
        var effect = Box(Make(name, templates, tag: tag), size, size, size, true).AddComponent<ParticleSystem>();
        effect.duration = duration;
        return effect;
    }

    /// <summary>
    /// The menu does not call BuildArena, so player, ui, hud and tiers are not set for this scene.
    /// </summary>
    static void BuildMenu()
    {
        var main = Make("MainMenu").AddComponent<MainMenu>();
        main.sceneTransition = Transition();
        // The reminder starts inactive, so its text and both of its buttons start hidden with it.
        main.tutorialReminderBox = Make("TutorialReminder", main.gameObject, active: false);
        Text("Reminder", main.tutorialReminderBox, "new here? the tutorial shows you how to play");
        // The reminder's Play passes false, while the main Play button below passes true.
        Button("Reminder Play", main.tutorialReminderBox, () => main.Play(false));
        Button("Reminder Tutorial", main.tutorialReminderBox, main.Tutorial);
        Button("Play", main.gameObject, () => main.Play(true));
        Button("Tutorial", main.gameObject, main.Tutorial);
        Button("Delete", main.gameObject, main.DeleteSaveData);
        Button("Quit", main.gameObject, main.Quit);

        var audio = Make("Audio");
        var volume = audio.AddComponent<VolumeController>();
        // The three sliders run from 0 to 1, and each one's onValueChanged forwards the new value
        // to the matching setter of the VolumeController on this same Audio object.
        var sliders = audio.AddComponent<VolumeSliderController>();
        (sliders.masterVolumeSlider = Slider("Master", audio, 1)).onValueChanged.AddListener(volume.SetMasterVolume);
        (sliders.musicVolumeSlider = Slider("Music", audio, 1)).onValueChanged.AddListener(volume.SetMusicVolume);
        (sliders.soundVolumeSlider = Slider("Sound", audio, 1)).onValueChanged.AddListener(volume.SetSoundVolume);
        var music = Make("Music Player");
        music.AddComponent<AudioSource>().loop = true;
        music.AddComponent<ManualVolumeAdjuster>().playOnStart = true;

        var camera = Make("Menu Camera", y: 10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AutoRotateCameraController>();
        camera.AddComponent<Pixelate>().effectMaterial = new Material();
    }

    /// <summary>Ground, player, camera, UI, scene transition and the templates they throw.</summary>
    static void BuildArena()
    {
        // The transition, the templates root and the ground are made first, because the player,
        // the menus and the effects below refer to them.
        transition = Transition();
        Make("Audio").AddComponent<VolumeController>();
        // Everything parented here inherits the inactive state, so bullets, bombs, effects and
        // enemy templates stay asleep and hidden.
        templates = Make("Templates", active: false);
        // A 1-high box centred at y -0.5 has its top face at y 0. The player below, 1 high and
        // centred at 0.5, therefore starts standing on it.
        Box(Make("Ground", y: -0.5f, tag: "Ground or Obstacle"), 200, 1, 200);

        player = Box(Make("Player", y: 0.5f, tag: "Player"), 1, 1, 1);
        player.layer = 9;
        var control = player.AddComponent<PlayerControl>();
        player.AddComponent<Rigidbody>().drag = 1;
        player.AddComponent<MeshFilter>();
        player.AddComponent<AudioSource>();
        // The shield is a child placed at y 0.5.
        control.shield = Make("Shield", player, y: 0.5f);
        control.shield.AddComponent<PlayerShieldControl>();
        control.shield.AddComponent<MeshRenderer>();
        control.shield.AddComponent<MeshFilter>();
        control.bombRangeDisplay = Make("BombRange", player, y: 0.5f, active: false);
        control.bulletParent = Make("Bullets");
        control.sceneTransition = transition;
        control.singleShotMesh = new Mesh();
        control.scatterShotMesh = new Mesh();
        control.rapidShotMesh = new Mesh();
        control.explosiveShotMesh = new Mesh();
        control.powerShotMesh = new Mesh();

        // The starting position (0, 30, -20) equals the follow offset set below, measured from the
        // origin near which the player starts.
        var camera = Make("Main Camera", y: 30, z: -20);
        control.mainCam = camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraController>();
        follow.followMe = player.transform;
        follow.orbitOffset = new Vector3(0, 30, -20);

        // The player's bullet is a trigger with gravity off, so it flies straight and does not
        // collide as a solid.
        control.bullet = Box(Make("Bullet", templates, tag: "Bullet"), 0.5f, 0.5f, 0.5f, true);
        control.bullet.AddComponent<Rigidbody>().useGravity = false;
        control.bullet.AddComponent<BulletControl>().explosion = Effect("Explosion", "Explosion", 6);
        control.bombObject = Box(Make("Bomb", templates), 0.5f, 0.5f, 0.5f);
        control.bombObject.AddComponent<Rigidbody>();
        var bomb = control.bombObject.AddComponent<BombControl>();
        bomb.explosion = Effect("Blast", "Bomb", 10);
        bomb.vortex = Effect("Vortex", "Untagged", 10, 3);
        bomb.vortex.gameObject.AddComponent<VortexControl>();

        // Menu and HUD share the one UI object and both get the same player.
        ui = Make("UI");
        var menu = ui.AddComponent<Menu>();
        hud = ui.AddComponent<HUD>();
        menu.player = hud.player = player;
        menu.sceneTransition = transition;
        // The pause screen starts inactive. Inside it, PausePanel is active while ShopMenu and
        // StatMenu are not, so showing the screen shows only the pause panel.
        menu.menu = Make("PauseScreen", ui, active: false);
        var pausePanel = menu.pauseMenu = Make("PausePanel", menu.menu);
        var shopMenu = menu.shopMenu = Make("ShopMenu", menu.menu, active: false);
        var statMenu = menu.statUpgradeMenu = Make("StatMenu", menu.menu, active: false);
        Text("Title", pausePanel, "Paused");
        Button("Resume", pausePanel, menu.Resume);
        Button("Main Menu", pausePanel, menu.MainMenu);
        // Shop and Stats only swap which panel is active; Menu gets no call.
        Button("Shop", pausePanel, () => { pausePanel.SetActive(false); shopMenu.SetActive(true); });
        Button("Stats", pausePanel, () => { pausePanel.SetActive(false); statMenu.SetActive(true); });
        // A C# foreach variable is fresh in each pass, so each Back button closes its own panel,
        // shop or stats, and reopens the pause panel.
        foreach (var panel in new[] { shopMenu, statMenu }) Button("Back", panel, () => { panel.SetActive(false); pausePanel.SetActive(true); });

        menu.shopPanel = Make("ShopPanel", shopMenu);
        Text("ItemText", menu.shopPanel);
        Text("PriceText", menu.shopPanel);
        // Switch and Buy each get a child named "Text", and the name repeats, so Host can address
        // them as "Switch/Text" and "Buy/Text". Only Switch's starts with "Ability".
        Text("Text", (menu.shopSwitchButton = Button("Switch", shopMenu)).gameObject, "Ability");
        Text("Text", (menu.buyButton = Button("Buy", shopMenu)).gameObject);
        Button("Next", shopMenu, () => menu.CycleShop(1));
        Button("Previous", shopMenu, () => menu.CycleShop(-1));
        menu.shopBackgroundIcon = Make("ShopIcon", shopMenu).AddComponent<Image>();
        // One blank sprite per entry of ShotType.shotTypes and of AbilityType.abilityTypes, so
        // each icon array has the same length as its list.
        menu.weaponIcons = ShotType.shotTypes.Select(s => new Sprite()).ToArray();
        menu.abilityIcons = AbilityType.abilityTypes.Select(a => new Sprite()).ToArray();

        menu.statPointsText = Text("StatPoints", statMenu);
        menu.statPriceText = Text("StatPrice", statMenu);
        // Makes one StatUpgradeMenu per Stat value, named after it, each holding Plus, Minus and a
        // 0 to 75 slider. These names repeat across stats, so a command like "click Plus" reaches
        // whichever one is found first, while "Name/Plus" picks the stat.
        foreach (Stat stat in Enum.GetValues(typeof(Stat)))
        {
            var upgrade = Make(stat.ToString(), statMenu).AddComponent<StatUpgradeMenu>();
            upgrade.stat = stat;
            upgrade.player = player;
            Button("Plus", upgrade.gameObject);
            Button("Minus", upgrade.gameObject);
            Slider("Slider", upgrade.gameObject, 75);
        }

        menu.announcementPanel = Make("Announcement", ui, active: false);
        Text("LevelText", menu.announcementPanel);
        Text("ObjectiveText", menu.announcementPanel);

        hud.crosshairTexture = new Texture2D(32, 32);
        hud.scoreTextBox = Text("Score", ui).gameObject;
        hud.abilityIcon = Make("AbilityIcon", ui).AddComponent<Image>();
        // HP runs from 0 to 25 and progress from 0 to 1.
        hud.hpBar = Slider("HP", ui, 25);
        hud.progressBar = Slider("Progress", ui, 1);

        // Enemies and EnemyBullets are active roots that spawners and the boss use as parents.
        enemies = Make("Enemies");
        enemyBullets = Make("EnemyBullets");
        var enemyBullet = Box(Make("EnemyBullet", templates), 0.5f, 0.5f, 0.5f, true);
        enemyBullet.AddComponent<Rigidbody>().useGravity = false;
        enemyBullet.AddComponent<EnemyBulletController>();
        // The five templates are made in tier order, matching the index rule of the tiers field.
        tiers = new[] { Enemy<Level1EnemyController>(1), Enemy<Level2EnemyController>(2), Enemy<Level3EnemyController>(3), Enemy<Level4EnemyController>(4), Enemy<Level5EnemyController>(5) };
        // Tiers 2, 3 and 5 get a child Shield and tiers 1 and 4 do not. Tiers 3 and 5 share the
        // enemy bullet template.
        tiers[1].GetComponent<Level2EnemyController>().sheild = Make("Shield", tiers[1]);
        var tier3 = tiers[2].GetComponent<Level3EnemyController>();
        tier3.sheild = Make("Shield", tiers[2]);
        tier3.bullet = enemyBullet;
        var tier4 = tiers[3].GetComponent<Level4EnemyController>();
        // Tier 4 is given a speed of 6 and a radius of 2, plus its own 4-wide explosion effect.
        tier4.moveSpeed = 6;
        tier4.boomRadius = 2;
        tier4.bombEffect = Effect("EnemyBlast", "Explosion", 4).gameObject;
        // Tier 5 gets speed 5, a fire radius of 25, a cooldown of 2, and bullets of speed 30 and
        // damage 1 with a spread of 15.
        var tier5 = tiers[4].GetComponent<Level5EnemyController>();
        tier5.sheild = Make("Shield", tiers[4]);
        tier5.bullet = enemyBullet;
        tier5.fireRadius = 25;
        tier5.coolDownTime = 2;
        tier5.moveSpeed = 5;
        tier5.bulletSpeed = 30;
        tier5.bulletDamage = 1;
        tier5.burstSpread = 15;
    }

    /// <summary>
    /// The template is named "Enemy" plus its tier, tagged Enemy, and sits under templates. Two
    /// functions are registered under the Die event and one under End, and the controller type T is
    /// added last.
    /// </summary>
    static GameObject Enemy<T>(int tier) where T : EnemyController
    {
        var enemy = Box(Make("Enemy" + tier, templates, tag: "Enemy"), 1, 1, 1);
        enemy.AddComponent<Rigidbody>().drag = 1;
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<AudioSource>();
        var animator = enemy.AddComponent<Animator>();
        animator.AddEvent("Die", "PlayDeathNoise");
        animator.AddEvent("Die", "ScoreRemove");
        animator.AddEvent("End", "NoScoreRemove");
        enemy.AddComponent<T>();
        return enemy;
    }

    /// <summary>
    /// Each spawner sits at y 0.5 and receives all five tier templates. levelController may be
    /// null, as the tutorial passes it.
    /// </summary>
    static EnemySpawnHandler Spawner(string name, float x, float z, LevelController levelController)
    {
        var obj = Make(name, x: x, y: 0.5f, z: z);
        obj.AddComponent<MeshRenderer>();
        var spawner = obj.AddComponent<EnemySpawnHandler>();
        spawner.level1EnemyTemplate = tiers[0];
        spawner.level2EnemyTemplate = tiers[1];
        spawner.level3EnemyTemplate = tiers[2];
        spawner.level4EnemyTemplate = tiers[3];
        spawner.level5EnemyTemplate = tiers[4];
        spawner.enemyParent = enemies.transform;
        spawner.player = player;
        spawner.bulletParent = enemyBullets;
        spawner.levelController = levelController;
        return spawner;
    }

    /// <summary>
    /// The tutorial lays out its course along +z: checkpoints at 20, 40, 60 and 75, a spawner at
    /// 85, the final checkpoint at 92 and the teleporter at 97.
    /// </summary>
    static void BuildTutorial()
    {
        BuildArena();
        var tutorial = Make("TutorialUI", ui).AddComponent<TutorialUI>();
        tutorial.infoBox = Text("Info", tutorial.gameObject);
        tutorial.nextButton = Button("Next", tutorial.gameObject);
        tutorial.menu = ui;
        tutorial.player = player.transform;
        // Arrow1 to Arrow9 start inactive.
        tutorial.arrows = Enumerable.Range(1, 9).Select(i => Make("Arrow" + i, tutorial.gameObject, active: false).AddComponent<Image>()).ToArray();

        Checkpoint("Checkpoint1", 20, "Move", "W A S D move you, Q and E turn the camera");
        Checkpoint("Checkpoint2", 40, "Shoot", "point with the mouse and click to shoot");
        Checkpoint("Checkpoint3", 60, "Abilities", "hold space to use the ability you equipped in the shop");
        Checkpoint("Checkpoint4", 75, "Enemies", "enemies come one at a time, beat them all");
        var final = Checkpoint("FinalCheckpoint", 92, "Well done", "step onto the teleporter to start the game");
        // The final checkpoint and the teleporter start inactive, and only TutorialSpawner is
        // handed references to both.
        final.SetActive(false);
        var teleporter = Box(Make("Teleporter", x: 0, y: 1, z: 97, active: false), 4, 4, 4, true).AddComponent<MapTeleporterController>();
        teleporter.player = player;
        teleporter.sceneTransition = transition;

        // The spawner gets a null levelController, and TutorialSpawner is added to the same object
        // as its EnemySpawnHandler.
        var spawner = Spawner("TutorialSpawner", 0, 85, null).gameObject.AddComponent<TutorialSpawner>();
        spawner.player = player.transform;
        spawner.finalCheckpoint = final;
        spawner.teleporter = teleporter.gameObject;
        spawner.progressBar = hud.progressBar;
    }

    /// <summary>
    /// Each checkpoint is a trigger 20 wide in x, 4 high and 2 deep, centred on x 0 at the given z.
    /// </summary>
    static GameObject Checkpoint(string name, float z, string bigMessage, string smallMessage)
    {
        var checkpoint = Box(Make(name, z: z), 20, 4, 2, true).AddComponent<TutorialCheckpoint>();
        checkpoint.bigMessage = bigMessage;
        checkpoint.smallMessage = smallMessage;
        checkpoint.menuObject = ui;
        return checkpoint.gameObject;
    }

    static void BuildMap(int mapNumber)
    {
        BuildArena();
        var obj = hud.levelElements = Make("Level");
        obj.AddComponent<AudioSource>();
        var level = obj.AddComponent<LevelController>();
        level.ui = ui;
        level.mapNumber = mapNumber;
        level.player = player;
        level.sceneTransition = transition;
        level.spawnCap = 20;
        // The spawners sit at the four corners at plus or minus 60: Spawner1 is at (-60, -60) and
        // Spawner4 at (60, 60).
        level.spawners = new[] { (-60, -60), (60, -60), (-60, 60), (60, 60) }
            .Select((p, i) => Spawner("Spawner" + (i + 1), p.Item1, p.Item2, level)).ToArray();

        // Defense zones and destinations use the first three places, while collect points use all
        // six. DefenseZone1, CollectPoint1 and Destination1 therefore share (40, 0), and all of
        // them start inactive.
        var places = new[] { (40, 0), (-40, 0), (0, 40), (0, -40), (30, 30), (-30, -30) };
        level.defenseObjectives = places.Take(3).Select((p, i) =>
        {
            var zone = Box(Make("DefenseZone" + (i + 1), x: p.Item1, z: p.Item2, active: false), 12, 4, 12, true);
            zone.AddComponent<DefenseObjectiveController>().player = player;
            // The x, y and z passed to the beacon are the zone's own x and z with y 5.
            Make("beacon", zone, p.Item1, 5, p.Item2);
            return zone;
        }).ToArray();
        level.objectiveCaptureTime = 10;
        level.collectObjectives = places.Select((p, i) =>
        {
            var point = Box(Make("CollectPoint" + (i + 1), x: p.Item1, y: 1, z: p.Item2, active: false), 2, 2, 2, true);
            point.AddComponent<CollectObjectiveController>().player = player;
            return point;
        }).ToArray();
        // Five collections are required out of the six collect points made above.
        level.objectiveCollectionRequiremnt = 5;
        level.targetObjectives = places.Take(3).Select((p, i) =>
        {
            var destination = Box(Make("Destination" + (i + 1), x: p.Item1, y: 1, z: p.Item2, active: false), 4, 4, 4, true);
            // The destination's ground is a separate root object at y 0, not a child of the
            // destination.
            destination.AddComponent<TargetObjectiveController>().ground = Make("DestinationGround" + (i + 1), x: p.Item1, z: p.Item2).transform;
            return destination;
        }).ToArray();
        level.targetMoveSpeed = 5;
        level.center = Make("Center", y: 1).transform;

        // The target is a template under templates, with a 10 by 10 trigger circle and a beacon 4
        // above it as children.
        level.targetPrefab = Box(Make("Target", templates, tag: "Target"), 2, 2, 2);
        level.targetPrefab.AddComponent<NavMeshAgent>();
        var target = level.targetPrefab.AddComponent<TargetController>();
        target.moveSpeed = 5;
        target.targetCircle = Box(Make("Circle", level.targetPrefab), 10, 4, 10, true).AddComponent<TargetCollisionController>();
        target.beacon = Make("Beacon", level.targetPrefab, y: 4);
    }

    static void BuildBoss()
    {
        BuildArena();
        // The teleporter is built under templates, so it and its pad start inactive.
        var teleporter = Make("Teleporter", templates);
        Box(Make("Pad", teleporter, y: -2), 4, 6, 4, true).AddComponent<MapTeleporterController>();

        // A 3-high box centred at y 1.5 rests on the ground top at y 0. The boss starts at z 40,
        // and the objective is placed at z -30 below.
        var obj = Box(Make("Boss", y: 1.5f, z: 40, tag: "Enemy"), 3, 3, 3);
        obj.AddComponent<Rigidbody>().drag = 1;
        obj.AddComponent<NavMeshAgent>();
        obj.AddComponent<Animator>().AddEvent("Death", "ScoreRemove");
        var boss = obj.AddComponent<Boss1Controller>();
        boss.player = player;
        boss.mapTeleporter = teleporter;
        // The three stages add up to 20 + 10 + 10 = 40 hp, with damage rising 2, 3, 4 from stage
        // to stage.
        boss.stage1Hp = 20;
        boss.stage2Hp = 10;
        boss.stage3Hp = 10;
        boss.stage1Damage = 2;
        boss.stage2Damage = 3;
        boss.stage3Damage = 4;
        boss.moveSpeed1 = 4;
        boss.chargeSpeed1 = 12;
        boss.chargeSpeed2 = 16;
        boss.damageRadius = 3;
        boss.throwBackForce = 300;
        boss.coolDownLength = 2;
        boss.enemyParent = enemies.transform;
        // The boss gets only the tier 1 enemy template.
        boss.level1EnemyTemplate = tiers[0];

        Box(Make("BossObjective", y: 1, z: -30), 4, 4, 4, true).AddComponent<BossObjectiveController>();
    }

    /// <summary>
    /// The end scene does not call BuildArena, so its Enemies and Player are plain empty objects.
    /// The win and lose screens both start hidden.
    /// </summary>
    static void BuildEnd()
    {
        Make("Audio").AddComponent<VolumeController>();
        var obj = Make("EndMenu");
        obj.AddComponent<AudioSource>();
        var end = obj.AddComponent<EndMenu>();
        end.sceneTransition = Transition();
        end.winScreen = Make("WinScreen", obj, active: false);
        Text("WinText", end.winScreen, "you win");
        end.loseScreen = Make("LoseScreen", obj, active: false);
        Text("LoseText", end.loseScreen, "you lose");
        end.enemies = Make("Enemies");
        end.player = Make("Player");
        end.winMusic = new AudioClip();
        end.loseMusic = new AudioClip();
        Button("Retry", obj, end.Retry);
        Button("Menu", obj, end.Menu);
        Button("Quit", obj, end.Quit);
    }
}
