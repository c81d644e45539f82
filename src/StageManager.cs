/*
 * Runs a stage's monster spawning. On start it reads the stage number, seeds Unity's random
 * generator with it, derives a damage-per-second budget and, for every stage but 0, checks every
 * 0.5 s whether the clock allows the next wave. Each wave is a coroutine named in WaveCalculator's
 * wave list; it places monsters on spawn points in a pattern and then moves waveNumber on.
 * CreateMonster reuses a pooled dead monster when one exists and otherwise instantiates a prefab.
 * When the calculated count is reached it stops the polling and, on boss stages, starts the
 * bosses. Update and LateUpdate keep the stage clock and pass it to the GUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class StageManager : MonoBehaviour
{
    // singleton
    public static StageManager instance;
    public List<Transform> spawnPoints = new List<Transform>();
    public bool isTutorialActive = false;
    public List<Monsters> monsterList = new List<Monsters>();
    public List<Monsters> bossList = new List<Monsters>();
    public List<GameObject> tutorialSpiders = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> stageMonster = new List<GameObject>();

    /// <summary>
    /// Boss raises this by one for each boss it spawns.
    /// </summary>
    public int totalMonsterCount = 24;
    /// <summary>
    /// Reset to 0 on load. StartMonsterCreation starts a wave only while (gameTime - 1) * dps is
    /// greater than this value.
    /// </summary>
    public int waveHp = 0;
    public int currentMonsterCount = 0;
    public int createdMonsterCount = 0;
    public int createdBossCount = 0;
    private int stageNumber;

    private int maxTriangleColumn;
    private int minTriangleColumn;
    private int maxRectangleRow;
    private int minRectangleRow;
    private int maxRectangleColumn;
    private int minRectangleColumn;
    private int maxLineLength;
    private int minLineLength;
    public float dps = 30;
    public float passedTime;
    public float gameTime;
    private float lastTime;
    /// <summary>
    /// Keeps a second wave from starting while a pattern coroutine is still spawning. Each pattern
    /// sets it, and WaveCreated or SingleMonster clears it.
    /// </summary>
    private bool creatingMonster = false;
    public bool willBossCome = false;
    /// <summary>
    /// Index into WaveCalculator.instance.waves. The pattern coroutines read it when they begin, so
    /// it must not move on until their wave is done.
    /// </summary>
    private int waveNumber = 0;
    public float startTime;
    private float screenXRight;

    public int tutorialStep;

    int[] bossNumbers;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        StartStage();
    }

    public void StartStage()
    {
        PlayerProperties.gameScene = PlayerProperties.GameScene.InGame;
        LoadStageProperties();

        // Seeding with the stage number makes the random spawn choices repeat the same way each
        // time a given stage is played.
        UnityEngine.Random.seed = stageNumber;

        if (stageNumber != 0)
        {
            // Stage 0 gets no timed waves. Polling starts after 1 s and repeats every 0.5 s.
            InvokeRepeating("StartMonsterCreation", 1f, 0.5f);
        }
    }

    void Update()
    {
        // lastTime starts at -1 and is set each time a wave starts, so this is the time since the
        // last wave began.
        passedTime = Time.time - lastTime;
        if (!GameManager.instance.timeStop && !GameManager.instance.isGamePaused)
        {
            // Recomputed from startTime rather than accumulated, so after a stop or pause the
            // value jumps forward to include the time that passed.
            gameTime = Time.time - startTime;
        }
    }

    void LateUpdate()
    {
        if (!GameManager.instance.timeStop && !GameManager.instance.isGamePaused)
        {
            GUIManager.instance.StageTime(gameTime);
        }
    }

    private void LoadStageProperties()
    {
        stageNumber = PlayerProperties.GetStageNumber();

        screenXRight = (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0))).x - 1000;
        // (stageNumber + 1) / 100 is integer division, so the multiplier stays 2 below stage 99.
        // Stage 9 gives 20 + 9 * 2 = 38, and stage 99 gives 20 + 99 * 3 = 317.
        dps = 20 + stageNumber * (2 + (stageNumber + 1) / 100);
        passedTime = Time.time;
        gameTime = Time.time;
        startTime = Time.time;
        lastTime = -1;
        createdMonsterCount = 0;
        currentMonsterCount = 0;
        waveHp = 0;
        // Stages 9, 19, 29 and so on, where stageNumber + 1 is a multiple of 10, end with bosses.
        if (stageNumber > 0 && ((stageNumber + 1) % 10) == 0)
        {
            willBossCome = true;
        }
    }

    private void StartMonsterCreation()
    {
        // With dps 38 and waveHp 0, a wave can start once gameTime passes 1 s, no wave is
        // mid-spawn, waves remain and play isn't stopped or paused.
        if (((gameTime - 1) * dps) > waveHp && !creatingMonster && waveNumber < WaveCalculator.instance.waves.Count && !GameManager.instance.timeStop && !GameManager.instance.isGamePaused)
        {
            lastTime = Time.time;
            // The coroutine is started by name, so functionName must match one of the IEnumerator
            // methods below exactly.
            StartCoroutine(WaveCalculator.instance.waves[waveNumber].functionName);
        }
    }

    private IEnumerator SingleMonster()
    {
        creatingMonster = true;
        int monsterNo = WaveCalculator.instance.waves[waveNumber].monsterType;
        int spawnPointNo = UnityEngine.Random.Range(0, spawnPoints.Count);
        CreateMonster(monsterNo, spawnPointNo);
        yield return new WaitForSeconds(0.5f);
        creatingMonster = false;
        waveNumber++;
    }

    private IEnumerator VerticalLineMonster()
    {
        creatingMonster = true;
        int monsterNo = WaveCalculator.instance.waves[waveNumber].monsterType;
        int lineLength = WaveCalculator.instance.waves[waveNumber].lineLength;
        // The upper bound of the integer Range is exclusive. With 8 points and a length of 3, the
        // start is 0 to 4, so the line ends at index 6 at most.
        int startingSpawnPoint = UnityEngine.Random.Range(0, spawnPoints.Count - lineLength);
        for (int i = 0; i < lineLength; i++)
        {
            CreateMonster(monsterNo, startingSpawnPoint + i);
            if (i >= lineLength - 1)
            {
                // The wave counts as finished 0.2 s after its last monster. The coroutine's own
                // wait plays no part in that.
                Invoke("WaveCreated", 0.2f);
            }
        }
        yield return new WaitForSeconds(0.5f);
    }

    private IEnumerator HorizantalLineMonster()
    {
        creatingMonster = true;
        int monsterNo = WaveCalculator.instance.waves[waveNumber].monsterType;
        int spawnPointNo = UnityEngine.Random.Range(0, spawnPoints.Count);
        int lineLength = WaveCalculator.instance.waves[waveNumber].lineLength;
        for (int i = 0; i < lineLength; i++)
        {
            CreateMonster(monsterNo, spawnPointNo);
            // Every monster uses the same spawn point, 1.2 s apart, so the line stretches out over
            // time instead of across the points.
            yield return new WaitForSeconds(1.2f);
            if (i >= lineLength - 1)
            {
                Invoke("WaveCreated", 0.2f);
            }
        }
    }


    private IEnumerator RectangleMonster()
    {
        creatingMonster = true;
        int monsterNo = WaveCalculator.instance.waves[waveNumber].monsterType;
        int row = WaveCalculator.instance.waves[waveNumber].row;
        int column = WaveCalculator.instance.waves[waveNumber].column;
        // This works out to Range(0, Count - row). With 8 points and 3 rows the first point is 0
        // to 4, so every row index stays in range.
        int firstSpawnPoint = UnityEngine.Random.Range(0, spawnPoints.Count - 1 - row + 1);
        int[] spawnPointNumbers = new int[row];
        for (int i = 0; i < row; i++)
        {
            spawnPointNumbers[i] = firstSpawnPoint + i;
        }
        for (int j = 0; j < column; j++)
        {
            for (int i = 0; i < row; i++)
            {
                CreateMonster(monsterNo, spawnPointNumbers[i]);
            }
            // Each column is one batch of `row` monsters, and the batches come 1.2 s apart.
            yield return new WaitForSeconds(1.2f);

            if (j >= column - 1)
            {
                Invoke("WaveCreated", 0.2f);
            }
        }
    }

    private IEnumerator TriangleMonster()
    {
        creatingMonster = true;
        int monsterNo = WaveCalculator.instance.waves[waveNumber].monsterType;
        int column = WaveCalculator.instance.waves[waveNumber].lineLength;
        int monsterCount = column * 2 - 1;
        // The centre is picked from [column - 1, Count - column + 1), so centre ± (column - 1)
        // stays within the list. With column 3 and 8 points the centre is 2 to 5 and the outer
        // monsters reach 0 to 7.
        int startingSpawnPoint = UnityEngine.Random.Range(((monsterCount - 1) / 2), spawnPoints.Count - ((monsterCount - 1) / 2));
        CreateMonster(monsterNo, startingSpawnPoint);
        for (int i = 1; i < column; i++)
        {
            yield return new WaitForSeconds(0.6f);
            CreateMonster(monsterNo, startingSpawnPoint - i);
            CreateMonster(monsterNo, startingSpawnPoint + i);
            if (i >= column - 1)
            {
                Invoke("WaveCreated", 0.2f);
            }
        }
    }

    private IEnumerator StairsMonster()
    {
        creatingMonster = true;
        int monsterNo = WaveCalculator.instance.waves[waveNumber].monsterType;
        int lineLength = WaveCalculator.instance.waves[waveNumber].lineLength;
        // The start is lineLength - 1 to Count - 1. Each step is one index lower and 0.6 s later,
        // so the last monster lands at index 0 or above.
        int startingSpawnPoint = UnityEngine.Random.Range(lineLength - 1, spawnPoints.Count);
        for (int i = 0; i < lineLength; i++)
        {
            CreateMonster(monsterNo, startingSpawnPoint - i);
            yield return new WaitForSeconds(0.6f);
            if (i >= lineLength - 1)
            {
                Invoke("WaveCreated", 0.2f);
            }
        }
    }

    public void WaveCreated()
    {
        creatingMonster = false;
        waveNumber++;
        // Drops any WaveCreated call still pending, so waveNumber moves on only once for the wave.
        if (IsInvoking("WaveCreated"))
        {
            CancelInvoke("WaveCreated");
        }
    }

    private void CreateMonster(int monsterNo, int spawnPointNo)
    {
        if (GameManager.instance.isGameFinished)
        {
            return;
        }
        // deadMonster is a pool of instances for reuse. The first entry is taken and
        // re-initialised through LoadStats instead of creating a new object.
        if (monsterList[monsterNo].deadMonster.Count > 0)
        {
            GameObject monster = monsterList[monsterNo].deadMonster[0];
            monsterList[monsterNo].deadMonster.RemoveAt(0);
            // A reused monster goes to spawn point 0 when the index is past the end of the list.
            if (spawnPointNo < spawnPoints.Count)
            {
                // The z offset equals the spawn index, which puts monsters from different points
                // at different depths.
                monster.transform.position = spawnPoints[spawnPointNo].transform.position - new Vector3(0, 0, spawnPointNo);
            }
            else
            {
                monster.transform.position = spawnPoints[0].transform.position;
            }

            monster.transform.GetComponentInChildren<BaseMonster>().LoadStats();
            stageMonster.Add(monster);
        }
        else
        {
            //Instantiate monster
            GameObject monster = Instantiate(monsterList[monsterNo].monsterPrefab, spawnPoints[spawnPointNo].transform.position - new Vector3(0, 0, spawnPointNo), Quaternion.identity) as GameObject;
            stageMonster.Add(monster);
            // Only freshly instantiated monsters are marked with isCreated here.
            monster.transform.GetComponentInChildren<BaseMonster>().isCreated = true;
        }
        createdMonsterCount++;
        currentMonsterCount++;

        //STOP Monster Creation
        if (createdMonsterCount == WaveCalculator.instance.calculatedMonsterCount)
        {
            // This runs only when the count hits calculatedMonsterCount exactly. After that no
            // more waves are polled, and bosses follow only on boss stages.
            CancelInvoke("StartMonsterCreation");
            if (willBossCome) { BossActive(); }
        }
    }

    private void BossActive()
    {
        // Each entry is an index into bossList, and each entry spawns one boss. For example,
        // stageNumber 39 gives {0, 0}, two bosses of type 0. Stages not listed get the last set.
        if (stageNumber + 1 == 10)
        {
            bossNumbers = new int[] { 0 };
        }
        else if (stageNumber + 1 == 20)
        {
            bossNumbers = new int[] { 1 };
        }
        else if (stageNumber + 1 == 30)
        {
            bossNumbers = new int[] { 2 };
        }
        else if (stageNumber + 1 == 40)
        {
            bossNumbers = new int[] { 0, 0 };
        }
        else if (stageNumber + 1 == 50)
        {
            bossNumbers = new int[] { 3 };
        }
        else if (stageNumber + 1 == 60)
        {
            bossNumbers = new int[] { 0, 1 };
        }
        else if (stageNumber + 1 == 70)
        {
            bossNumbers = new int[] { 1, 2 };
        }
        else if (stageNumber + 1 == 80)
        {
            bossNumbers = new int[] { 2, 2 };
        }
        else if (stageNumber + 1 == 90)
        {
            bossNumbers = new int[] { 1, 1 };
        }
        else if (stageNumber + 1 == 100)
        {
            bossNumbers = new int[] { 2, 3 };
        }
        else if (stageNumber + 1 == 110)
        {
            bossNumbers = new int[] { 0, 0, 0 };
        }
        else if (stageNumber + 1 == 120)
        {
            bossNumbers = new int[] { 0, 2, 1 };
        }
        else if (stageNumber + 1 == 130)
        {
            bossNumbers = new int[] { 0, 2, 2 };
        }
        else if (stageNumber + 1 == 140)
        {
            bossNumbers = new int[] { 0, 1, 1 };
        }
        else if (stageNumber + 1 == 150)
        {
            bossNumbers = new int[] { 2, 1, 3 };
        }
        else if (stageNumber + 1 == 160)
        {
            bossNumbers = new int[] { 2, 2, 2 };
        }
        else if (stageNumber + 1 == 170)
        {
            bossNumbers = new int[] { 0, 0, 2, 1 };
        }
        else if (stageNumber + 1 == 180)
        {
            bossNumbers = new int[] { 0, 2, 2, 1 };
        }
        else if (stageNumber + 1 == 190)
        {
            bossNumbers = new int[] { 2, 2, 1, 1 };
        }
        else if (stageNumber + 1 == 200)
        {
            bossNumbers = new int[] { 2, 2, 1, 1, 3 };
        }
        else
        {
            bossNumbers = new int[] { 2, 2, 1, 1, 3 };
        }
        StartCoroutine(Boss());
    }

    private IEnumerator Boss()
    {
        int createdBoss = 0;
        int spawnPoint = 0;
        while (createdBoss < bossNumbers.Length)
        {
            // Each boss appears after a 6 s wait. The counters rise with it, so the stage totals
            // include bosses.
            yield return new WaitForSeconds(6f);
            totalMonsterCount++;
            createdMonsterCount++;
            currentMonsterCount++;
            spawnPoint = UnityEngine.Random.Range(0, spawnPoints.Count);
            // Bosses always come from the pool, so each boss type needs a deadMonster entry for
            // every time it appears in bossNumbers.
            var boss = bossList[bossNumbers[createdBoss]].deadMonster[0];
            bossList[bossNumbers[createdBoss]].deadMonster.RemoveAt(0);
            boss.transform.position = spawnPoints[spawnPoint].transform.position - new Vector3(0, 0, spawnPoint);
            boss.transform.GetComponentInChildren<BaseMonster>().LoadStats();
            stageMonster.Add(boss);
            createdBossCount++;
            createdBoss++;
        }
    }
}

/// <summary>
/// Holds one monster type's prefab and its pool of reusable instances. StageManager indexes lists
/// of these by monster or boss type.
/// </summary>
[Serializable]
public class Monsters
{
    public GameObject monsterPrefab;
    public int minStage;
    public List<GameObject> deadMonster = new List<GameObject>();
}

/// <summary>
/// Has the same shape as Monsters, with the pool held in deadEnemy.
/// </summary>
[Serializable]
public class Enemys
{
    public GameObject monsterPrefab;
    public int minStage;
    public List<GameObject> deadEnemy = new List<GameObject>();
}
