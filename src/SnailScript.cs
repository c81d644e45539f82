/*
 * Slow melee monster of type 2 with base behaviour; its health is 70 plus 4 per stage, which gives
 * 110 at stage 10.
 */
using UnityEngine;

public class SnailScript : BaseMonster 
{
	public SnailScript()
	{
		health = 70;
		healthIncreaseAmount = 4;
		speed = 70f;
		damage = 5;
		coin = 5;
		range = 10f;
		cooldown = 6f;
		monsterType = 2;
		hpBarPosValue = 60f;
		boxColSize = new Vector3(125, 90, 100);
		boxColPos = new Vector3(26, -20, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
}
