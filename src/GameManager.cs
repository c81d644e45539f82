/*
 * Runs one stage of a castle-defence scene and is reached by other scripts through the static
 * instance. Start adds an AudioSource, loads castle health and mana from UpgradeController, picks
 * background and castle art, and schedules mana regeneration. Health and mana changes go through
 * DecreaseCastleHealth and DecreaseMana, which refresh GUIManager labels. Each health change calls
 * CheckStageFinish, which ends the stage once, shows ads, saves progress and plays music. Chain
 * picks up to four nearby monsters by distance, and the Play methods share one AudioSource for
 * sound effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake rather than Start, so other scripts can use GameManager.instance from their own
    /// Start.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Indexed by castleType (0, 1 or 2), so it needs one entry for each castle tier in use.
    /// </summary>
    public List<Castle> castleList = new List<Castle>();

    public List<MonsterAudio> monsterAudio = new List<MonsterAudio>();

    public GameObject[] sPowerPrefabs;

    public GameObject castleGO;

    public GameObject firstWoodTower, secondWoodTower, firstStoneTower, secondStoneTower, firstBrickTower, secondBrickTower;

    public SpecialPower[] powers;

    public Texture2D[] background;
    public GameObject BG;

    public AudioClip inGameMusic, victoryMusic, defeatMusic, bossMusic;

    public AudioClip crossBowSFX, catapultSFX, spellTowerSFX, fireballSFX, HoASFX, timeStopperSFX, warriorSFX, lightningSFX, bubbleSFX, levelUpSFX;

    /// <summary>
    /// Zero-based, while labels, achievements and analytics show stageNumber + 1.
    /// </summary>
    public int stageNumber;

    /// <summary>
    /// Maximum health, which CastleUpgradeLoad overwrites with the upgraded value; damage
    /// thresholds are fractions of it.
    /// </summary>
    public float castleHealth = 1000;
    public float castleCurrentHealth;

    /// <summary>
    /// Mana cap, which CastleUpgradeLoad overwrites; regeneration stops once currentMana reaches
    /// it.
    /// </summary>
    public float mana = 1000;
    public float currentMana;

    /// <summary>
    /// CalcMonsterCountOfLevel adds to this field rather than a copy, so repeated calls compound.
    /// </summary>
    public int initialMonsterValue = 22;

    public int monsterKill;

    /// <summary>
    /// Starts at 100 and is lowered by the crossbow special upgrade in Start.
    /// </summary>
    public float arrowDamagePercent = 100;

    public bool timeStop;

    public bool isGameFinished;

    /// <summary>
    /// Speed multiplier built in Start; a spell tower special of 30 gives 1 - 0.3 = 0.7.
    /// </summary>
    public float magicBallSlowPercent;

    public float lavaSlowPercent;

    public List<GameObject> chain;

    public int minChainCount = 2;
    public int maxChainCount = 3;

    public GameObject[] units;

    public float totalStageTime = 60;

    public bool isGamePaused;

    public int lavaDamage;

    public GameObject lava;

    public Transform castle;

    private int castleType;

    /// <summary>
    /// Index into background that ChangeBackground cycles through 0 to 4 and saves.
    /// </summary>
    private int currentBG; 

    private AudioSource gameAudio;
	/// <summary>
	/// Marks the scene as in-game so PlayerProperties can tell scenes apart.
	/// </summary>
	void Awake () 
    {
        instance = this;
        PlayerProperties.gameScene = PlayerProperties.GameScene.InGame;
	}

	void Start () 
    {
        // Effects play on this AudioSource, while music uses the main camera's AudioSource, so the
        // two never cut each other off.
        gameObject.AddComponent<AudioSource>();
        gameAudio = gameObject.GetComponent<AudioSource>();
        gameAudio.volume = 0.8f;
        Camera.main.audio.volume = 0.9f;

        // The castle collider's x position is the origin that Distance measures from.
        castle = GameObject.FindGameObjectWithTag("CastleCollider").transform;

        stageNumber = PlayerProperties.GetStageNumber();

        // Adds one mana point every 2.5 seconds after a 2.5 second delay, which is 24 points a
        // minute.
        InvokeRepeating("ManaIncreaseOverTime", 2.5f, 2.5f);		

        // Must run before the labels below are set, because it fills castleCurrentHealth and
        // currentMana.
        CastleUpgradeLoad();

        currentBG = PlayerProperties.GetStageBgNumber();

        // The saved index must be smaller than background.Length.
        BG.renderer.material.mainTexture = background[currentBG];

        GUIManager.instance.healthLabel.text = castleCurrentHealth.ToString();
        GUIManager.instance.manaLabel.text = currentMana.ToString();

        timeStop = false;

        // Resets timeScale to 1 so the stage runs at normal speed whatever value it held before.
        Time.timeScale = 1;

        // Achievements unlock on entering displayed stages 10 and 100, which are stageNumber 9 and
        // 99.
        if((stageNumber + 1) == 10)
        {
            GPGSManager.instance.UnlockAdventurer();
        }

        if((stageNumber + 1) == 100)
        {
            GPGSManager.instance.UnlockMilestone();
        }

        // Lava turns on at castle health level 10, the same level at which CastleUpgradeLoad
        // switches to the stone castle.
        if(UpgradeController.GetCastleHealthLevel() >= 10)
        {
            lava.SetActive(true);
            lavaDamage = UpgradeController.GetLavaDamage();
        }
        else
        {
            lava.SetActive(false);
        }

        if(UpgradeController.GetCrossbowSpecialLevel() > 0)
        {
            // A crossbow special of 20 gives arrowDamagePercent 80.
            arrowDamagePercent = 100 - UpgradeController.GetCrossbowSpecial();
        }

        magicBallSlowPercent = 1 - (UpgradeController.GetSpellTowerSpecial() / 100f);

        lavaSlowPercent = 1 - (UpgradeController.GetLavaSpecial() / 100f);       
	}

    /// <summary>
    /// With the default 22 and stageNo 4 the result is 22 + 12 = 34; a second call with 4 returns
    /// 46, because the field keeps the sum.
    /// </summary>
    public int CalcMonsterCountOfLevel(int stageNo)
    {
        initialMonsterValue = initialMonsterValue + (3 * stageNo);
        return initialMonsterValue;
    }

    /// <summary>
    /// Positive when the monster is at a larger x than the castle collider, and negative when it is
    /// at a smaller x.
    /// </summary>
    public float Distance(float monsterX)
    {     
        return monsterX - castle.position.x;
    }

    /// <summary>
    /// Health is clamped at zero, and the UI is refreshed even for zero damage, which
    /// CastleUpgradeLoad relies on to draw the initial bars.
    /// </summary>
    public void DecreaseCastleHealth(int damage)
    {
        if(castleCurrentHealth > 0)
        {
            castleCurrentHealth -= damage;

            if(castleCurrentHealth < 0)
            {
                castleCurrentHealth = 0;
            }
        }

        GUIManager.instance.DecreaseHealthBar();
        GUIManager.instance.healthLabel.text = castleCurrentHealth.ToString();
        GUIManager.instance.healthBarLabel.text = castleCurrentHealth.ToString();

        // With castleHealth 1000, health from 700 down to 401 shows lessDamage and 400 or below
        // shows muchDamage; above 700 the texture is left as it is.
        if(castleCurrentHealth <= (castleHealth * 7 / 10) && castleCurrentHealth > (castleHealth * 4 / 10))
        {
            castleGO.renderer.material.mainTexture = castleList[castleType].lessDamage;
        }
        else if(castleCurrentHealth <= (castleHealth * 4 / 10))
        {
            castleGO.renderer.material.mainTexture = castleList[castleType].muchDamage;
        }

        // The victory test runs before the defeat test, so a hit that kills the last monster and
        // empties the castle in the same call counts as a win.
        CheckStageFinish();
    }

    /// <summary>
    /// Called by InvokeRepeating from Start; once currentMana reaches mana it does nothing,
    /// including skipping the UI refresh.
    /// </summary>
    public void ManaIncreaseOverTime()
    {
        if(currentMana < mana)
        {
            currentMana++;

            GUIManager.instance.ManaBarValue();
            GUIManager.instance.manaLabel.text = currentMana.ToString();
            GUIManager.instance.manaBarLabel.text = currentMana.ToString();

            GUIManager.instance.CheckSpellActivity();
        }
    }

    /// <summary>
    /// Subtracts without clamping, so callers must check that currentMana covers cost; a cost of 0
    /// only refreshes the bar, labels and spell availability.
    /// </summary>
    public void DecreaseMana(float cost)
    {
        currentMana -= cost;

        GUIManager.instance.ManaBarValue();
        GUIManager.instance.manaLabel.text = currentMana.ToString();
        GUIManager.instance.manaBarLabel.text = currentMana.ToString();
        GUIManager.instance.CheckSpellActivity();
    }

    public void ChangeBackground()
    {
        // Advances only on every fifth displayed stage; stageNumber 4 gives levelCount 5 and moves
        // to the next image, and index 4 wraps to 0, so five backgrounds cycle. The new index is
        // saved and shown the next time Start runs.
        int levelCount = stageNumber + 1;
        if(levelCount % 5 == 0)
        {
            currentBG++;
            if(currentBG > 4)
            {
                currentBG = 0;
            }

            PlayerProperties.SetStageBgNumber(currentBG);
        }
    }

    /// <summary>
    /// Changes only the texture shown now; currentBG and the saved index stay as they are.
    /// </summary>
    public void RandomBackground()
    {
        int rnd = Random.Range(0, background.Length);
        BG.renderer.material.mainTexture = background[rnd];
    }

    /// <summary>
    /// Current health and mana are set to full before the zero-value updates, so the bars and the
    /// castle texture start from the upgraded maximum.
    /// </summary>
    public void CastleUpgradeLoad()
    {
        castleHealth = UpgradeController.GetCastleHealth();

        mana = UpgradeController.GetMana();
        currentMana = mana;

        castleCurrentHealth = castleHealth;
        DecreaseCastleHealth(0);
        DecreaseMana(0);

        // Castle health level 0 to 4 shows no towers, 5 to 9 shows the first wood tower, 10 to 19
        // uses castle type 1 with both stone towers, and 20 or more uses type 2 with both brick
        // towers.
        if(UpgradeController.GetCastleHealthLevel() >= 0 && UpgradeController.GetCastleHealthLevel() < 10)
        {
            castleType = 0;

            if(UpgradeController.GetCastleHealthLevel() >= 5)
            {
                firstWoodTower.SetActive(true);
                secondWoodTower.SetActive(false);
                firstStoneTower.SetActive(false);
                secondStoneTower.SetActive(false);
                firstBrickTower.SetActive(false);
                secondBrickTower.SetActive(false);
            }
            else
            {
                firstWoodTower.SetActive(false);
                secondWoodTower.SetActive(false);
                firstStoneTower.SetActive(false);
                secondStoneTower.SetActive(false);
                firstBrickTower.SetActive(false);
                secondBrickTower.SetActive(false);
            }
        }

        if(UpgradeController.GetCastleHealthLevel() >= 10 && UpgradeController.GetCastleHealthLevel() < 20)
        {
            castleType = 1;
            firstWoodTower.SetActive(false);
            secondWoodTower.SetActive(false);
            firstStoneTower.SetActive(true);
            secondStoneTower.SetActive(true);
            firstBrickTower.SetActive(false);
            secondBrickTower.SetActive(false);
        }
        else if(UpgradeController.GetCastleHealthLevel() >= 20)
        {
            castleType = 2;
            firstWoodTower.SetActive(false);
            secondWoodTower.SetActive(false);
            firstStoneTower.SetActive(false);
            secondStoneTower.SetActive(false);
            firstBrickTower.SetActive(true);
            secondBrickTower.SetActive(true);
        }

        // Sets the undamaged art for the chosen tier, after DecreaseCastleHealth(0) has already
        // run at full health.
        castleGO.renderer.material.mainTexture = castleList[castleType].normal; 
    }

    public int CalculateCoin()
    {
        int coinNumber = 0;
        if(stageNumber + 1 == 0)
        {
            coinNumber = 50 + (14 * stageNumber) + monsterKill;
        }
        else
        {
            // For stageNumber 9 with 30 kills this gives 50 + 108 + 30 = 188 coins.
            coinNumber = 50 + (12 * stageNumber) + monsterKill;
        }
        return coinNumber;       
    }

    public void CheckStageFinish()
    {
        // isGameFinished makes the finish run only once, even though every health change calls
        // this method.
        if(!isGameFinished)
        {
            // Victory needs no live monsters, at least as many spawned as WaveCalculator planned,
            // and no boss still pending.
            if(StageManager.instance.currentMonsterCount <= 0 && StageManager.instance.createdMonsterCount >= WaveCalculator.instance.calculatedMonsterCount && !StageManager.instance.willBossCome)
            {
                CallInterstitial();
                isGameFinished = true;
                // The result menu appears 0.8 seconds later, after the interstitial call.
                Invoke("CallVictoryScreen", 0.8f);
                CallBanner();
                GUIManager.instance.victoryStageLabel.text = (stageNumber + 1).ToString();

                // The next stage is saved here; CallVictoryScreen logs the stage played, stageNumber.
                PlayerProperties.SetStageNumber();

                GPGSManager.instance.IncrementTheWarmUp(monsterKill);
                GPGSManager.instance.IncrementSlayer(monsterKill);

                PlayVictoryMusic();

                ChangeBackground();
            }
            else if(castleCurrentHealth <= 0)
            {
                CallInterstitial();
                isGameFinished = true;
                Invoke("CallDefeatScreen", 0.8f);
                CallBanner();
                GUIManager.instance.defeatStageLabel.text = (stageNumber + 1).ToString();

                GPGSManager.instance.IncrementTheWarmUp(monsterKill);
                GPGSManager.instance.IncrementSlayer(monsterKill);

                PlayDefeatMusic();
            }
        }
    }

    /// <summary>
    /// Ends a tutorial stage directly, without ads, the stage save or achievement increments.
    /// </summary>
    public void TutorialVictory()
    {
        isGameFinished = true;
        Invoke("CallVictoryScreen", 0.8f);
        GUIManager.instance.victoryStageLabel.text = (stageNumber + 1).ToString();

        PlayVictoryMusic();

        ChangeBackground();
    }

    void CallVictoryScreen()
    {
        GUIManager.instance.VictoryMenu("victory");
        // Logs the stage from stageNumber, which keeps the played stage after SetStageNumber has
        // saved the next one.
        GPGSManager.instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Stage: " + (stageNumber + 1))
            .SetCustomDimension(stageNumber + 1, "Victory Screen"));
    }

    void CallDefeatScreen()
    {
        GUIManager.instance.VictoryMenu("defeat");
        GPGSManager.instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Stage: " + (PlayerProperties.GetStageNumber() + 1))
            .SetCustomDimension(PlayerProperties.GetStageNumber() + 1, "Defeat Screen"));
    }

    void CallInterstitial()
    {
        AdManager.DisplayInterstitial();
    }

    void CallBanner()
    {
       AdManager.DisplayBanner();
    }

    /// <summary>
    /// The chain list must be empty before the call, so that chain[1] and chain[2] are the links
    /// just added. Candidates are sorted by distance from the selected monster. Each new link is
    /// the first remaining candidate within 400 units of the previous link, which gives at most
    /// four entries. Every removal is followed by break, so no loop continues over a shifted list.
    /// </summary>
    public void Chain(GameObject selected)
    {
        List<GameObject> otherMonsters = new List<GameObject>(StageManager.instance.stageMonster);
        otherMonsters.Remove(selected);
        chain.Add(selected);
        BubbleSort(otherMonsters, selected);
        for (int i = 0; i < otherMonsters.Count; i++)
        {
            if(MonsterDistance(selected, otherMonsters[i]) < 400)
            {
                chain.Add(otherMonsters[i]);
                otherMonsters.Remove(otherMonsters[i]);
                for (int j = 0; j < otherMonsters.Count ; j++)
                {
                    if(MonsterDistance(chain[1], otherMonsters[j]) < 400)
                    {
                        chain.Add(otherMonsters[j]);
                        otherMonsters.Remove(otherMonsters[j]);

                        for (int k = 0; k < otherMonsters.Count; k++)
                        {
                            if(MonsterDistance(chain[2], otherMonsters[k]) < 400) 
                            {
                                chain.Add(otherMonsters[k]);
                                otherMonsters.Remove(otherMonsters[k]);
                                break;
                            }
                        }
                        break;
                    }
                }
                break;
            }        
        }
    }

    /// <summary>
    /// Sorts in place in ascending distance from selected, computing distances again on each
    /// comparison, so the cost grows with the square of the list size.
    /// </summary>
    public void BubbleSort(List<GameObject> units, GameObject selected)
    {
        for (int i = 1; i < units.Count; i++)
        {
            for (int j = 0; j < units.Count - i; j++)
            {
                if (MonsterDistance(selected, units[j]) > MonsterDistance(selected, units[j + 1]))
                {
                    GameObject temp = units[j];
                    units[j] = units[j + 1];
                    units[j + 1] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Moves StageManager.startTime later by the time stopper value and then calls TimeRun on each
    /// monster, so every stage monster needs a BaseMonster in its children.
    /// </summary>
    public void TimeStopFinish()
    {
        StageManager.instance.startTime += UpgradeController.GetTimeStopperValue();
        GameManager.instance.timeStop = false;       
        foreach (GameObject d in StageManager.instance.stageMonster)
        {
            d.transform.GetComponentInChildren<BaseMonster>().TimeRun();
        }
    }

    public float MonsterDistance(GameObject selected, GameObject other)
    {
        float distance = Vector3.Distance(selected.transform.position, other.transform.position);
        return distance;
    }

    /// <summary>
    /// Every effect plays through the shared gameAudio, so starting one cuts off the one playing.
    /// The clip is reassigned only when it differs, and volume and pitch are set on each call
    /// because other effects change them.
    /// </summary>
    public void PlayCrossbowSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != crossBowSFX){
            gameAudio.clip = crossBowSFX;
        }
        gameAudio.volume = 0.6f;
        gameAudio.pitch = 1;
        gameAudio.Play();
    }

    public void PlayCatapultSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != catapultSFX){
            gameAudio.clip = catapultSFX;
        }
        gameAudio.volume = 1f;
        gameAudio.pitch = 0.6f;
        gameAudio.Play();
    }

    public void PlaySpellTowerSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != spellTowerSFX){
            gameAudio.clip = spellTowerSFX;
        }
        gameAudio.pitch = 1;
        gameAudio.volume = 0.8f;
        gameAudio.Play();
    }

    public void PlayFireballSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != fireballSFX){
            gameAudio.clip = fireballSFX;
        }
        gameAudio.pitch = 1;
        gameAudio.volume = 0.8f;
        gameAudio.Play();
    }

    public void PlayHoASFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != HoASFX){
            gameAudio.clip = HoASFX;
        }
        gameAudio.pitch = 1;
        gameAudio.volume = 0.6f;
        gameAudio.Play();
    }

    public void PlayTimeStopperSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != timeStopperSFX){
            gameAudio.clip = timeStopperSFX;
        }
        gameAudio.volume = 0.8f;
        gameAudio.Play();
    }

    public void PlayWarriorSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != warriorSFX){
            gameAudio.clip = warriorSFX;
        }
        gameAudio.pitch = 1;
        gameAudio.volume = 0.8f;
        gameAudio.Play();
    }

    public void PlayLightningSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != lightningSFX){
            gameAudio.clip = lightningSFX;
        }
        gameAudio.pitch = 1;
        gameAudio.volume = 0.8f;
        gameAudio.Play();
    }

    public void PlayLevelUpSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != levelUpSFX){
            gameAudio.clip = levelUpSFX;
        }
        gameAudio.pitch = 1;
        gameAudio.volume = 0.8f;
        gameAudio.Play();
    }

    public void PlayBubbleSFX()
    {
        if (!PlayerProperties.soundEffect){
            return;
        }
        if(gameAudio.clip != bubbleSFX){
            gameAudio.clip = bubbleSFX;
        }
        gameAudio.pitch = 1;
        gameAudio.volume = .1f;
        gameAudio.Play();
    }

    /// <summary>
    /// Replaces the in-game track on the main camera's source and plays once without looping.
    /// </summary>
    public void PlayVictoryMusic()
    {
         if (!PlayerProperties.music){
            return;
        }
        Camera.main.audio.clip = victoryMusic;
        Camera.main.audio.loop = false;
        Camera.main.audio.Play();
    }

    public void PlayDefeatMusic()
    {
        if (!PlayerProperties.music){
            return;
        }
        Camera.main.audio.clip = defeatMusic;
        Camera.main.audio.loop = false;
        Camera.main.audio.Play();
    }
}

[System.Serializable]
public class MonsterAudio
{
    public string name;

    public int id;

    public AudioClip attack;

    public AudioClip death;

    public AudioClip hit;
}

[System.Serializable]
public class SpecialPower
{
    public GameObject prefab;
    public float manaCost;
}

[System.Serializable]
public class Castle
{
    public Texture2D normal;
    public Texture2D lessDamage;
    public Texture2D muchDamage;
}
