/*
 * Type-0 melee monster whose health stays 50 on every stage, because healthIncreaseAmount is left
 * at zero.
 */
using UnityEngine;

public class MonsterOne : BaseMonster 
{
	public MonsterOne()
	{
		health = 50;
		speed = 120f;
		damage = 3;
		coin = 5;
		range = 10f;
		cooldown = 3f;
		monsterType = 0;
		hpBarPosValue = 60f;
		boxColSize = new Vector3(165, 110, 100);
		boxColPos = new Vector3(11, -22, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
	
	/// <summary>
	/// Loads the stats at once, without the scene and isCreated checks in BaseMonster.Start.
	/// </summary>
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
		speed = 120;
	}
}
