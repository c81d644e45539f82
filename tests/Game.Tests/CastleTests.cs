/*
 * Plays stage 1 with castle and mana upgrades applied through Stage.Start and Stage.Upgrade, then
 * checks that the castle's labels, active towers, lava, texture, arrows and lava effects match the
 * castle level. Time moves only through "wait 0.02" commands, and between them the test reads the
 * live objects held by GameManager.instance and StageManager.instance. ActiveTowers reports the
 * six tower fields in a fixed order, so each expected array lists its towers in that order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The castle's health, mana, looks, towers and lava follow its upgrades.</summary>
public class CastleTests
{
    [Fact]
    public void CastleDefencesFollowTheUpgrades()
    {
        // Castle level 5 and mana level 3 from the upgrades; no touch is made in this test.
        Stage.Start(1, castle: 4, mana: 2);
        string shown = Launch.Run("show");
        // The trailing newline stops 140 from matching a longer number such as 1400.
        Assert.Contains("healthLabel: 140\n", shown);
        Assert.Contains("manaLabel: 120\n", shown);
        Assert.Equal(new[] { "firstWoodTower" }, ActiveTowers());
        Assert.False(GameManager.instance.lava.activeSelf);

        // The tower shoots at the monster nearest the castle, and kills; the castle looks damaged
        // at 70% and 40% of its health.
        GameManager game = GameManager.instance;
        // Arrows stay in the scene for several frames; Add returns false for one already seen, so
        // each arrow is checked once.
        HashSet<GameObject> seen = new HashSet<GameObject>();
        int shots = 0;
        // There is no frame limit: the loop ends only when the monsters bring the castle's health
        // to zero or below.
        while (game.castleCurrentHealth > 0)
        {
            Launch.Run("wait 0.02");
            foreach (GameObject arrow in Player.Objects.Where(go => go.name == "CastleArrow(Clone)" && seen.Add(go)))
            {
                Vector3 nearest = StageManager.instance.stageMonster.Select(m => m.transform.position)
                    .OrderBy(p => Vector3.Distance(p, game.castleGO.transform.position)).First();
                Vector3 toNearest = nearest - arrow.transform.position;
                // The arrow's rotation applied to Vector3.left gives its flight direction;
                // stretched to the monster's distance, it lands on the monster if the aim is
                // exact. At 300 units, a tolerance of 40 allows about 7.6 degrees of error.
                Vector3 flight = arrow.transform.rotation * Vector3.left;
                Assert.True(Vector3.Distance(flight * toNearest.magnitude, toNearest) < 40, "the arrow flies at the nearest monster");
                shots++;
            }
            // The comparisons are strict, so exactly 70% already shows LessDamage and exactly 40%
            // shows MuchDamage.
            float share = game.castleCurrentHealth / game.castleHealth;
            string looks = share > 0.7f ? "Normal" : share > 0.4f ? "LessDamage" : "MuchDamage";
            Assert.Equal("castleWood" + looks, game.castleGO.renderer.material.mainTexture.name);
        }
        Assert.True(shots > 5);
        Assert.True(game.monsterKill > 0);

        // Castle level 10: two stone towers and the lava, which slows monsters by 30% and burns them.
        Launch.Run("click LoadMainMenu", "wait 0.5");
        Stage.Upgrade(castle: 5);
        Launch.Run("click NextButton", "click StartGame", "wait 0.1");
        Assert.Equal(new[] { "firstStoneTower", "secondStoneTower" }, ActiveTowers());
        Assert.True(GameManager.instance.lava.activeSelf);
        Dictionary<BaseMonster, int> health = new Dictionary<BaseMonster, int>();
        int slowed = 0, burnt = 0;
        // 1500 steps of 0.02 s cover 30 s of game time.
        for (int frame = 0; frame < 1500; frame++)
        {
            Launch.Run("wait 0.02");
            foreach (BaseMonster monster in StageManager.instance.stageMonster.Select(m => m.GetComponentInChildren<BaseMonster>()))
            {
                float x = monster.transform.position.x;
                int before;
                // Only monsters in the Run state inside the x band from -570 to -405 are checked
                // for the slowdown.
                if (x < -405 && x > -570 && monster.monsterState == BaseMonster.MonsterState.Run)
                {
                    float normal = StageManager.instance.monsterList[monster.monsterType].monsterPrefab.GetComponentInChildren<BaseMonster>().speed;
                    Assert.Equal(normal * 0.7f, monster.speed, 3);
                    slowed++;
                    // A burn counts only when health fell by exactly lavaDamage since the previous
                    // step, so a step where an arrow also hit is not counted; the health recorded
                    // below for every monster gives the baseline.
                    if (health.TryGetValue(monster, out before) && before - monster.currentHealth == GameManager.instance.lavaDamage)
                    {
                        burnt++;
                    }
                }
                health[monster] = monster.currentHealth;
            }
        }
        Assert.True(slowed > 0 && burnt > 0);

        // Castle level 20: two brick towers.
        Launch.Run("click LoadMainMenu", "wait 0.5");
        Stage.Upgrade(castle: 10);
        Launch.Run("click NextButton", "click StartGame", "wait 0.1");
        Assert.Equal(new[] { "firstBrickTower", "secondBrickTower" }, ActiveTowers());
        Assert.Equal("castleBrickNormal", GameManager.instance.castleGO.renderer.material.mainTexture.name);
    }

    static string[] ActiveTowers()
    {
        GameManager game = GameManager.instance;
        GameObject[] towers = { game.firstWoodTower, game.secondWoodTower, game.firstStoneTower, game.secondStoneTower, game.firstBrickTower, game.secondBrickTower };
        return towers.Where(tower => tower.activeSelf).Select(tower => tower.name).ToArray();
    }
}
