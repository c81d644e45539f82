/*
 * Type-0 monster that halts 550 units from the castle yet hits it directly through the base
 * AttackCastle; with no health increase, its health stays 70.
 */
using UnityEngine;

public class MonsterThree : BaseMonster 
{
	public MonsterThree()
	{
		health = 70;
		speed = 100f;
		damage = 3;
		coin = 5;
		range = 550f;
		cooldown = 3f;
		monsterType = 0;
		hpBarPosValue = 60f;
		boxColSize = new Vector3(80, 140, 100);
		boxColPos = new Vector3(20, 0, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
	
	void Start ()
	{
		LoadStats();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public override void LoadStats ()
	{
		base.LoadStats();	
		speed = 100;
	}
}
