/*
 * Boss spider of type 6 with base melee behaviour; when its death animation ends, it unlocks an
 * achievement and updates the boss counters.
 */
using UnityEngine;

public class MotherSpider : BaseMonster 
{
	public MotherSpider()
	{
		health = 250;
		healthIncreaseAmount = 30;
		speed = 120f;
		damage = 10;
		coin = 30;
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
	
	public override void DestoryEnemy (tk2dAnimatedSprite anim, int id)
	{
		GPGSManager.instance.UnlockTheQueenIsDead();
		PlayerProperties.SetBossKill();
		// When the last created boss is gone, willBossCome is cleared.
		StageManager.instance.createdBossCount--;
		
		if(StageManager.instance.createdBossCount == 0)
			StageManager.instance.willBossCome = false;
		
		base.DestoryEnemy(anim, id);
	}
}
