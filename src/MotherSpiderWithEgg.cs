/*
 * Egg-laying variant of the type-6 boss: on its first death it lays eggs, which join the stage's
 * monster count and are tracked in babySpiders. Unlike the other bosses, the boss kill is recorded
 * at death, and createdBossCount drops only through CheckBabies once every egg has been removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotherSpiderWithEgg : BaseMonster 
{
	public GameObject egg;
	
	[HideInInspector] 
	public List<GameObject> babySpiders = new List<GameObject>();
	
	int minEggCount;
	int maxEggCount;
	
	public MotherSpiderWithEgg()
	{
		health = 250;
		healthIncreaseAmount = 20;
		speed = 120f;
		damage = 10;
		coin = 40;
		range = 10f;
		cooldown = 4f;
		hpBarPosValue = 50f;
		monsterType = 6;
		boxColSize = new Vector3(180, 130, 100);
		boxColPos = new Vector3(30, 10, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
	
	public override void DeathState ()
	{
		boxCol.enabled = false;

		// Hits after death still land here; the eggs are laid once, at the death.
		if(dead)
			return;

		// Integer division: stages 0 to 8 give bounds of 1 and 4, and stage 9 gives 2 and 5.
		minEggCount = 1 + (GameManager.instance.stageNumber + 1 ) / 10;
		maxEggCount = 4 + (GameManager.instance.stageNumber + 1 ) / 10;

		// The integer Random.Range excludes the maximum, so stage 0 lays 1 to 3 eggs.
		int eggCount = Random.Range(minEggCount, maxEggCount);

		for(int i = 0; i < eggCount; i++)
		{
			float xPos = Random.Range(-350f, 550f);
			int index = Random.Range(0, StageManager.instance.spawnPoints.Count);
 
			float ypos = StageManager.instance.spawnPoints[index].transform.position.y;
			// Each egg lands at a random x and at the y of a random spawn point, with its z
			// lowered by that point's index.
			float zpos = StageManager.instance.spawnPoints[index].transform.position.z - index;

			GameObject temp = Instantiate(egg, transform.parent.position, Quaternion.identity) as GameObject;

			temp.transform.GetComponentInChildren<SpiderEggScript>().target = new Vector3(xPos, ypos, zpos);
			temp.transform.GetComponentInChildren<SpiderEggScript>().mother = this;

			babySpiders.Add(temp);
			// Eggs are counted like any other monster: each egg's death takes one off the count.
			StageManager.instance.stageMonster.Add(temp);
			StageManager.instance.currentMonsterCount++;
		}
		
		// This is always true, because the dead case returned above.
		if(!dead)
		{
			dead = true;
			StageManager.instance.currentMonsterCount--;
			StageManager.instance.stageMonster.Remove(gameObject.transform.parent.gameObject);
			
			PlayerProperties.SetCoin(coin);				// Oyuncuya coin atýyoruz.
			PlayDeathSFX();
			GameManager.instance.monsterKill++;
			animScript.Play("Dead");					// Ölme animasyonunu oynatıyoruz
			animScript.animationCompleteDelegate += DestoryEnemy;
			mobility = false;
			
			
			
			if(warrior != null)
			{
				warrior.GetComponent<WarriorController>().enemy.Remove(gameObject.GetComponent<BaseMonster>());
				warrior.GetComponent<WarriorController>().AttackState();
			}
			
			warrior = null;
			
			if(IsInvoking("AttackCastle"))
				CancelInvoke("AttackCastle");
			
			if(IsInvoking("LavaDamage"))
				CancelInvoke("LavaDamage");	

			PlayerProperties.SetBossKill();
		}
	}
	
	public override void DestoryEnemy (tk2dAnimatedSprite anim, int id)
	{
		base.DestoryEnemy (anim, id);
	}
	
	/// <summary>
	/// Removing an object that is not in the list changes nothing, but the check still runs, so
	/// every call that leaves the list empty takes one more off createdBossCount.
	/// </summary>
	public void CheckBabies (GameObject baby)
	{
		babySpiders.Remove(baby);
		
		
		if(babySpiders.Count <= 0)
		{
			StageManager.instance.createdBossCount--;
		
			if(StageManager.instance.createdBossCount == 0)
				StageManager.instance.willBossCome = false;
		}
	}
}
