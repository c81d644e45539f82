using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The other components do what their code says, in the game's scenes (CameraStrech,
/// LavaController with BubbleSound) or in the host's Components scene (EnemyCreator with MonsterOne,
/// MonsterThree and TestMove, FlashObject).
/// </summary>
public class ComponentTests
{
    [Fact]
    public void TheGameScenesStretchTheBackgroundAndBubbleTheLava()
    {
        Launch.Start();
        Assert.Equal(new Vector3(1920, 1080, 1), Named("Background").transform.localScale);

        // Castle level 10 brings the lava; stage 2 is a normal stage.
        PlayerProperties.SetStageNumber();
        PlayerProperties.SetTutorialFinished();
        for (int i = 0; i < 9; i++)
        {
            UpgradeController.SetCastleHealth();
        }
        Launch.Run("click PlayButton", "click NextButton", "click StartGame", "wait 0.1");
        Assert.Equal(new Vector3(1920, 1080, 1), Named("Background").transform.localScale);

        // One bubble at a time, never the same twice running, each with its sound.
        List<tk2dSpriteAnimator> bubbles = Named("Lava").GetComponent<LavaController>().bubbles;
        List<int> played = new List<int>();
        for (int frame = 0; frame < 500; frame++)
        {
            bool[] before = bubbles.Select(b => b.Playing).ToArray();
            Launch.Run("wait 0.02");
            played.AddRange(Enumerable.Range(0, 3).Where(b => bubbles[b].Playing && !before[b]));
        }
        Assert.True(played.Count >= 3);
        Assert.All(played.Skip(1).Zip(played), pair => Assert.NotEqual(pair.First, pair.Second));
        Assert.Equal("bubbleSFX", GameManager.instance.GetComponent<AudioSource>().clip.name);

        // The stretch follows the screen every frame.
        Screen.width = 1000;
        Launch.Run("wait 0.02");
        Assert.Equal(1000, Named("Background").transform.localScale.x, 2);
    }

    [Fact]
    public void TheComponentsSceneSpawnsPatternedWavesOfWalkingMonsters()
    {
        Launch.Start();
        Random.seed = 7;

        // Space forces the first wave before the first timed one (at 2 s): one monster, walking left.
        Launch.Run("load Components", "key Space");
        EnemyCreator creator = EnemyCreator.instance;
        Transform first = Assert.Single(creator.monsters).transform;
        float x = first.position.x;
        Launch.Run("wait 1");
        Assert.Equal(x - first.GetComponentInChildren<BaseMonster>().speed, first.position.x, 1);

        // Waves, some of them patterns of several, until the stage's count (22 on the first stage), each
        // monster on a lane at that lane's depth.
        Launch.Run("wait 40");
        int created = creator.createdEnemy;
        Launch.Run("wait 5");
        Assert.Equal(created, creator.createdEnemy);
        Assert.InRange(created, 22, 25);
        Assert.True(created > creator.waveNumber);
        Assert.All(creator.monsters, m => Assert.Contains(Enumerable.Range(0, 8), lane =>
            m.transform.position.y == 300 - 90 * lane && m.transform.position.z == 190 - lane));
        // Every kind in the list comes.
        Assert.Equal(3, creator.monsters.Select(m => m.name).Distinct().Count());

        // FlashObject: with the tutorial pending, Flash leaves the sprite opaque at once (its loop never
        // runs); once the tutorial is done it stays at 0.9.
        Assert.Equal(1f, Named("Flash").GetComponent<UISprite>().alpha);
        PlayerProperties.SetTutorialFinished();
        Launch.Run("load Components", "wait 0.1");
        Assert.Equal(0.9f, Named("Flash").GetComponent<UISprite>().alpha);
    }

    static GameObject Named(string name)
    {
        return Player.Objects.First(go => go.name == name);
    }
}
