// Builds the scene "Game" in code, as Unity would load it from the scene file: the main camera (music)
// and the UI camera, the castle with its towers, weapons, lava and collider, the 8 lanes, the managers
// (GameManager, GUIManager, InputManager, StageManager, TutorialManager) with everything they read,
// and the boss pools. The prefabs the scripts instantiate are in GamePrefabs.cs. WaveCalculator,
// GPGSManager and AdManager are not here: the MainMenu scene makes them and keeps them (DontDestroyOnLoad).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the Game scene's objects in one pass. Build makes the two cameras, one shared
/// GamePrefabs, and the five managers, then fills their fields with sounds, art, the castle,
/// towers, lava, powers, lanes, monster pools and weapons. BuildInterface and BuildTutorial then
/// fill the NGUI side under the "UI Root" object that carries GUIManager. Every object is made by
/// Make, so a child's coordinates are relative to its parent. BuildInterface returns the mana
/// button and also makes gui.tutorialRefillPanel and gui.spell1, which BuildTutorial reads, so the
/// two must run in that order.
/// </summary>
public static class GameScene
{
    // Where unused objects wait, as the scripts park them.
    static readonly Vector3 Parked = new Vector3(1000, 1000, 1000);

    // The monsters walk at this depth; lane i is at Lane - i.
    const float Lane = 190f;

    /// <summary>
    /// The prefabs are made before any field that takes one, and uiRoot is made before
    /// BuildInterface parents the HUD and panels under it; moving these steps later would leave
    /// those references null or the objects unparented.
    /// </summary>
    public static void Build()
    {
        // Cameras: orthographic, one world unit per screen pixel, screen centre at world (0, 0).
        Camera mainCamera = MakeCamera("Main Camera");
        // Camera.main returns the camera tagged MainCamera, so this tag picks the music camera;
        // uiCam stays untagged.
        mainCamera.gameObject.tag = "MainCamera";
        // The music source lives on the main camera; its clip is assigned and started only once
        // game.inGameMusic exists further down.
        AudioSource music = mainCamera.gameObject.AddComponent<AudioSource>();
        // The UI camera uses the same mapping and is handed to GUIManager as uiCam in
        // BuildInterface.
        Camera uiCam = MakeCamera("uiCam");

        // Built once. The same castleArrow object goes to all six towers, the same monsterHpBar to
        // GUIManager, and its monster makers feed every pool.
        GamePrefabs prefabs = GamePrefabs.Build();

        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        StageManager stage = new GameObject("StageManager").AddComponent<StageManager>();
        InputManager input = new GameObject("InputManager").AddComponent<InputManager>();
        GameObject uiRoot = Make("UI Root", null, 0, 0, 0);
        GUIManager gui = uiRoot.AddComponent<GUIManager>();
        // GUIManager sits on UI Root itself, so the HUD, panels and tutorial texts made later are
        // children of the GUIManager's own object.
        TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();

        // Sounds and art.
        game.inGameMusic = Sound("inGameMusic");
        // Like inGameMusic, each field gets its own empty AudioClip carrying only the name passed
        // in, so no two fields share a clip object.
        game.victoryMusic = Sound("victoryMusic");
        game.defeatMusic = Sound("defeatMusic");
        game.bossMusic = Sound("bossMusic");
        game.crossBowSFX = Sound("crossBowSFX");
        game.catapultSFX = Sound("catapultSFX");
        game.spellTowerSFX = Sound("spellTowerSFX");
        game.fireballSFX = Sound("fireballSFX");
        game.HoASFX = Sound("HoASFX");
        game.timeStopperSFX = Sound("timeStopperSFX");
        game.warriorSFX = Sound("warriorSFX");
        game.lightningSFX = Sound("lightningSFX");
        game.bubbleSFX = Sound("bubbleSFX");
        game.levelUpSFX = Sound("levelUpSFX");
        // This can only follow the Sound assignments above, because the source takes the very clip
        // held in game.inGameMusic.
        music.clip = game.inGameMusic;
        music.loop = true;
        music.Play();

        // monsterAudio is indexed by monster type 0..8.
        string[] monsterNames = { "Spider", "Wolf", "Snail", "Bee", "Minator", "Indian", "MotherSpider", "OneEyed", "DragonflyMan" };
        // The loop index is both the audio's id and its list position, and the names build the
        // clip names. For example, i 3 gives id 3 and clips "BeeAttack", "BeeDeath" and "BeeHit".
        // Reordering monsterNames changes which audio a type index reaches.
        for (int i = 0; i < monsterNames.Length; i++)
        {
            MonsterAudio audio = new MonsterAudio();
            audio.name = monsterNames[i];
            audio.id = i;
            audio.attack = Sound(monsterNames[i] + "Attack");
            audio.death = Sound(monsterNames[i] + "Death");
            audio.hit = Sound(monsterNames[i] + "Hit");
            game.monsterAudio.Add(audio);
        }

        // castleList: 0 wood, 1 stone, 2 brick.
        foreach (string kind in new[] { "Wood", "Stone", "Brick" })
        {
            // Each pass adds one Castle in foreach order, e.g. the second pass makes 1x1 textures
            // named castleStoneNormal, castleStoneLessDamage and castleStoneMuchDamage.
            Castle castleArt = new Castle();
            castleArt.normal = new Texture2D(1, 1) { name = "castle" + kind + "Normal" };
            castleArt.lessDamage = new Texture2D(1, 1) { name = "castle" + kind + "LessDamage" };
            castleArt.muchDamage = new Texture2D(1, 1) { name = "castle" + kind + "MuchDamage" };
            game.castleList.Add(castleArt);
        }
        // Five 1x1 placeholders named background0 to background4.
        game.background = new Texture2D[5];
        for (int i = 0; i < game.background.Length; i++)
        {
            game.background[i] = new Texture2D(1, 1) { name = "background" + i };
        }

        // The background and the castle (GUIManager moves both to the left screen edge).
        GameObject background = Make("Background", null, 0, 0, 400);
        // The MeshRenderer lets the object carry art. CameraStrech with factor 2 and the main
        // camera is the same setup the MainMenu background uses.
        background.AddComponent<MeshRenderer>();
        CameraStrech strech = background.AddComponent<CameraStrech>();
        strech.factor = 2;
        strech.cam = mainCamera;
        game.BG = background;
        gui.backgroundGO = background.transform;

        // GameManager keeps this GameObject and GUIManager keeps its Transform, so both managers
        // move the same castle.
        GameObject castle = Make("Castle", null, -640, 400, 200);
        castle.AddComponent<MeshRenderer>();
        castle.AddComponent<MeshFilter>();
        game.castleGO = castle;
        gui.castleGO = castle.transform;

        // Monsters stop and projectiles burst at this x.
        GameObject castleCollider = Make("CastleCollider", null, -600, 0, Lane);
        // The tag names this collider for whatever checks for "CastleCollider".
        castleCollider.tag = "CastleCollider";
        // A solid box (not a trigger) 60 wide, 1080 high and 400 deep, centred at (-600, 0, 190).
        // It spans x -630 to -570 and z -10 to 390, which takes in the monsters' depths.
        Box(castleCollider, new Vector3(60, 1080, 400), Vector3.zero, false);

        // Towers: a pair each of wood (level 5, only the first), stone (10) and brick (20).
        game.firstWoodTower = Tower("firstWoodTower", -780, 330, prefabs.castleArrow);
        // Each pair sits at x -780 and y 330 or -300. The wood, stone and brick pairs occupy the
        // same two spots, and all six fire the same castleArrow prefab.
        game.secondWoodTower = Tower("secondWoodTower", -780, -300, prefabs.castleArrow);
        game.firstStoneTower = Tower("firstStoneTower", -780, 330, prefabs.castleArrow);
        game.secondStoneTower = Tower("secondStoneTower", -780, -300, prefabs.castleArrow);
        game.firstBrickTower = Tower("firstBrickTower", -780, 330, prefabs.castleArrow);
        game.secondBrickTower = Tower("secondBrickTower", -780, -300, prefabs.castleArrow);

        // Lava in front of the castle across every lane, with three bubbles.
        GameObject lava = Make("Lava", null, -495, -15, Lane);
        // Tagged so that colliders meeting it can recognise the lava.
        lava.tag = "Lava";
        // A trigger box 210 by 810 centred at (-495, -15). It covers x -600 to -390 and y -420 to
        // 390, which includes every lane centre from y 300 down to -330.
        Box(lava, new Vector3(210, 810, 200), Vector3.zero, true);
        LavaController lavaController = lava.AddComponent<LavaController>();
        for (int i = 0; i < 3; i++)
        {
            // Bubbles sit at local y 225, 0 and -225 in the lava. Each plays BubbleAnim once,
            // raises its event on frame 2 and carries a BubbleSound.
            GameObject bubble = Make("Bubble", lava, 0, 225 - 225 * i, 0);
            lavaController.bubbles.Add(GamePrefabs.Animator(bubble, GamePrefabs.Clip("BubbleAnim", false, 2)));
            bubble.AddComponent<BubbleSound>();
        }
        game.lava = lava;

        // Powers by index as the scripts read them: 0 fireball, 1 warrior (HoA's cost), 2 HoA arrow
        // (the warrior's cost), 3 time stopper, 4 lightning.
        game.powers = new[]
        {
            Power(prefabs.fireball, 30),
            Power(prefabs.warrior, 20),
            Power(prefabs.hailOfArrow, 25),
            Power(Player.BuildPrefab(() => new GameObject("prefab")), 40),
            Power(prefabs.lightning, 35),
        };
        // These start as zero-length arrays and an empty list rather than null.
        game.sPowerPrefabs = new GameObject[0];
        game.units = new GameObject[0];
        game.chain = new List<GameObject>();

        // Lanes: 8 at the right edge, top to bottom; each box spans the field (and lies in front of
        // the monsters) so that a tap on the lane hits it.
        for (int i = 0; i < 8; i++)
        {
            // Lane i sits at the right edge (x half the screen width) and at y 300 - 90i, so lane
            // 0 is at 300 and lane 7 at -330. Lanes are 90 apart, matching the box height, so
            // neighbouring boxes meet without gaps.
            GameObject lane = Make("SpawnPoint" + i, null, Screen.width / 2f, 300 - 90 * i, Lane);
            lane.tag = "SpawnPoint";
            // Shifting the centre by half the width brings the box back to the screen centre. On a
            // 1280-pixel screen the lane is at x 640, the box centre at 0, and the box spans -640
            // to 640.
            Box(lane, new Vector3(Screen.width, 90, 400), new Vector3(-Screen.width / 2f, 0, 0), false);
            // The indicator's local x of minus half the width puts it at world x 0; it stays
            // hidden until switched on.
            GameObject indicator = Make("Indicator", lane, -Screen.width / 2f, 0, 0);
            indicator.AddComponent<MeshRenderer>();
            indicator.SetActive(false);
            // stage.spawnPoints ends up in lane order, index 0 at the top.
            stage.spawnPoints.Add(lane.transform);
        }

        // Monsters 0..5 by type, and the bosses by the index BossActive uses, each pool filled with
        // three (the most of one kind a boss stage asks).
        stage.monsterList.Add(Pool(prefabs.Spider, 0, 0));
        // The minStage values 0, 1, 3, 5, 8 and 12 match MainMenuScene.BuildWaveCalculator, and
        // these normal pools start with no parked copies. The boss pools use minStage 9, 19, 29
        // and 49.
        stage.monsterList.Add(Pool(prefabs.Wolf, 1, 0));
        stage.monsterList.Add(Pool(prefabs.Snail, 3, 0));
        stage.monsterList.Add(Pool(prefabs.Bee, 5, 0));
        stage.monsterList.Add(Pool(prefabs.Minator, 8, 0));
        stage.monsterList.Add(Pool(prefabs.Indian, 12, 0));
        stage.bossList.Add(Pool(prefabs.MotherSpider, 9, 3));
        stage.bossList.Add(Pool(prefabs.OneEyed, 19, 3));
        stage.bossList.Add(Pool(prefabs.DragonflyMan, 29, 3));
        stage.bossList.Add(Pool(prefabs.MotherSpiderWithEgg, 49, 3));

        // Weapons at the castle (InputManager puts them at the castle's x).
        GameObject crossbow = Make("crossbowPos", null, -840, 0, Lane);
        // The crossbow and the catapult each get a sprite with a single Attack clip that plays
        // once. All three weapons start at (-840, 0) on the lane depth.
        GamePrefabs.Animated(crossbow, GamePrefabs.Clip("Attack", false));
        GameObject catapult = Make("catapult", null, -840, 0, Lane);
        GamePrefabs.Animated(catapult, GamePrefabs.Clip("Attack", false));
        GameObject spellTower = Make("spellTower", null, -840, 0, Lane);
        // The spell tower's child point sits 90 units above it.
        Make("SpawnPoint", spellTower, 0, 90, 0);
        input.crossbowPos = crossbow.transform;
        input.catapult = catapult.transform;
        input.spellTower = spellTower.transform;
        // The bomb shadow starts at (1000, 1000, 1000), the same spot as Parked.
        input.bombShadow = Make("bombShadow", null, 1000, 1000, 1000);
        input.arrowPrefab = prefabs.arrow;
        input.bombPrefab = prefabs.bomb;
        input.spellPrefab = prefabs.spell;
        input.lightningPrefab = prefabs.lightning;
        input.monsterLightning = prefabs.monsterLightning;
        input.panel = new GameObject("panel").transform;

        // BuildInterface must come first: BuildTutorial takes its mana button and reads gui.spell1
        // and gui.tutorialRefillPanel, which BuildInterface sets.
        GameObject manaButton = BuildInterface(gui, uiRoot, uiCam, prefabs);
        BuildTutorial(tutorial, stage, gui, uiRoot, manaButton);
    }

    /// <summary>The NGUI interface: HUD, spell buttons, the end, pause, refill and loading panels.
    /// Returns the mana (refill) button.</summary>
    static GameObject BuildInterface(GUIManager gui, GameObject root, Camera uiCam, GamePrefabs prefabs)
    {
        // The HP bar prefab is the one shared GamePrefabs object, so GUIManager and the monster
        // pools use the same prefab.
        gui.uiCam = uiCam;
        gui.monsterHpBar = prefabs.monsterHpBar;

        // The health and mana groups sit at the upper left. Each has a label and a sprite at its
        // origin and a slider 30 below carrying its own label.
        GameObject hud = Make("HUD", root, 0, 0, 0);
        GameObject health = Make("Health", hud, -400, 320, 0);
        gui.healthLabel = Label("healthLabel", health, 0, 0);
        gui.healthSprite = Add<UISprite>("healthSprite", health, 0, 0);
        gui.castleHealthBar = Add<UISlider>("castleHealthBar", health, 0, -30);
        gui.healthBarLabel = Label("healthBarLabel", gui.castleHealthBar.gameObject, 0, 0);
        GameObject mana = Make("Mana", hud, -400, 260, 0);
        gui.manaLabel = Label("manaLabel", mana, 0, 0);
        gui.manaSprite = Add<UISprite>("manaSprite", mana, 0, 0);
        gui.manaBar = Add<UISlider>("manaBar", mana, 0, -30);
        gui.manaBarLabel = Label("manaBarLabel", gui.manaBar.gameObject, 0, 0);
        // The mana button sits 150 right of the Mana group with a child "Background" sprite, and
        // it is what BuildInterface returns.
        GameObject manaButton = Button("manaButton", mana, 150, 0);
        Add<UISprite>("Background", manaButton, 0, 0);
        gui.coinLabel = Label("coinLabel", hud, 300, 320);
        gui.jewelLabel = Label("jewelLabel", hud, 450, 320);
        gui.levelProgressBar = Add<UIProgressBar>("levelProgressBar", hud, 0, 320);
        // The field holds the button's UISprite, not the GameObject. Its sprite name starts as
        // speed1xButton.
        gui.speedButton = Button("speedButton", hud, 580, 320).GetComponent<UISprite>();
        gui.speedButton.spriteName = "speed1xButton";

        // Spell buttons in the lower right corner, where touches do not fire; each has its
        // "CooldownBG" and a collider the cooldowns switch.
        GameObject spells = Make("Spells", hud, 420, -320, 0);
        // The buttons sit at x -100, 0 and 100 inside Spells at (420, -320), i.e. world x 320 to
        // 520.
        gui.spell1 = Spell("spell1", spells, -100);
        gui.spell2 = Spell("spell2", spells, 0);
        gui.spell3 = Spell("spell3", spells, 100);

        // Aiming marks.
        gui.hailOfArrowInd = Make("hailOfArrowInd", root, 0, 0, 0);
        // Both aiming marks start hidden. fireball and lightning below are bare objects left
        // outside UI Root.
        gui.hailOfArrowInd.SetActive(false);
        gui.bombIndicator = Make("bombIndicator", root, 0, 0, 0);
        gui.bombIndicator.SetActive(false);
        gui.fireball = new GameObject("fireball");
        gui.lightning = new GameObject("lightning");

        // Unlike the Panel helper's panels, this UIPanel stays active.
        gui.monstersHPPanel = Make("monstersHPPanel", root, 0, 0, 0);
        gui.monstersHPPanel.AddComponent<UIPanel>();

        // Panel returns the panel inactive. The victory and defeat panels place their ten widgets
        // at the same offsets.
        gui.victoryPanel = Panel("victoryPanel", root);
        gui.victoryStageLabel = Label("victoryStageLabel", gui.victoryPanel, 0, 200);
        gui.victoryLevelLabel = Label("victoryLevelLabel", gui.victoryPanel, -200, 120);
        gui.victoryLevelProgressBar = Add<UISlider>("victoryLevelProgressBar", gui.victoryPanel, 0, 120);
        gui.victoryXpRatio = Label("victoryXpRatio", gui.victoryPanel, 200, 120);
        gui.victoryXpLabel = Label("victoryXpLabel", gui.victoryPanel, 0, 60);
        gui.victoryKillLabel = Label("victoryKillLabel", gui.victoryPanel, 0, 20);
        gui.victoryHealthLabel = Label("victoryHealthLabel", gui.victoryPanel, 0, -20);
        gui.victoryCoinLabel = Label("victoryCoinLabel", gui.victoryPanel, 0, -60);
        gui.victoryJewelLabel = Label("victoryJewelLabel", gui.victoryPanel, 0, -100);

        gui.defeatPanel = Panel("defeatPanel", root);
        gui.defeatStageLabel = Label("defeatStageLabel", gui.defeatPanel, 0, 200);
        gui.defeatLevelLabel = Label("defeatLevelLabel", gui.defeatPanel, -200, 120);
        gui.defeatLevelProgressBar = Add<UISlider>("defeatLevelProgressBar", gui.defeatPanel, 0, 120);
        gui.defeatXpRatio = Label("defeatXpRatio", gui.defeatPanel, 200, 120);
        gui.defeatXpLabel = Label("defeatXpLabel", gui.defeatPanel, 0, 60);
        gui.defeatKillLabel = Label("defeatKillLabel", gui.defeatPanel, 0, 20);
        gui.defeatHealthLabel = Label("defeatHealthLabel", gui.defeatPanel, 0, -20);
        gui.defeatCoinLabel = Label("defeatCoinLabel", gui.defeatPanel, 0, -60);
        gui.defeatJewelLabel = Label("defeatJewelLabel", gui.defeatPanel, 0, -100);

        // The pause panel shows only the two sound icons, at x -100 and 100.
        gui.pausePanel = Panel("pausePanel", root);
        gui.musicIcon = Add<UISprite>("musicIcon", gui.pausePanel, -100, 0);
        gui.soundEffectIcon = Add<UISprite>("soundEffectIcon", gui.pausePanel, 100, 0);

        // The three panels start inactive, and the loading bar sits at the loading panel's centre.
        gui.refillPanel = Panel("refillPanel", root);
        gui.tutorialRefillPanel = Panel("tutorialRefillPanel", root);
        gui.loadingPanel = Panel("loadingPanel", root);
        gui.loadingBar = Add<UIProgressBar>("loadingBar", gui.loadingPanel, 0, 0);
        return manaButton;
    }

    /// <summary>The first-stage tutorial: three spiders waiting off screen, six steps, the finger.</summary>
    static void BuildTutorial(TutorialManager tutorial, StageManager stage, GUIManager gui, GameObject root, GameObject manaButton)
    {
        // Each of the three tutorial spiders is a root parked at (1000, 1000, 1000) with a body
        // child holding the SpiderTutorial, the sprite, the switched-off box and the renderer.
        for (int i = 0; i < 3; i++)
        {
            GameObject spider = Make("TutorialSpider", null, 1000, 1000, 1000);
            GameObject body = Make("Spider", spider, 0, 0, 0);
            body.AddComponent<SpiderTutorial>();
            GamePrefabs.Animated(body, GamePrefabs.Clip("Run", true), GamePrefabs.Clip("Dead", false));
            // Off until LoadProperties brings the spider in.
            Box(body, new Vector3(110, 90, 100), new Vector3(-6, 3.3f, 0), false).enabled = false;
            // The same root object goes into both lists, so TutorialManager and StageManager hold
            // one set of three spiders.
            body.AddComponent<MeshRenderer>();
            tutorial.tutorialSpiders.Add(spider);
            stage.tutorialSpiders.Add(spider);
        }

        // The steps' texts; no script shows step 0, 4 or 5 (step 5 is only hidden).
        string[] steps =
        {
            "Here comes a spider.",
            "Tap the spider to shoot it.",
            "Shoot both spiders.",
            "Tap the spell button, then the spiders.",
            "Use your spell.",
            "Shoot and use your spell.",
        };
        // The label at list index i holds step i's text. All six sit at (0, 150) under the root
        // and start hidden.
        for (int i = 0; i < steps.Length; i++)
        {
            GameObject step = Label("tutorialList" + i, root, 0, 150).gameObject;
            step.GetComponent<UILabel>().text = steps[i];
            step.SetActive(false);
            tutorial.tutorialList.Add(step);
        }

        // The finger is a root with a child "Texture" sprite. It and the next two marks start
        // hidden.
        tutorial.tapFinger = Make("tapFinger", root, 0, 0, 0);
        Add<UISprite>("Texture", tutorial.tapFinger, 0, 0);
        tutorial.tapFinger.SetActive(false);
        tutorial.spellIndicator = Make("spellIndicator", root, 0, 0, 0);
        tutorial.spellIndicator.SetActive(false);
        tutorial.touchWait = Make("touchWait", root, 0, 0, 0);
        tutorial.touchWait.SetActive(false);
        tutorial.refillTutor = Label("refillTutor", root, 0, 150).gameObject;
        tutorial.refillTutor.GetComponent<UILabel>().text = "Tap the mana button to refill your mana.";
        tutorial.refillTutor.SetActive(false);
        // The refill button lives inside gui.tutorialRefillPanel, so it is only visible when that
        // inactive panel is shown.
        tutorial.refillButton = Button("refillButton", gui.tutorialRefillPanel, 0, -100);
        // The tutorial and the GUI share the same spell1 button object.
        tutorial.spell1 = gui.spell1;
        tutorial.manaButton = manaButton;
    }

    // --- small makers ---

    internal static Camera MakeCamera(string name)
    {
        // The camera sits at z -100 looking along +z.
        Camera camera = Make(name, null, 0, 0, -100).AddComponent<Camera>();
        camera.orthographic = true;
        // A size of half the screen height makes the view Screen.height units tall. For example,
        // 720 pixels give size 360 and a view from y -360 to 360.
        camera.orthographicSize = Screen.height / 2f;
        return camera;
    }

    static GameObject Tower(string name, float x, float y, GameObject arrow)
    {
        // Towers sit on the lane depth, and their child "SpawnPoint" is at the tower's own origin.
        GameObject tower = Make(name, null, x, y, Lane);
        tower.AddComponent<CastleTower>().arrowPrefab = arrow;
        Make("SpawnPoint", tower, 0, 0, 0);
        return tower;
    }

    static SpecialPower Power(GameObject prefab, float manaCost)
    {
        // A plain data entry pairing a prefab with its mana cost.
        SpecialPower power = new SpecialPower();
        power.prefab = prefab;
        power.manaCost = manaCost;
        return power;
    }

    /// <summary>A monster entry: its prefab and a dead pool already holding `filled` parked copies.</summary>
    static Monsters Pool(System.Func<GameObject> build, int minStage, int filled)
    {
        // monsterPrefab comes from BuildPrefab, while the parked copies come from calling build
        // directly, so each copy is a freshly built object, not an instance of the prefab.
        Monsters monsters = new Monsters();
        monsters.monsterPrefab = Player.BuildPrefab(build);
        monsters.minStage = minStage;
        // With filled 0 the loop does not run and deadMonster stays empty.
        for (int i = 0; i < filled; i++)
        {
            GameObject monster = build();
            monster.transform.position = Parked;
            monsters.deadMonster.Add(monster);
        }
        return monsters;
    }

    static GameObject Spell(string name, GameObject parent, float x)
    {
        GameObject spell = Button(name, parent, x, 0);
        // A solid 90 by 90 box, 1 deep, at the button's centre.
        Box(spell, new Vector3(90, 90, 1), Vector3.zero, false);
        Add<UISprite>("CooldownBG", spell, 0, 0);
        return spell;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Make(name, parent, 0, 0, 0);
        panel.AddComponent<UIPanel>();
        // Deactivated after the UIPanel is added, so every Panel starts hidden.
        panel.SetActive(false);
        return panel;
    }

    internal static GameObject Make(string name, GameObject parent, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Setting transform.parent keeps the world position, which is still the origin here,
            // and the local position is set next.
            go.transform.parent = parent.transform;
        }
        // This is set after parenting, so x, y and z are relative to the parent, or world
        // coordinates when parent is null. Setting it before parenting would shift the object by
        // the parent's position.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, GameObject parent, float x, float y) where T : Component
    {
        return Make(name, parent, x, y, 0).AddComponent<T>();
    }

    static UILabel Label(string name, GameObject parent, float x, float y)
    {
        return Add<UILabel>(name, parent, x, y);
    }

    static GameObject Button(string name, GameObject parent, float x, float y)
    {
        GameObject go = Make(name, parent, x, y, 0);
        go.AddComponent<UISprite>();
        go.AddComponent<UIButton>();
        return go;
    }

    internal static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        // The center is an offset in the object's own space, which is how the lane boxes reach
        // back across the screen.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    internal static AudioClip Sound(string name)
    {
        // An empty clip whose only data is its name.
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }
}
