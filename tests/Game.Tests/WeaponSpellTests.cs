using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a stage from the start: the chosen progress, then the menu's own buttons.</summary>
static class Play
{
    /// <summary>A start at that stage (see Launch.AtStage) with the weapon, the spells and any other
    /// progress made by the game's own calls, then into the Game scene's first frame from the menu.</summary>
    public static void Stage(int stage, int weapon, int[] spells, Action progress = null)
    {
        Launch.AtStage(stage, () =>
        {
            PlayerProperties.SetSelectedWeapon(weapon);
            PlayerProperties.spells = new List<int>(spells);
            PlayerProperties.SetSelectedSpell();
            progress?.Invoke();
        });
        Launch.Run("click PlayButton", "click NextButton", "click StartGame", "wait 0.02");
    }

    /// <summary>The monster attacking the castle nearest the weapons' height.</summary>
    public static BaseMonster Attacker()
    {
        return StageManager.instance.stageMonster.Select(m => m.GetComponentInChildren<BaseMonster>())
            .Where(m => m.monsterState == BaseMonster.MonsterState.Attack).OrderBy(m => Mathf.Abs(m.transform.position.y)).First();
    }

    /// <summary>A monster of that kind (6 on: bosses) walking in on lane i from x, made the way
    /// StageManager makes one.</summary>
    public static BaseMonster Place(int kind, int lane, float x)
    {
        Vector3 at = StageManager.instance.spawnPoints[lane].position;
        Monsters monsters = kind < 6 ? StageManager.instance.monsterList[kind] : StageManager.instance.bossList[kind - 6];
        GameObject monster = UnityEngine.Object.Instantiate(monsters.monsterPrefab, new Vector3(x, at.y, at.z - lane), Quaternion.identity) as GameObject;
        BaseMonster script = monster.GetComponentInChildren<BaseMonster>();
        script.isCreated = true;
        return script;
    }

    /// <summary>Taps at the monster, then runs frames until the condition holds (at most 2 s).</summary>
    public static void Shoot(BaseMonster at, Func<bool> until)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(at.transform.position);
        Launch.Run("tap " + screen.x + " " + screen.y);
        for (int frame = 0; frame < 100 && !until(); frame++)
        {
            Player.Frame();
        }
        Assert.True(until());
    }

    /// <summary>Holds a touch at screen (x, y); returns the time of each shot that left `from`, checking
    /// that each one heads for the touch. `each` runs every frame.</summary>
    public static List<float> Hold(float x, float y, float seconds, Vector3 from, Action each = null)
    {
        Vector3 touch = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));
        Vector3 aim = new Vector3(touch.x - from.x, touch.y - from.y, 0).normalized;
        List<float> shots = new List<float>();
        HashSet<GameObject> leaving = new HashSet<GameObject>();
        int held = (int)Math.Round(seconds / 0.02f);
        for (int frame = 0; frame < held + 10; frame++)
        {
            // Down, held, up, then a few frames for a shot still on its way out.
            if (frame <= held)
            {
                Player.SetTouch(new Vector2(x, y), frame == 0 ? TouchPhase.Began : frame < held ? TouchPhase.Stationary : TouchPhase.Ended);
            }
            else
            {
                Player.ClearTouch();
            }
            Player.Frame();
            foreach (GameObject shot in Player.Objects.Where(go => go.tag == "Arrow" || go.tag == "Bomb" || go.tag == "Spell"))
            {
                Vector3 at = shot.transform.position;
                if (at == from && leaving.Add(shot))
                {
                    shots.Add(Time.time);
                }
                else if (at != from && leaving.Remove(shot))
                {
                    Assert.True(Vector3.Dot(new Vector3(at.x - from.x, at.y - from.y, 0).normalized, aim) > 0.999f, "a shot heads for the touch");
                }
            }
            each?.Invoke();
        }
        return shots;
    }
}

/// <summary>Weapons and spells, and the hit and mana rules they rest on.</summary>
public class WeaponSpellTests
{
    [Fact]
    public void WeaponsFireTowardTheTouchAtTheUpgradedRate()
    {
        Action[] upgradeRate = { UpgradeController.SetCrossbowRate, UpgradeController.SetCatapultRate, UpgradeController.SetSpellTowerRate };
        Func<float>[] rate = { UpgradeController.GetCrossbowRate, UpgradeController.GetCatapultRate, UpgradeController.GetSpellTowerRate };
        for (int weapon = 0; weapon < 3; weapon++)
        {
            Play.Stage(1, weapon, new int[0], () =>
            {
                for (int i = 0; i < 10; i++)
                {
                    upgradeRate[weapon]();
                }
            });
            Launch.Run("wait 12");
            InputManager input = InputManager.instance;
            Vector3 from = weapon == 2 ? input.spellTower.Find("SpawnPoint").position : weapon == 1 ? input.catapult.position : input.crossbowPos.position;
            BaseMonster target = Play.Attacker();
            List<string> bars = new List<string> { "MonsterHealthGreenBG" };
            Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
            List<float> shots = Play.Hold(screen.x, screen.y, 2.2f, from, () =>
            {
                string bar = target.hpBar.transform.Find("Frontground").GetComponent<UISprite>().spriteName;
                if (bars.Last() != bar)
                {
                    bars.Add(bar);
                }
            });

            // Ten rate upgrades: the shots follow each other at the upgraded rate, to the frame.
            Assert.True(shots.Count >= 3);
            for (int i = 1; i < shots.Count; i++)
            {
                Assert.InRange(shots[i] - shots[i - 1], rate[weapon]() - 0.01f, rate[weapon]() + 0.03f);
            }

            // The target's bar turns yellow (the crossbow's 20 of 49), red, and it dies for coins and a kill.
            Assert.True(bars.IndexOf("MonsterHealthRedBG") > (weapon == 0 ? bars.IndexOf("MonsterHealthYellowBG") : 0));
            Assert.True(GameManager.instance.monsterKill > 0);
            Assert.Equal(GameManager.instance.monsterKill, PlayerProperties.GetMonsterKill());
            Assert.Equal(5 * GameManager.instance.monsterKill, PlayerProperties.GetCoin());

            // Touches on the spell-button corner do not fire.
            Assert.Empty(Play.Hold(1200, 40, 1f, from));
        }
    }

    [Fact]
    public void SpellsRunOnManaAndCoolDown()
    {
        Play.Stage(1, 0, new[] { 0, 1, 2 });
        GameManager game = GameManager.instance;
        GUIManager gui = GUIManager.instance;
        GameObject[] buttons = { gui.spell1, gui.spell2, gui.spell3 };

        // Every spell starts the stage cooling down, its button off until the cooldown ends: a press does nothing.
        Assert.All(buttons, b => Assert.False(b.collider.enabled));
        Launch.Run("click SpellOneButton", "wait 0.2");
        Assert.Equal(100f, game.currentMana);
        Launch.Run("wait 13.8");
        Assert.All(buttons, b => Assert.True(b.collider.enabled));

        // Fireball: placed by a drag, aimed by a second touch, launched through the monsters in its way.
        BaseMonster target = Play.Attacker();
        int kills = game.monsterKill;
        Launch.Run("click SpellOneButton", "wait 0.2");
        Assert.Equal(70f, game.currentMana);
        Assert.False(gui.spell1.collider.enabled);
        Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
        Launch.Run("hold 700 360 0.2", "hold " + screen.x + " " + screen.y + " 0.2", "wait 0.7");
        Assert.True(game.monsterKill > kills);
        Assert.True(target.dead);

        // Hail of arrows: for a second arrows rain on the released spot, hurting the monsters there only.
        target = Play.Attacker();
        int health = target.currentHealth;
        Dictionary<BaseMonster, int> far = StageManager.instance.stageMonster.Select(m => m.GetComponentInChildren<BaseMonster>())
            .Where(m => m.transform.position.x > 100).ToDictionary(m => m, m => m.currentHealth);
        float mana = game.currentMana;
        Launch.Run("click SpellTwoButton", "wait 0.2");
        Assert.Equal(mana - 20, game.currentMana);
        screen = Camera.main.WorldToScreenPoint(target.transform.position);
        Launch.Run("tap " + screen.x + " " + screen.y, "wait 1.5");
        Assert.True(target.currentHealth <= health - 20);
        Assert.All(far, m => Assert.Equal(m.Value, m.Key.currentHealth));

        // Warrior: the held lane's indicator blinks; sent down that lane the warrior fights its
        // monsters only, one blow every 2 s however many come, and dies in turn, and they walk on.
        int lane = 2;
        mana = game.currentMana;
        Launch.Run("click SpellThreeButton", "wait 0.2");
        Assert.Equal(mana - 25, game.currentMana);
        Assert.All(StageManager.instance.spawnPoints, p => Assert.True(p.Find("Indicator").gameObject.activeSelf));
        Renderer indicator = StageManager.instance.spawnPoints[lane].Find("Indicator").renderer;
        List<float> alphas = new List<float>();
        Assert.Empty(Play.Hold(900, 540 + 300 - 90 * lane, 0.6f, InputManager.instance.crossbowPos.position, () => alphas.Add(indicator.material.color.a)));
        Assert.True(alphas.IndexOf(0f) > 0 && alphas.LastIndexOf(1f) > alphas.IndexOf(0f));
        Assert.All(StageManager.instance.spawnPoints, p => Assert.False(p.Find("Indicator").gameObject.activeSelf));
        WarriorController warrior = gui.warrior.GetComponent<WarriorController>();
        Assert.Equal(190f - lane, warrior.transform.position.z);
        float x = warrior.transform.position.x + 100;
        BaseMonster[] snails = Enumerable.Range(0, 4).Select(i => Play.Place(2, lane, x + 10 * i)).ToArray();
        BaseMonster other = Play.Place(2, lane - 1, x - 30);
        Launch.Run("wait 1");
        Assert.True(warrior.dead);
        Assert.InRange(snails.Sum(snail => 74 - snail.currentHealth), 0, warrior.damage);
        Assert.Equal(74, other.currentHealth);
        Assert.All(snails, snail => Assert.Equal(BaseMonster.MonsterState.Run, snail.monsterState));

        // Time stopper: the monsters and the stage time stand still; when it ends, the stage time is pushed on by its length.
        Play.Stage(1, 0, new[] { 3, 4 }, () => PlayerProperties.SetJewel(1));
        game = GameManager.instance;
        gui = GUIManager.instance;
        StageManager stage = StageManager.instance;
        Launch.Run("wait 12.5");
        float startTime = stage.startTime;
        Launch.Run("click SpellOneButton", "wait 0.2");
        Assert.Equal(60f, game.currentMana);
        List<Vector3> at = stage.stageMonster.Select(m => m.transform.position).ToList();
        float gameTime = stage.gameTime;
        Launch.Run("wait 1.5");
        Assert.Equal(at, stage.stageMonster.Select(m => m.transform.position));
        Assert.Equal(gameTime, stage.gameTime);
        Launch.Run("wait 0.5");
        Assert.Equal(startTime + 2, stage.startTime);
        Assert.NotEqual(at, stage.stageMonster.Take(at.Count).Select(m => m.transform.position));

        // Lightning: the monsters near the spot take its 50, five at a time, for its 35 mana.
        target = Play.Attacker();
        health = target.currentHealth;
        far = stage.stageMonster.Select(m => m.GetComponentInChildren<BaseMonster>())
            .Where(m => m.transform.position.x > 100).ToDictionary(m => m, m => m.currentHealth);
        mana = game.currentMana;
        Launch.Run("click SpellTwoButton", "wait 0.2");
        Assert.Equal(mana - 35, game.currentMana);
        screen = Camera.main.WorldToScreenPoint(target.transform.position);
        Launch.Run("tap " + screen.x + " " + screen.y, "wait 0.5");
        Assert.InRange(target.currentHealth, health - 45, health - 5);
        Launch.Run("wait 0.7");
        Assert.Equal(health - 50, target.currentHealth);
        Assert.All(far, m => Assert.Equal(m.Value, m.Key.currentHealth));

        // The refill panel freezes the stage; cancelled it changes nothing; a gem fills the mana and
        // ends the cooldowns.
        mana = game.currentMana;
        Assert.Contains("[refillPanel]", Launch.Run("click JemButton", "show"));
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("[refillPanel]", Launch.Run("click CancelRefillButton", "show"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(mana, game.currentMana);
        string shown = Launch.Run("click JemButton", "click RefillButton", "show");
        Assert.Contains("manaLabel: 100\n", shown);
        Assert.Contains("jewelLabel: 0\n", shown);
        Assert.True(gui.spell1.collider.enabled && gui.spell2.collider.enabled);

        // Cast again, the buttons stay off after their cooldowns while the mana is short, and the
        // time stopper does nothing without its mana.
        Launch.Run("click SpellOneButton", "wait 0.2", "click SpellTwoButton", "wait 0.2", "tap 900 500", "wait 10");
        Assert.True(game.currentMana < 35);
        Assert.Equal(UIButtonColor.State.Disabled, gui.spell1.GetComponent<UIButton>().state);
        Assert.False(gui.spell1.collider.enabled || gui.spell2.collider.enabled);
        mana = game.currentMana;
        Launch.Run("click SpellOneButton", "wait 0.2");
        Assert.False(game.timeStop);
        Assert.Equal(mana, game.currentMana);
    }

    [Fact]
    public void EachHitKindDamagesAndSlowsByItsRule()
    {
        // Arrow: the crossbow's damage and a moment at a fifth of the speed; with the crossbow special
        // it pierces on with the share the special keeps (20 of 20: 4).
        Play.Stage(1, 0, new int[0], UpgradeController.SetCrossbowSpecial);
        BaseMonster first = Play.Place(0, 3, -100), second = Play.Place(0, 3, 100);
        Launch.Run("wait 0.7");
        Play.Shoot(first, () => first.currentHealth < 49);
        Assert.Equal(49 - 20, first.currentHealth);
        Assert.Equal(120 / 5f, first.speed);
        Play.Shoot(second, () => second.currentHealth < 49);
        Assert.Equal(49 - 4, second.currentHealth);
        Launch.Run("wait 0.1");
        Assert.Equal(120f, first.speed);

        // Bomb: the catapult's damage to every monster in the blast; only a boss slows, to half for 0.2 s.
        Play.Stage(1, 1, new int[0]);
        BaseMonster spider = Play.Place(0, 3, -380), boss = Play.Place(6, 4, -380);
        Launch.Run("wait 1.2");
        Play.Shoot(spider, () => spider.currentHealth < 49);
        Assert.Equal(49 - 45, spider.currentHealth);
        Assert.Equal(280 - 45, boss.currentHealth);
        Assert.Equal(120f, spider.speed);
        Assert.Equal(60f, boss.speed);
        Launch.Run("wait 0.3");
        Assert.Equal(120f, boss.speed);

        // Spell bolt: the spell tower's damage, and the special's slow (40%) for a second. Mana, full,
        // stays at its maximum.
        Play.Stage(1, 2, new int[0]);
        boss = Play.Place(6, 3, -380);
        Launch.Run("wait 1.2");
        Play.Shoot(boss, () => boss.currentHealth < 280);
        Assert.Equal(280 - 70, boss.currentHealth);
        Assert.Equal(120 * 0.6f, boss.speed, 3);
        Launch.Run("wait 1.1");
        Assert.Equal(120f, boss.speed);
        Launch.Run("wait 3");
        Assert.Equal(GameManager.instance.mana, GameManager.instance.currentMana);
    }
}
