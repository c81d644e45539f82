/*
 * Melee regular monster with base behaviour: it walks until 10 units from the castle, and at stage
 * 10 its health is 210.
 */
using UnityEngine;

public class MinatorScript : BaseMonster 
{
	public MinatorScript()
	{
		health = 150;
		healthIncreaseAmount = 6;
		speed = 80f;
		damage = 4;
		coin = 8;
		range = 10f;
		cooldown = 5f;
		monsterType = 4;
		hpBarPosValue = 60f;
		boxColSize = new Vector3(150, 210, 100);
		boxColPos = new Vector3(-7, 8, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
}
