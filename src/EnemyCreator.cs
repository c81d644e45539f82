using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns monsters across spawnPoints, either one at a time or in line, rectangle and triangle
/// patterns. Pooled monsters in each enemyList entry's deadEnemy are reused first.
/// </summary>
public class EnemyCreator : MonoBehaviour
{
    public static EnemyCreator instance;

    public List<Enemys> enemyList = new List<Enemys>();

    public Transform[] spawnPoints;

    public GameObject healthBar;
    public GameObject panel;

    public Camera uiCam;

    public List<GameObject> enemyOfStage = new List<GameObject>();
    public List<int> sequence = new List<int>();
    public List<GameObject> monsters = new List<GameObject>();			// monsters list in game

    public int createdEnemy;			// created enemy count
    public int currentEnemyCount;		// current enemy count in wave

    public float spawnRate;				// creating rate
    public int totalEnemyLimit;			// total enemy creation count
    public float waveNumber;			// created wave count

    public float waveHp;				// total hp of created monsters in wave
    public float passedTime;			// passed time count
    public float lastTime;				// last wave end time

    public int stageNumber;				// current stage

    private int singleChangeLimit;		// single enemy create rate
    private short maxLineEnemy;			// enemy count
    private int[] sPoint;				// spawn point values

    public float hpPerSec;				// hp / Sec value

    private short maxTriangleColumn;
    private short maxRectangleRow;
    private short maxRectangleColumn;
    private short maxLineLength;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        LoadProperties();
        FindEnemyType();
        // First call after 2 s, then every 1.5 s. Most calls only spawn when the hp budget in
        // CreateEnemy allows.
        InvokeRepeating("CreateEnemy" , 2f, 1.5f);		// create enemy every 1.5 sec
        passedTime = Time.time;
        lastTime = Time.time;
    }

    void Update()
    {
        // Seconds since the last wave started.
        passedTime = Time.time - lastTime;

        // create enemy
        if (Input.GetKeyDown(KeyCode.Space))
        {
            lastTime = Time.time;
            CreateEnemy();
        }
    }

    // find current enemy for spawn process
    public void FindEnemyType()
    {
        // Both lists use the same test and order, capped at six. So enemyOfStage[k] is the prefab
        // of enemyList[sequence[k]].
        foreach (Enemys element in enemyList)	//for every item in list
        {
            if (element.minStage <= PlayerProperties.stageNumber && enemyOfStage.Count < 6)
            {
                enemyOfStage.Add(element.monsterPrefab);
            }
        }

        for (int i = 0; i < enemyList.Count; i++) //for every item in list
        {
            if (enemyList[i].minStage <= PlayerProperties.stageNumber && sequence.Count < 6)
            {
                sequence.Add(i);
            }
        }
    }

    // load prop values
    public void LoadProperties()
    {
        totalEnemyLimit = GameManager.instance.CalcMonsterCountOfLevel(PlayerProperties.stageNumber);

        hpPerSec = 15f;

        stageNumber = PlayerProperties.stageNumber;
        
        // Stage 0 and odd stages keep 15 hp/s. Even stages get 20 + 2 × stage, so stage 10 gives
        // 40.
        if (stageNumber > 0 && stageNumber % 2 == 0)
        {
            hpPerSec = (20f + 2 * stageNumber) / (1f);
        }
        if (stageNumber < 5)
        {
            maxLineLength = 2;
            maxRectangleColumn = 3;
            maxTriangleColumn = 2;
            maxRectangleRow = 2;
        }
        if (stageNumber > 0 && stageNumber % 5 == 0 && stageNumber < 45)
        {
            maxLineLength++;
            maxRectangleColumn++;
            maxRectangleRow++;
            maxTriangleColumn++;
        }

        // Percent chance of a single-enemy wave; stage 20 gives 65. From stage 85 on it stays at
        // its previous value.
        if (stageNumber < 85)
        {
            singleChangeLimit = 85 - stageNumber;
        }
    }

    // inovke this function repeatedly to generating enemies
    public void CreateEnemy()
    {
        //first wave
        if (waveNumber < 1)
        {
            // The first tick always spawns one enemy. SingleEnemyCreate raises waveNumber, so
            // later ticks use the hp-budget test.
            waveHp = 0;
            lastTime = Time.time;
            Invoke("SingleEnemyCreate", 0f);
        }
        else if (passedTime * hpPerSec >= waveHp)        // generate new wave when passed time times hp per second reaches wave hp
        {
            lastTime = Time.time;
            waveHp = 0;

            // Integer Range excludes the max, so the roll is 0..100.
            int changeRate = UnityEngine.Random.Range(0, 101);
            if (changeRate <= singleChangeLimit)			// possibility of create one enemy
            {
                SingleEnemyCreate();
            }
            else			// possibility of create patterned enemy configuration
            {
                // Range gives 0..3, so StairsEnemyCreate is never picked here.
                int createPattern = UnityEngine.Random.Range(0, 4);			// find pattern number
                switch (createPattern)
                {
                    case 0:
                        StartCoroutine(HorizontalLineEnemyCreate());
                        break;
                    case 1:
                        StartCoroutine(VerticalLineEnemyCreate());
                        break;
                    case 2:
                        StartCoroutine(RectangleEnemyCreate());
                        break;
                    case 3:
                        StartCoroutine(TriangleEnemyCreate());
                        break;
                }
            }
        }

    }


    // Create single enemy
    public void SingleEnemyCreate()
    {
        int enemyCount = UnityEngine.Random.Range(0, enemyOfStage.Count);				// find random enemy from enemy list
        int spawnPoint = UnityEngine.Random.Range(0, spawnPoints.Length);					// find spawn point
        CreateEnemyAndBar(enemyCount, spawnPoint);
        waveNumber++;
    }

    // Generate vertical line enemies
    public IEnumerator VerticalLineEnemyCreate()
    {
        // Length is 2..maxLineLength. startSP is at least length − 1, so startSP − count stays ≥
        // 0. All monsters spawn in the same frame.
        int lineLenght = UnityEngine.Random.Range(2, maxLineLength + 1);					// find line length
        int startSP = UnityEngine.Random.Range(lineLenght - 1, spawnPoints.Length);			// find enemy start point
        for (int count = 0; count < lineLenght; count++)									// generate enemies
        {
            CreateEnemyAndBar(0, startSP - count);
        }
        yield return new WaitForSeconds(1f);
    }

    // Generate horizontal line enemies
    public IEnumerator HorizontalLineEnemyCreate()
    {
        int spawnPoint = UnityEngine.Random.Range(0, spawnPoints.Length);			// find enemy spawn point
        // The upper bound is exclusive here. Monsters come one per second from the same spawn
        // point.
        int lineLength = UnityEngine.Random.Range(2, maxLineLength);			// find enemy count in line
        for (int i = 0; i < (lineLength); i++)												// generate enemies
        {
            CreateEnemyAndBar(0, spawnPoint);
            yield return new WaitForSeconds(1f);
        }
    }

    // Generate rectangle ordered enemies
    public IEnumerator RectangleEnemyCreate()
    {
        // Rows stack downward from firstSP. Each column of rows spawns one second after the
        // previous.
        int row = UnityEngine.Random.Range(1, maxRectangleRow); // find rectangle row count
        int column = UnityEngine.Random.Range(2, maxRectangleColumn);							// find rectangle colummn count
        int firstSP = (spawnPoints.Length - 1) - UnityEngine.Random.Range(0, row);				// find rect start point

        int[] sPNumber = new int[row];
        for (int i = 0; i < row; i++)															// generate enemy spawn point values
        {
            sPNumber[i] = firstSP - i;
        }
        //Generate the monsters
        for (int i = 0; i < column; i++)														// generate enemies
        {
            for (int j = 0; j < row; j++)
            {
                CreateEnemyAndBar(0, sPNumber[j]);
            }
            yield return new WaitForSeconds(1f);
        }

    }


    // Generate triangle ordered enemies
    public IEnumerator TriangleEnemyCreate()
    {
        int column = UnityEngine.Random.Range(2, maxTriangleColumn + 1);							// find triangle column count
        // Column 3 gives 5 monsters: the apex, then pairs 1 and 2 lanes to either side. With 7
        // spawn points the start is 2..4, so start ± 2 stays in range.
        int enemyCount = (column * 2) - 1;														// find enemy count in triangle
        int startingPoint = UnityEngine.Random.Range(0 + (enemyCount - 1) / 2, spawnPoints.Length - (enemyCount - 1) / 2);	// find triangle spawn point 

        CreateEnemyAndBar(0, startingPoint);
        for (int c = 1; c < column; c++)													// generate triangle enemy monsters
        {
            yield return new WaitForSeconds(1f);
            CreateEnemyAndBar(0, startingPoint - c);
            CreateEnemyAndBar(0, startingPoint + c);
        }
    }

    // Generate staircase ordered enemies
    public IEnumerator StairsEnemyCreate()
    {
        // Staircase: one monster per second, each one lane lower than the previous.
        int lineLength = UnityEngine.Random.Range(2, spawnPoints.Length + 1);			// find length of staircase
        int startSP = UnityEngine.Random.Range(lineLength - 1, spawnPoints.Length);		// find staircase start point
        for (int count = 0; count < lineLength; count++)								// generate enemies
        {
            CreateEnemyAndBar(0, startSP - count);
            yield return new WaitForSeconds(1f);
        }
    }


    // Create Enemy and Bar, working with active and deactive
    public void CreateEnemyAndBar(int enemyNumber, int spawnPoint)
    {
        // enemyNumber indexes both enemyList's pools and enemyOfStage. The pattern methods always
        // pass 0.
        if (enemyList[enemyNumber].deadEnemy.Count > 0)					// if there are dead monsters with createn monster type
        {
            GameObject temp = enemyList[enemyNumber].deadEnemy[0];		// reuse dead enemy
            enemyList[enemyNumber].deadEnemy.RemoveAt(0);
            // z is lowered by the spawn index, giving each lane its own depth.
            temp.transform.position = spawnPoints[spawnPoint].transform.position - new Vector3(0f, 0f, spawnPoint);
            // LoadStats resets a reused monster before it re-enters play.
            temp.GetComponent<BaseMonster>().LoadStats();
            monsters.Add(temp);
        }
        else																			// if create new enemy
        {
            GameObject monsterObject = Instantiate(enemyOfStage[enemyNumber], spawnPoints[spawnPoint].transform.position - new Vector3(0f, 0f, spawnPoint), Quaternion.identity) as GameObject;
            monsters.Add(monsterObject);
        }

        createdEnemy++;
        currentEnemyCount++;
        
        // Only the repeating CreateEnemy is cancelled; pattern coroutines already running still
        // finish.
        if (createdEnemy == totalEnemyLimit)											// if det total enemy created end generation process
        {
            CancelInvoke("CreateEnemy");
        }
    }

    /// <summary>
    /// Maps a world point, raised by barPos, through the main camera's screen space into the UI
    /// camera's world space.
    /// </summary>
    public Vector3 CalcObjectUiCameraPos(GameObject GO, float barPos)
    {
        Vector3 calcPos = uiCam.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(GO.transform.position + new Vector3(0f, barPos, 0)));
        return calcPos;
    }

    public void StartEnemyCreation()
    {
        // Adds a second repeat of CreateEnemy at 0.5 s. CancelInvoke at the limit stops every
        // repeat of that name.
        InvokeRepeating("CreateEnemy", 2f, 0.5f);
    }
}
