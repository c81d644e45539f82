// Builds the scene "Components" in code: EnemyCreator spawning its waves of MonsterOne, MonsterThree and
// TestMove over 8 lanes laid as in the Game scene, and a FlashObject sprite. GameManager, StageManager
// and GUIManager are there, switched off, for what a monster's LoadStats and Update read.
using UnityEngine;

public static class ComponentsScene
{
    public static void Build()
    {
        // Camera: orthographic, one world unit per screen pixel, screen centre at world (0, 0).
        Camera camera = GameScene.MakeCamera("Main Camera");
        camera.gameObject.tag = "MainCamera";

        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        game.enabled = false;
        game.monsterAudio.Add(new MonsterAudio());
        // The walking monsters measure their distance from GameManager.castle; this scene has no castle,
        // so it lies far off and they walk on.
        game.castle = GameScene.Make("castle", null, -100000, 0, 190).transform;
        new GameObject("StageManager").AddComponent<StageManager>().enabled = false;
        GUIManager gui = new GameObject("GUIManager").AddComponent<GUIManager>();
        gui.enabled = false;
        gui.castleGO = new GameObject("castleGO").transform;
        gui.backgroundGO = new GameObject("backgroundGO").transform;
        gui.uiCam = camera;
        gui.monstersHPPanel = new GameObject("monstersHPPanel");
        gui.monsterHpBar = GamePrefabs.Build().monsterHpBar;

        EnemyCreator creator = new GameObject("EnemyCreator").AddComponent<EnemyCreator>();
        creator.spawnPoints = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            creator.spawnPoints[i] = GameScene.Make("SpawnPoint" + i, null, Screen.width / 2f, 300 - 90 * i, 190).transform;
        }
        creator.enemyList.Add(Enemy(() => GamePrefabs.Monster<MonsterOne>("MonsterOne", null)));
        creator.enemyList.Add(Enemy(() => GamePrefabs.Monster<MonsterThree>("MonsterThree", null)));
        creator.enemyList.Add(Enemy(() =>
        {
            GameObject monster = new GameObject("TestMove");
            monster.AddComponent<TestMove>();
            GamePrefabs.Animated(monster, GamePrefabs.Clip("Run", true));
            return monster;
        }));

        GameObject flash = new GameObject("Flash");
        flash.AddComponent<UISprite>();
        flash.AddComponent<FlashObject>();
    }

    static Enemys Enemy(System.Func<GameObject> build)
    {
        Enemys enemy = new Enemys();
        enemy.monsterPrefab = Player.BuildPrefab(build);
        enemy.minStage = 0;
        return enemy;
    }
}
