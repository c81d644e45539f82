// Builds the scene "MainMenu" (level 0) in code, as Unity would load it from the scene file: the camera,
// the menu UI that MainMenuManager reads, the kept singletons (WebSettings, GPGSManager, StoreManager,
// AdManager, WaveCalculator) each on its own object, and the stretched background.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds the MainMenu scene's objects. Build makes the camera with looping menu music, one object
/// per kept singleton, the WaveCalculator with its monster table and the stretched background, then
/// calls BuildMenu. BuildMenu makes the UI Root with MainMenuManager, loads the localization table,
/// and fills the manager's fields directly and through BuildUpgradeMenu and BuildSelectionMenu.
/// Every UI object comes from Make, which parents it and places it at local z 0; one overload also
/// sets it active or inactive. Each helper returns the object or component that a MainMenuManager
/// field needs.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// The camera is built inline here rather than through GameScene.MakeCamera, but with the same
    /// settings: z -100, orthographic, half the screen height.
    /// </summary>
    public static void Build()
    {
        // Camera: orthographic, one world unit per screen pixel, screen centre at world (0, 0).
        GameObject cameraObject = new GameObject("Main Camera");
        // Tagged so that Camera.main finds it.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -100);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        // For example, a 720-pixel screen gives size 360 and a view from y -360 to 360.
        camera.orthographicSize = Screen.height / 2f;
        // The music source sits on the camera object, as in the Game scene.
        AudioSource music = cameraObject.AddComponent<AudioSource>();
        music.clip = Clip("menuMusic");
        music.loop = true;
        music.Play();

        // The singletons that destroy a later copy of themselves, each on its own object.
        new GameObject("WebSettings").AddComponent<WebSettings>();
        // GoogleAnalyticsV3 goes on the same object as GPGSManager and is handed to its field.
        GameObject gpgs = new GameObject("GPGSManager");
        GPGSManager gpgsManager = gpgs.AddComponent<GPGSManager>();
        gpgsManager.googleAnalytics = gpgs.AddComponent<GoogleAnalyticsV3>();
        new GameObject("StoreManager").AddComponent<StoreManager>();
        new GameObject("AdManager").AddComponent<AdManager>();
        // The calculator is made by the same public method that other code can call, so the table
        // exists in one place.
        BuildWaveCalculator();

        // Background stretched over the whole view.
        GameObject background = new GameObject("Background");
        // The background sits at z 50, in front of nothing else in this scene, and stretches
        // against this camera with factor 2. Unlike the Game scene background it gets no
        // MeshRenderer.
        background.transform.position = new Vector3(0, 0, 50);
        CameraStrech strech = background.AddComponent<CameraStrech>();
        strech.factor = 2;
        strech.cam = camera;

        // The menu is built last and takes the same camera as its uiCamera.
        BuildMenu(camera);
    }

    /// <summary>
    /// The WaveCalculator with its monster data: one entry per monster type 0..8 in type order (its
    /// index in the list is the index of the menu's monster entry), health and health increase as in
    /// the monster classes, new monsters from higher stages on; the bosses 6..8 have minStage 50, which
    /// the normal draw leaves out. The Game scene may call this when no WaveCalculator is kept.
    /// </summary>
    public static WaveCalculator BuildWaveCalculator()
    {
        WaveCalculator calculator = new GameObject("WaveCalculator").AddComponent<WaveCalculator>();
        // The arguments are type, name, minStage, baseHealth and healthIncreaseAmount. The type
        // must equal the list position, e.g. Minator is type 4 at index 4. The minStage values for
        // types 0 to 5 match the GameScene monster pools.
        calculator.monsterList = new List<MonsterForGUI>
        {
            Monster(0, "Spider", 0, 46, 3),
            Monster(1, "Wolf", 1, 20, 1),
            Monster(2, "Snail", 3, 70, 4),
            Monster(3, "Bee", 5, 30, 3),
            Monster(4, "Minator", 8, 150, 6),
            Monster(5, "Indian", 12, 50, 4),
            Monster(6, "MotherSpider", 50, 250, 30),
            Monster(7, "OneEyed", 50, 500, 35),
            Monster(8, "DragonflyMan", 50, 450, 40),
        };
        return calculator;
    }

    static MonsterForGUI Monster(int type, string name, int minStage, int baseHealth, int healthIncrease)
    {
        // Each entry gets its own blank guiPrefab through BuildPrefab, so no two entries share
        // one.
        MonsterForGUI monster = new MonsterForGUI();
        monster.monsterType = type;
        monster.name = name;
        monster.minStage = minStage;
        monster.baseHealth = baseHealth;
        monster.healthIncreaseAmount = healthIncrease;
        monster.guiPrefab = Player.BuildPrefab(() => new GameObject("guiPrefab"));
        return monster;
    }

    static void BuildMenu(Camera camera)
    {
        // The manager object is a child of UI Root and carries its own AudioSource next to the
        // manager.
        GameObject root = new GameObject("UI Root");
        GameObject managerObject = new GameObject("MainMenuManager");
        managerObject.transform.parent = root.transform;
        MainMenuManager menu = managerObject.AddComponent<MainMenuManager>();
        managerObject.AddComponent<AudioSource>();
        // The menu reads the same camera that renders the scene.
        menu.uiCamera = camera;
        menu.upgradeSFX = Clip("upgradeSFX");
        // File.ReadAllText throws if the Resources folder or Localization.csv is missing under the
        // app's base directory, which stops the scene build. The whole file text becomes the
        // TextAsset's content.
        string table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv"));
        menu.LanguageCVS = new TextAsset(table);

        // Enter menu.
        menu.enterMenu = Make("enterMenu", root);
        // The coin mark is a child of enterMenu, so it shows and hides with that menu.
        menu.rateCoin = Make("rateCoin", menu.enterMenu);
        menu.backgroundBorder = Make("backgroundBorder", root);

        // Popups over every menu.
        menu.settingsPanel = Make("settingsPanel", root, false);
        // The popups below start inactive, and their widgets are children, so they appear only
        // with their panel.
        menu.musicIcon = Sprite("musicIcon", menu.settingsPanel);
        menu.soundEffectIcon = Sprite("soundEffectIcon", menu.settingsPanel);
        // The popup list and the LanguageSelection component share one object.
        menu.languageSelection = Add<UIPopupList>("languageSelection", menu.settingsPanel);
        menu.languageSelection.gameObject.AddComponent<LanguageSelection>();
        menu.playerNamePanel = Make("playerNamePanel", root, false);
        menu.playerNameInput = Add<UIInput>("playerNameInput", menu.playerNamePanel);
        menu.loadingPanel = Make("loadingPanel", root, false);
        menu.loadingBar = Add<UIProgressBar>("loadingBar", menu.loadingPanel);
        menu.exitPanel = Make("exitPanel", root, false);
        menu.ratePanel = Make("ratePanel", root, false);
        menu.googleLoading = Make("googleLoading", root, false);

        // The upgrade and selection menus are built before the tutorial, and both hang directly
        // under root.
        BuildUpgradeMenu(menu, root);
        BuildSelectionMenu(menu, root);

        // Menu tutorial: the panel fades, its nine pages switch, the finger moves between buttons.
        menu.tutorialPanel = Make("tutorialPanel", root);
        // Unlike the other popups, the tutorial panel stays active; its hints start hidden
        // instead.
        menu.tutorialPanel.AddComponent<UIPanel>();
        // Hint i goes into tutorList at index i with key "TutorList" + i + "Txt", giving
        // TutorList0Txt to TutorList8Txt.
        for (int i = 0; i < 9; i++)
        {
            menu.tutorList.Add(Hint("tutorList" + i, menu.tutorialPanel, "TutorList" + i + "Txt"));
        }
        // These five hints share the tutorial panel and start hidden like the list pages.
        menu.tutor1 = Hint("tutor1", menu.tutorialPanel, "Tutor1Txt");
        menu.weaponTutor1 = Hint("weaponTutor1", menu.tutorialPanel, "WeaponTutor1Txt");
        menu.weaponTutor2 = Hint("weaponTutor2", menu.tutorialPanel, "WeaponTutor2Txt");
        menu.castleTutor1 = Hint("castleTutor1", menu.tutorialPanel, "CastleTutor1Txt");
        menu.castleTutor2 = Hint("castleTutor2", menu.tutorialPanel, "CastleTutor2Txt");
        // The field takes the sprite's GameObject, which starts hidden.
        menu.tapFinger = Sprite("tapFinger", menu.tutorialPanel).gameObject;
        menu.tapFinger.SetActive(false);
    }

    static void BuildUpgradeMenu(MainMenuManager menu, GameObject root)
    {
        // The whole upgrade menu starts inactive, and everything below is built inside it.
        GameObject upgrade = Make("upgradeMenu", root, false);
        menu.upgradeMenu = upgrade;
        // The name label and the name input sit at the same spot (-500, 320). The input's label
        // field is that same UILabel, so the input writes into the visible name.
        menu.playerName = Label("playerName", upgrade, -500, 320);
        menu.playerNameInputUpgradeMenu = Add<UIInput>("playerNameInputUpgradeMenu", upgrade, -500, 320);
        menu.playerNameInputUpgradeMenu.label = menu.playerName;
        menu.coinLabel = Label("coinLabel", upgrade, 200, 320);
        menu.jewelLabel = Label("jewelLabel", upgrade, 400, 320);
        menu.levelLabel = Label("levelLabel", upgrade, -300, 320);
        menu.experienceLabel = Label("experienceLabel", upgrade, -100, 320);
        menu.experienceBar = Add<UISlider>("experienceBar", upgrade, -100, 300);
        // Button returns the UIButton; the field takes its GameObject.
        menu.nextButtonGO = Button("nextButtonGO", upgrade, 500, -300).gameObject;

        // The four tabs, each with its normal and pressed look, and their panels.
        GameObject tabs = Make("Tabs", upgrade, 0, 250);
        // The out parameters write each tab's Normal and Pressed sprite objects straight into the
        // menu fields. The tabs sit at x -300, -100, 100 and 300 in Tabs at y 250.
        menu.weaponTap = Tab(tabs, "weaponTap", -300, out menu.weaponTapNormal, out menu.weaponTapPressed);
        menu.castleTap = Tab(tabs, "castleTap", -100, out menu.castleTapNormal, out menu.castleTapPressed);
        menu.spellTap = Tab(tabs, "spellTap", 100, out menu.spellTapNormal, out menu.spellTapPressed);
        menu.marketTap = Tab(tabs, "marketTap", 300, out menu.marketTapNormal, out menu.marketTapPressed);

        // Each level label sits on its upgrade button inside the tab's panel (the weapon tutorial
        // points the finger at the label's grandparent).
        GameObject weapons = Make("weaponPanel", upgrade);
        menu.weaponPanel = weapons;
        // UpgradeLabel makes the button under the panel and the label under the button. For
        // crossbowDamageLabel the chain is label, CrossbowDamageButton, weaponPanel.
        menu.crossbowDamageLabel = UpgradeLabel("crossbowDamageLabel", weapons, "CrossbowDamageButton", -300, 100);
        menu.crossbowRateLabel = UpgradeLabel("crossbowRateLabel", weapons, "CrossbowRateButton", -300, 0);
        menu.crossbowSpecialLabel = UpgradeLabel("crossbowSpecialLabel", weapons, "CrossbowSpecialButton", -300, -100);
        menu.catapultDamageLabel = UpgradeLabel("catapultDamageLabel", weapons, "CatapultDamageButton", 0, 100);
        menu.catapultRateLabel = UpgradeLabel("catapultRateLabel", weapons, "CatapultRateButton", 0, 0);
        menu.catapultSpecialLabel = UpgradeLabel("catapultSpecialLabel", weapons, "CatapultSpecialButton", 0, -100);
        menu.spellTowerDamageLabel = UpgradeLabel("spellTowerDamageLabel", weapons, "SpellTowerDamageButton", 300, 100);
        menu.spellTowerRateLabel = UpgradeLabel("spellTowerRateLabel", weapons, "SpellTowerRateButton", 300, 0);
        menu.spellTowerSpecialLabel = UpgradeLabel("spellTowerSpecialLabel", weapons, "SpellTowerSpecialButton", 300, -100);
        // The catapult cover sits over the catapult column at x 0 with a localized text. The spell
        // tower cover at x 300 gets no key.
        menu.catapultLockedPanel = Locked("catapultLockedPanel", weapons, 0, 0, "RequirePlayerLevelTxt");
        menu.spellTowerLockedPanel = Locked("spellTowerLockedPanel", weapons, 300, 0);

        // The castle panel uses the same column layout at x -300, 0 and 300, with covers over the
        // tower and lava columns.
        GameObject castle = Make("castlePanel", upgrade);
        menu.castlePanel = castle;
        menu.castleHealthLabel = UpgradeLabel("castleHealthLabel", castle, "CastleHealthButton", -300, 0);
        menu.towerDamageLabel = UpgradeLabel("towerDamageLabel", castle, "TowerDamageButton", 0, 100);
        menu.towerRateLabel = UpgradeLabel("towerRateLabel", castle, "TowerRateButton", 0, -100);
        menu.lavaDamageLabel = UpgradeLabel("lavaDamageLabel", castle, "LavaDamageButton", 300, 100);
        menu.lavaSpecialLabel = UpgradeLabel("lavaSpecialLabel", castle, "LavaSpecialButton", 300, -100);
        menu.towerLockedPanel = Locked("towerLockedPanel", castle, 0, 0, "RequireCastleHealthLevelTxt");
        menu.LavaLockedPanel = Locked("LavaLockedPanel", castle, 300, 0);

        GameObject spells = Make("spellPanel", upgrade);
        menu.spellPanel = spells;
        menu.manaLevelLabel = UpgradeLabel("manaLevelLabel", spells, "ManaLevelButton", -300, 100);
        menu.fireballLevelLabel = UpgradeLabel("fireballLevelLabel", spells, "FireballLevelButton", -300, -100);
        menu.timestopperLevelLabel = UpgradeLabel("timestopperLevelLabel", spells, "TimeStopperLevelButton", 0, 100);
        menu.warriorLevelLabel = UpgradeLabel("warriorLevelLabel", spells, "WarriorLevelButton", 0, -100);
        menu.HoALevelLabel = UpgradeLabel("HoALevelLabel", spells, "HoALevelButton", 300, 100);
        menu.lightningLevelLabel = UpgradeLabel("lightningLevelLabel", spells, "LightningLevelButton", 300, -100);

        // Market: BuyCoin reads the clicked item's name, Item1..Item8.
        GameObject market = Make("marketPanel", upgrade);
        // The market is laid out like the other tab panels, directly under upgradeMenu.
        menu.marketPanel = market;
        UILabel[] prices = new UILabel[8];
        for (int i = 0; i < 8; i++)
        {
            // Items go in two rows of four, at x -450 + (i % 4) * 300 and y 100 for i below 4,
            // else -100. For example, i 5 gives Item6 at (-150, -100). The names count from 1.
            UIButton item = Button("Item" + (i + 1), market, -450 + (i % 4) * 300, i < 4 ? 100 : -100);
            // Each price label is a child of its item button at the button's centre.
            prices[i] = Label("item" + (i + 1) + "PriceLabel", item.gameObject);
        }
        // prices[i] goes to the field for Item(i + 1).
        menu.item1PriceLabel = prices[0];
        menu.item2PriceLabel = prices[1];
        menu.item3PriceLabel = prices[2];
        menu.item4PriceLabel = prices[3];
        menu.item5PriceLabel = prices[4];
        menu.item6PriceLabel = prices[5];
        menu.item7PriceLabel = prices[6];
        menu.item8PriceLabel = prices[7];

        // Upgrade panel, with the tutorial background the tutorials switch on.
        GameObject panel = Make("UpgradePanel", upgrade, false);
        // The panel starts inactive and holds the upgrade details.
        menu.UpgradePanel = panel;
        // TutorBG is kept only as an inactive child of UpgradePanel, with no field.
        Make("TutorBG", panel, false);
        menu.upgradeUnitName = Label("upgradeUnitName", panel, 0, 200);
        menu.upgradeDescLabel = Label("upgradeDescLabel", panel, 0, 150);
        menu.upgradePropertiesName = Label("upgradePropertiesName", panel, 0, 100);
        menu.upgradeCurrentValue = Label("upgradeCurrentValue", panel, -100, 0);
        menu.upgradeNextValue = Label("upgradeNextValue", panel, 100, 0);
        menu.upgradeCostValue = Label("upgradeCostValue", panel, 0, -100);
        menu.upgradeUnitIcon = Sprite("upgradeUnitIcon", panel, -200, 200);
        menu.upgradeMoneyIcon = Sprite("upgradeMoneyIcon", panel, -100, -100);
        // As with nextButtonGO, the field takes the button's GameObject.
        menu.UpgradeButtonGO = Button("UpgradeButtonGO", panel, 0, -200).gameObject;

        // The info and not-enough-money popups start inactive inside upgradeMenu, each with an
        // icon and a label.
        menu.infoPanel = Make("infoPanel", upgrade, false);
        menu.infoIcon = Sprite("infoIcon", menu.infoPanel);
        menu.infoLabel = Label("infoLabel", menu.infoPanel);

        menu.notEnoughMoneyPanel = Make("notEnoughMoneyPanel", upgrade, false);
        menu.moneyIcon = Sprite("moneyIcon", menu.notEnoughMoneyPanel);
        menu.notEnoughMoneyLabel = Label("notEnoughMoneyLabel", menu.notEnoughMoneyPanel);
    }

    static void BuildSelectionMenu(MainMenuManager menu, GameObject root)
    {
        // The selection menu starts inactive and carries its own UIPanel.
        GameObject selection = Make("selectionMenu", root, false);
        menu.selectionMenu = selection;
        selection.AddComponent<UIPanel>();
        menu.stageNumber = Label("stageNumber", selection, 0, 320);
        menu.selectedSpellCount = Label("selectedSpellCount", selection, 300, 320);

        // Weapon buttons sit at x -300, 0 and 300 on y 150. Each has damage, rate and special
        // labels stacked 30 apart.
        menu.crossbowSelect = Button("crossbowSelect", selection, -300, 150).gameObject;
        menu.crossbowSelectDamage = Label("crossbowSelectDamage", menu.crossbowSelect, 0, 30);
        menu.crossbowSelectRate = Label("crossbowSelectRate", menu.crossbowSelect, 0, 0);
        menu.crossbowSelectSpecial = Label("crossbowSelectSpecial", menu.crossbowSelect, 0, -30);
        menu.catapultSelect = Button("catapultSelect", selection, 0, 150).gameObject;
        menu.catapultSelectDamage = Label("catapultSelectDamage", menu.catapultSelect, 0, 30);
        menu.catapultSelectRate = Label("catapultSelectRate", menu.catapultSelect, 0, 0);
        menu.catapultSelectSpecial = Label("catapultSelectSpecial", menu.catapultSelect, 0, -30);
        menu.spellTowerSelect = Button("spellTowerSelect", selection, 300, 150).gameObject;
        menu.spellTowerSelectDamage = Label("spellTowerSelectDamage", menu.spellTowerSelect, 0, 30);
        menu.spellTowerSelectRate = Label("spellTowerSelectRate", menu.spellTowerSelect, 0, 0);
        menu.spellTowerSelectSpecial = Label("spellTowerSelectSpecial", menu.spellTowerSelect, 0, -30);
        // The covers sit at the same spots as the catapult and spell tower buttons; only the
        // catapult cover has a localized key.
        menu.catapultSelectionLocked = Locked("catapultSelectionLocked", selection, 0, 150, "RequirePlayerLevelTxt");
        menu.spellTowerSelectionLocked = Locked("spellTowerSelectionLocked", selection, 300, 150);

        // The five spell buttons run from x -400 to 400 in steps of 200 on y -150, each with one
        // level label at its centre.
        menu.fireballSelect = Button("fireballSelect", selection, -400, -150).gameObject;
        menu.fireballSelectLevel = Label("fireballSelectLevel", menu.fireballSelect);
        menu.HoASelect = Button("HoASelect", selection, -200, -150).gameObject;
        menu.HoASelectLevel = Label("HoASelectLevel", menu.HoASelect);
        menu.warriorSelect = Button("warriorSelect", selection, 0, -150).gameObject;
        menu.warriorSelectLevel = Label("warriorSelectLevel", menu.warriorSelect);
        menu.timeStopperSelect = Button("timeStopperSelect", selection, 200, -150).gameObject;
        menu.timeStopperSelectLevel = Label("timeStopperSelectLevel", menu.timeStopperSelect);
        menu.lightningSelect = Button("lightningSelect", selection, 400, -150).gameObject;
        menu.lightningSelectLevel = Label("lightningSelectLevel", menu.lightningSelect);

        // The stage's monsters are moved into this panel; the rest wait out of view.
        GameObject monsters = Make("stageMonsterPanel", selection, -560, 0);
        menu.stageMonsterPanel = monsters;
        // A 150 by 700 widget at (-560, 0) gives the panel the size the monster entries are fitted
        // to.
        UIWidget panelWidget = monsters.AddComponent<UIWidget>();
        panelWidget.width = 150;
        panelWidget.height = 700;
        string[] names = { "Spider", "Wolf", "Snail", "Bee", "Minator", "Indian", "MotherSpider", "OneEyed", "DragonflyMan" };
        // Entry i belongs to monster type i, and its sprite is 150 wide, the panel widget's width.
        // Entries start at y -2000, below the view.
        for (int i = 0; i < 9; i++)
        {
            // An entry holds its sprite (sized to the panel by the menu) and the child "Spider".
            GameObject entry = Make("monsterUI" + i, selection, 0, -2000);
            UISprite sprite = Sprite("monsterUISprites" + i, entry);
            sprite.width = 150;
            sprite.height = 100;
            // The child "Spider" shows the monster: a looping idle clip named after it.
            GameObject spider = Make("Spider", entry);
            // The idle clip has one blank frame, and its name comes from the type's name, e.g.
            // "BeeIdle" for i 3.
            tk2dSpriteAnimationClip idle = new tk2dSpriteAnimationClip();
            idle.name = names[i] + "Idle";
            idle.frames = new tk2dSpriteAnimationFrame[] { new tk2dSpriteAnimationFrame() };
            // The sprite gets its own clip library holding only the idle clip, and Play is called
            // on it as soon as it is built.
            tk2dAnimatedSprite animated = spider.AddComponent<tk2dAnimatedSprite>();
            animated.anim = spider.AddComponent<tk2dSpriteAnimation>();
            animated.anim.clips = new tk2dSpriteAnimationClip[] { idle };
            animated.Play();
            // monsterUI and monsterUISprites are filled together, so index i in both lists is type
            // i.
            menu.monsterUI.Add(entry);
            menu.monsterUISprites.Add(sprite);
        }

        // The monster info popup starts inactive with a name label above the info label.
        menu.monsterInfoPanel = Make("monsterInfoPanel", selection, false);
        menu.monsterNameLabel = Label("monsterNameLabel", menu.monsterInfoPanel, 0, 100);
        menu.monsterInfoLabel = Label("monsterInfoLabel", menu.monsterInfoPanel);
    }

    // --- small makers ---

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Parenting comes first so that the local position below is relative to the parent.
            go.transform.parent = parent.transform;
        }
        // Menu objects always get local z 0. Only Build places objects in depth.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Make(string name, GameObject parent, bool active)
    {
        // The object is made active and then switched, so SetActive(false) leaves it and its
        // children hidden.
        GameObject go = Make(name, parent);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component
    {
        // Add and the helpers below it pass x and y straight to Make, so their defaults put a
        // widget at its parent's origin.
        return Make(name, parent, x, y).AddComponent<T>();
    }

    static UILabel Label(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Add<UILabel>(name, parent, x, y);
    }

    static UISprite Sprite(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Add<UISprite>(name, parent, x, y);
    }

    static UIButton Button(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        // Every button also carries a UISprite on the same object.
        go.AddComponent<UISprite>();
        return go.AddComponent<UIButton>();
    }

    /// <summary>A tutorial hint: an inactive text object showing that key's text.</summary>
    static GameObject Hint(string name, GameObject parent, string key)
    {
        // The UILocalize key, not a fixed text, decides what the hint shows.
        GameObject go = Label(name, parent).gameObject;
        go.AddComponent<UILocalize>().key = key;
        go.SetActive(false);
        return go;
    }

    static GameObject Tab(GameObject tabs, string name, float x, out GameObject normal, out GameObject pressed)
    {
        // The Normal and Pressed sprites are children of the tab button and start active.
        GameObject tab = Button(name, tabs, x, 0).gameObject;
        normal = Sprite(name + "Normal", tab).gameObject;
        pressed = Sprite(name + "Pressed", tab).gameObject;
        return tab;
    }

    static UILabel UpgradeLabel(string name, GameObject panel, string button, float x, float y)
    {
        // The button is created but not returned; only its label reaches the caller.
        return Label(name, Button(button, panel, x, y).gameObject);
    }

    /// <summary>A locked cover with its child "Label"; the menu sets the text of those without a key.</summary>
    static GameObject Locked(string name, GameObject parent, float x, float y, string key = null)
    {
        // The cover is a sprite with a child "Label".
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<UISprite>();
        UILabel label = Label("Label", go);
        // With no key the label gets no UILocalize.
        if (key != null)
        {
            label.gameObject.AddComponent<UILocalize>().key = key;
        }
        return go;
    }

    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        // Besides its name, each menu clip is given a length of one second.
        clip.length = 1f;
        return clip;
    }
}
