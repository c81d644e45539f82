// The prefabs of the scene "Game": everything its scripts instantiate, made outside the scene with
// Player.BuildPrefab. A monster is a root that moves and a child with the monster script, tagged
// Monster, with its animated sprite (Run loops, Attack plays once with an event frame, Dead once), an
// AudioSource and a renderer. The monster makers are kept so that the scene can fill the boss pools.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePrefabs
{
    public GameObject arrow, bomb, spell, fireball, warrior, hailOfArrow, lightning, monsterLightning, castleArrow, monsterHpBar;
    public Func<GameObject> Spider, Wolf, Snail, Bee, Minator, Indian, MotherSpider, OneEyed, DragonflyMan, MotherSpiderWithEgg;

    public static GamePrefabs Build()
    {
        GamePrefabs p = new GamePrefabs();

        // Crossbow arrow, catapult bomb, spell tower bolt, tower arrow: depth 100 or more so that
        // they meet the monsters (z 183..190, boxes 100 deep).
        p.arrow = Player.BuildPrefab(() =>
        {
            GameObject go = Tagged("Arrow", "Arrow");
            go.AddComponent<ArrowController>();
            GameScene.Box(go, new Vector3(60, 12, 100), Vector3.zero, true);
            return go;
        });
        p.bomb = Player.BuildPrefab(() =>
        {
            // The bomb swells from this scale toward 100 and back in flight; its blast radius is
            // radius 1 times that scale.
            GameObject go = Tagged("Bomb", "Bomb");
            go.transform.localScale = new Vector3(50, 50, 50);
            go.AddComponent<MeshRenderer>();
            BombController bomb = go.AddComponent<BombController>();
            bomb.sphereCollider = go.AddComponent<SphereCollider>();
            bomb.sphereCollider.radius = 1;
            bomb.sphereCollider.isTrigger = true;
            bomb.sphereCollider.enabled = false;
            bomb.explosionPrefab = GameScene.Make("Explosion", go, 0, 0, 0);
            bomb.explosionAnim = Animator(bomb.explosionPrefab, Clip("Explosion", false));
            bomb.explosionPrefab.SetActive(false);
            return go;
        });
        p.spell = Player.BuildPrefab(() =>
        {
            GameObject go = Tagged("Spell", "Spell");
            go.AddComponent<TowerSpellController>();
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = 40;
            sphere.isTrigger = true;
            Animator(go, Clip("Movement", true), Clip("Dissapear", false));
            go.AddComponent<MeshRenderer>();
            return go;
        });
        p.castleArrow = Player.BuildPrefab(() =>
        {
            GameObject go = new GameObject("CastleArrow");
            go.AddComponent<CastleArrowController>();
            GameScene.Box(go, new Vector3(40, 10, 100), Vector3.zero, true);
            return go;
        });

        // Powers: the fireball (its box is added when it is launched), the warrior (its box is
        // added in its Start), the hail-of-arrows arrow and the lightning bolts.
        p.fireball = Player.BuildPrefab(() =>
        {
            GameObject go = Tagged("Fireball", "Fireball");
            FireballController fireball = go.AddComponent<FireballController>();
            fireball.direction = GameScene.Make("direction", go, 0, 0, 0);
            fireball.animScript = Animator(go, Clip("Fireball", true));
            return go;
        });
        p.warrior = Player.BuildPrefab(() =>
        {
            GameObject go = Tagged("Warrior", "Warrior");
            WarriorController warrior = go.AddComponent<WarriorController>();
            warrior.animScript = Animated(go, Clip("Run", true), Clip("Attack", true), Clip("Dead", false));
            go.AddComponent<MeshRenderer>();
            return go;
        });
        p.hailOfArrow = Player.BuildPrefab(() =>
        {
            GameObject go = Tagged("HoA", "HoA");
            go.AddComponent<HailOfArrowsController>();
            GameScene.Box(go, new Vector3(20, 60, 100), Vector3.zero, true);
            return go;
        });
        p.lightning = Player.BuildPrefab(() =>
        {
            GameObject go = new GameObject("Lightning");
            go.AddComponent<ParticleSystem>();
            go.AddComponent<LightningParticleController>();
            return go;
        });
        p.monsterLightning = Player.BuildPrefab(() =>
        {
            GameObject go = new GameObject("MonsterLightning");
            go.AddComponent<ParticleSystem>();
            return go;
        });

        // The HP bar over monsters, warriors and tutorial spiders.
        p.monsterHpBar = Player.BuildPrefab(() =>
        {
            GameObject go = new GameObject("MonsterHpBar");
            go.AddComponent<UISlider>();
            GameScene.Make("Frontground", go, 0, 0, 0).AddComponent<UISprite>().spriteName = "MonsterHealthGreenBG";
            return go;
        });

        GameObject beeProjectile = Player.BuildPrefab(() => Projectile("BeeProjectile"));
        GameObject indianProjectile = Player.BuildPrefab(() => Projectile("IndianProjectile"));
        GameObject dragonflyProjectile = Player.BuildPrefab(() => Projectile("DragonflyProjectile"));
        GameObject egg = Player.BuildPrefab(() => Monster<SpiderEggScript>("Egg", null, Clip("Genesis", false)));

        p.Spider = () => Monster<SpiderScript>("Spider", null);
        p.Wolf = () => Monster<WolfScript>("Wolf", null);
        p.Snail = () => Monster<SnailScript>("Snail", null);
        p.Bee = () => Monster<BeeScript>("Bee", bee => bee.projectile = beeProjectile);
        p.Minator = () => Monster<MinatorScript>("Minator", null);
        p.Indian = () => Monster<IndianScript>("Indian", indian => indian.projectile = indianProjectile);
        p.MotherSpider = () => Monster<MotherSpider>("MotherSpider", null);
        p.OneEyed = () => Monster<OneEyedScript>("OneEyed", null);
        p.DragonflyMan = () => Monster<DragonflyMan>("DragonflyMan", dragonfly => dragonfly.projectile = dragonflyProjectile);
        p.MotherSpiderWithEgg = () => Monster<MotherSpiderWithEgg>("MotherSpiderWithEgg", mother => mother.egg = egg);
        return p;
    }

    internal static GameObject Monster<T>(string name, Action<T> setup, params tk2dSpriteAnimationClip[] extra) where T : BaseMonster
    {
        GameObject root = new GameObject(name);
        GameObject body = GameScene.Make(name, root, 0, 0, 0);
        body.tag = "Monster";
        T monster = body.AddComponent<T>();
        if (setup != null)
        {
            setup(monster);
        }
        List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip> { Clip("Run", true), Clip("Attack", false, 3), Clip("Dead", false) };
        clips.AddRange(extra);
        Animated(body, clips.ToArray());
        body.AddComponent<AudioSource>();
        body.AddComponent<MeshRenderer>();
        return root;
    }

    /// <summary>A ranged monster's shot: flies (Move) and bursts (Explosion) at the castle.</summary>
    static GameObject Projectile(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<ProjectileController>().animScript = Animated(go, Clip("Move", true), Clip("Explosion", false));
        return go;
    }

    static GameObject Tagged(string name, string tag)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        return go;
    }

    /// <summary>A blank clip of 6 frames at 10 fps; eventFrame (if any) raises the animation event.</summary>
    public static tk2dSpriteAnimationClip Clip(string name, bool loop, int eventFrame = -1)
    {
        tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
        clip.name = name;
        clip.fps = 10;
        clip.wrapMode = loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
        clip.frames = new tk2dSpriteAnimationFrame[6];
        for (int i = 0; i < clip.frames.Length; i++)
        {
            clip.frames[i] = new tk2dSpriteAnimationFrame();
            clip.frames[i].triggerEvent = i == eventFrame;
        }
        return clip;
    }

    /// <summary>A tk2dAnimatedSprite playing from its own clip library on the same object.</summary>
    public static tk2dAnimatedSprite Animated(GameObject go, params tk2dSpriteAnimationClip[] clips)
    {
        tk2dSpriteAnimation library = go.AddComponent<tk2dSpriteAnimation>();
        library.clips = clips;
        tk2dAnimatedSprite sprite = go.AddComponent<tk2dAnimatedSprite>();
        sprite.anim = library;
        return sprite;
    }

    /// <summary>A tk2dSpriteAnimator playing from its own clip library; Play() starts the first clip.</summary>
    public static tk2dSpriteAnimator Animator(GameObject go, params tk2dSpriteAnimationClip[] clips)
    {
        tk2dSpriteAnimation library = go.AddComponent<tk2dSpriteAnimation>();
        library.clips = clips;
        tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
        animator.Library = library;
        return animator;
    }
}
