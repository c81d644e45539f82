using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A monster walks and an arrow hurts it, a stage plays, and the first-stage tutorial, through the host's Game scene.</summary>
public class StageTests
{
    [Fact]
    public void ASpiderWalksOnceItsStatsAreLoadedAndAnArrowHurtsIt()
    {
        Play.Stage(1, 0, new int[0]);
        GameObject spider = Object.Instantiate(StageManager.instance.monsterList[0].monsterPrefab, new Vector3(-100, 300, 190), Quaternion.identity) as GameObject;
        SpiderScript script = spider.GetComponentInChildren<SpiderScript>();
        // Without its stats it stands; loaded, it walks 120 a second to the left.
        Launch.Run("wait 0.1");
        Assert.Equal(-100f, spider.transform.position.x);

        script.LoadStats();
        for (int frame = 1; frame <= 5; frame++)
        {
            Player.Frame();
            Assert.Equal(-100 - 120 * 0.02 * frame, spider.transform.position.x, 3);
        }

        // A crossbow arrow that meets it takes the crossbow's 20 from its 46 + 3 for stage 1.
        Launch.Run("wait 0.6");
        Vector3 screen = Camera.main.WorldToScreenPoint(spider.transform.position);
        Launch.Run("tap " + screen.x + " " + screen.y, "wait 0.6");
        Assert.Equal(46 + 3 - 20, script.currentHealth);
    }

    [Fact]
    public void AStagePlays()
    {
        Play.Stage(1, 0, new[] { 1 });
        StageManager stage = StageManager.instance;
        GameManager game = GameManager.instance;
        GUIManager gui = GUIManager.instance;
        Launch.Run("wait 4");
        float timeBar = gui.levelProgressBar.value;

        // The waves computed for the stage come in across the lanes and walk to the castle.
        Assert.Equal(WaveCalculator.instance.waves[0].monsterType, stage.stageMonster[0].GetComponentInChildren<BaseMonster>().monsterType);
        Launch.Run("wait 8");
        Assert.True(stage.stageMonster.Select(m => m.transform.position.y).Distinct().Count() >= 3);
        Assert.Contains(stage.stageMonster, m => m.GetComponentInChildren<BaseMonster>().monsterState == BaseMonster.MonsterState.Attack);

        // They hurt the castle; the label and bar follow.
        string shown = Launch.Run("wait 3", "show");
        Assert.True(game.castleCurrentHealth < 100);
        Assert.Contains("healthLabel: " + game.castleCurrentHealth + "\n", shown);
        Assert.Equal(game.castleCurrentHealth / 100f, gui.castleHealthBar.value, 3);

        // Mana spent on a spell comes back one point every 2.5 s; the label and bar follow.
        Launch.Run("click SpellOneButton", "wait 0.2", "tap 900 600");
        Assert.Equal(80f, game.currentMana);
        shown = Launch.Run("wait 2.5", "show");
        Assert.Contains("manaLabel: 81\n", shown);
        Assert.Equal(0.81f, gui.manaBar.value, 3);

        // The stage time bar runs down from full over the stage's time.
        float total = WaveCalculator.instance.stageTotalTime;
        Assert.True(gui.levelProgressBar.value < timeBar);
        Assert.Equal((total - stage.gameTime) / total, gui.levelProgressBar.value, 3);
    }

    [Fact]
    public void TheFirstStageTeachesOneStepAtATime()
    {
        Launch.Start();
        // Before their turns neither a touch nor the spell button does anything.
        string shown = Launch.Run("click PlayButton", "wait 2", "tap 900 320", "click SpellOneButton", "wait 0.2", "show");
        Assert.Contains("scene: Game", shown);
        Assert.Contains("manaLabel: 100\n", shown);
        Assert.DoesNotContain(Player.Objects, go => go.tag == "Arrow");

        // One spider, stopped in view right of the castle collider, with the order to shoot it; three
        // arrows kill it.
        shown = Launch.Run("wait 18", "show");
        Assert.Contains("tutorialList1: Tap the spider to shoot it.", shown);
        Vector3 spider = TutorialManager.instance.tutorialSpiders[0].transform.position;
        Assert.InRange(Camera.main.WorldToScreenPoint(spider).x, 400, Screen.width);
        Assert.True(spider.x > GameObject.FindGameObjectWithTag("CastleCollider").transform.position.x);
        shown = Launch.Run("tap 535 480", "wait 0.8", "tap 535 480", "wait 0.8", "tap 535 480", "wait 15", "show");
        Assert.Equal(5, PlayerProperties.GetCoin());

        // Then two; both must be shot.
        Assert.Contains("tutorialList2: Shoot both spiders.", shown);
        Assert.Equal(2, shown.Split('\n').Count(line => line.StartsWith("Spider Run")));
        Launch.Run("tap 535 570", "wait 0.8", "tap 535 570", "wait 0.8", "tap 535 570", "wait 0.8");
        shown = Launch.Run("tap 535 390", "wait 0.8", "tap 535 390", "wait 0.8", "tap 535 390", "wait 16", "show");
        Assert.Equal(15, PlayerProperties.GetCoin());

        // Then three, for the spell; after it the refill turn gives gems and ends in a refill.
        Assert.Contains("tutorialList3: Tap the spell button, then the spiders.", shown);
        shown = Launch.Run("click SpellOneButton", "wait 0.3", "hold 520 480 0.5", "wait 2", "click JemButton", "show");
        Assert.Equal(30, PlayerProperties.GetCoin());
        Assert.Contains("refillTutor: Tap the mana button to refill your mana.", shown);
        Assert.Contains("[tutorialRefillPanel]", shown);
        shown = Launch.Run("click RefillButton", "show");
        Assert.Contains("manaLabel: 100\n", shown);
        Assert.Contains("jewelLabel: 3\n", shown);

        // Three more, the spell again, then the tutorial victory; back in the menu the stage is 1.
        shown = Launch.Run("wait 15", "click SpellOneButton", "wait 0.3", "hold 520 480 0.5", "wait 3", "show");
        Assert.Contains("[victoryPanel]", shown);
        shown = Launch.Run("click LoadMainMenu", "wait 1", "show");
        Assert.Contains("[upgradeMenu]", shown);
        Assert.Equal(1, PlayerProperties.GetStageNumber());
    }
}
