/*
 * Ranged monster: it halts within 400 units of the castle and, every cooldown, replays its attack
 * clip, whose event frame fires a projectile carrying its damage.
 */
using UnityEngine;

public class BeeScript : BaseMonster 
{
	public GameObject projectile;
	
	public BeeScript()
	{
		// HealthCalculate adds 3 health per stage, so stage 5 yields 5 * 3 + 30 = 45.
		health = 30;
		healthIncreaseAmount = 3;
		speed = 100f;
		damage = 2;
		coin = 6;
		range = 400f;
		cooldown = 5f;
		monsterType = 3;
		hpBarPosValue = 60f;
		boxColSize = new Vector3(120, 130, 100);
		boxColPos = new Vector3(20, 0, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
	
	public override void AttackState ()
	{
		InvokeRepeating("AttackCastle", 0, cooldown);
	}
	
	public override void AttackCastle ()
	{
		monsterState = BaseMonster.MonsterState.Attack;	
		animScript.Play("Attack");
		animScript.animationEventDelegate = CreateProjectile;
		mobility = false;
	}
	
	public void CreateProjectile(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		// The shot spawns 104 units left of the bee and 10 below it.
		GameObject temp = Instantiate(projectile, transform.position - new Vector3(104, 10, 0), Quaternion.identity) as GameObject;
		temp.GetComponent<ProjectileController>().damage = damage;

		PlayAttackSFX();
	}
}
