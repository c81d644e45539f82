/*
 * Boss of type 7 with base melee behaviour that stops 20 units from the castle; its dead object is
 * added to bossList[1].
 */
using UnityEngine;

public class OneEyedScript : BaseMonster 
{
	public OneEyedScript()
	{
		health = 500;
		// Health is 500 plus 35 per stage, which gives 850 at stage 10.
		healthIncreaseAmount = 35;
		speed = 90f;
		damage = 15;
		coin = 50;
		range = 20f;
		cooldown = 4f;
		monsterType = 7;
		hpBarPosValue = 60f;
		boxColSize = new Vector3(165, 110, 100);
		boxColPos = new Vector3(11, -22, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}

	public override void DestoryEnemy (tk2dAnimatedSprite anim, int id)
	{
		GPGSManager.instance.UnlockEyeForAnEye();
		PlayerProperties.SetBossKill();
		StageManager.instance.createdBossCount--;
		
		if(StageManager.instance.createdBossCount == 0)
			StageManager.instance.willBossCome = false;
		
		base.DestoryEnemy(anim, id);
	}
}
