/*
 * Fires an arrow at the monster nearest the castle once every attackRate seconds, while monsters
 * exist and the game is neither paused nor finished. Before each shot it sorts the stage's monster
 * list by distance to the castle. It then rotates the new arrow toward the first entry of that
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastleTower : MonoBehaviour {


    public GameObject arrowPrefab;
    public List<GameObject> monsters = new List<GameObject>();
    float attackRate = 1f;

    
    float arrowCreateTime;
    GameObject spawnPoint;
	
    Vector3 tempPos;



	// Use this for initialization
	void Start () {
        spawnPoint = gameObject.transform.Find("SpawnPoint").gameObject;
        attackRate = UpgradeController.GetTowerRate();
	}

    void SortMonsters()
    {
        // This is the same list object as the stage's, so the sort below reorders StageManager's
        // list in place.
        monsters = StageManager.instance.stageMonster;

        BubbleShort();
    }

    /// <summary>
    /// Adjacent swaps over n passes leave the list in ascending distance, so the nearest monster
    /// ends up at index 0.
    /// </summary>
    void BubbleShort()
    {
        for (int i = 0; i < monsters.Count; i++)
        {
            for (int j = 0; j < monsters.Count - 1; j++)
            {
                if (GameManager.instance.MonsterDistance(monsters[j], GameManager.instance.castleGO) > GameManager.instance.MonsterDistance(monsters[j + 1], GameManager.instance.castleGO))
                {
                    GameObject temp = monsters[j + 1];
                    monsters[j + 1] = monsters[j];
                    monsters[j] = temp;
                }
            }
        }
    }


	// Update is called once per frame
	void Update () {
		if(GameManager.instance.isGamePaused || GameManager.instance.isGameFinished)
			return;

        // Update only fires when the list is non-empty, so index 0 exists in CreateArrow.
        if(StageManager.instance.stageMonster.Count > 0 && Time.time-arrowCreateTime > attackRate)
        {
            CreateArrow();
            arrowCreateTime = Time.time;
        }

        if(Input.GetKeyDown(KeyCode.T))
        {
            SortMonsters();
        }
	}

    void CreateArrow()
    {
        SortMonsters();

        if (monsters[0] == null)
            return;
        
        GameObject tempArrow = Instantiate(arrowPrefab, spawnPoint.transform.position, Quaternion.identity) as GameObject;
        // The aim depends on Angle, which reads monsters[0], so the list must be sorted before
        // this call.
        tempArrow.transform.rotation = Quaternion.Euler(new Vector3(0,180, 180 - Angle() - 1));


    }

    /// <summary>
    /// Direction from the monster to the spawn point, in degrees. A monster level with the spawn
    /// point and to its left gives 0, and the arrow's z rotation becomes 179.
    /// </summary>
    float Angle()
    {
        //Angle between arrow and monster
        float angle = Mathf.Atan2(spawnPoint.transform.position.y - monsters[0].transform.position.y, spawnPoint.transform.position.x - monsters[0].transform.position.x) * Mathf.Rad2Deg;

        return angle;
    }
}
