/*
 * Ranged regular monster that halts within 600 units of the castle; its AttackCastle plays the
 * attack clip and arms a projectile shot from that clip's event frame.
 */
using UnityEngine;

public class IndianScript : BaseMonster 
{
	public GameObject projectile;
	
	public IndianScript()
	{
		health = 50;
		healthIncreaseAmount = 4;
		speed = 120f;
		damage = 3;
		coin = 10;
		range = 600f;
		cooldown = 6f;
		// Type 5 adds its stage health to waveHp, and after the fade its object is added to
		// monsterList[5].
		monsterType = 5;
		hpBarPosValue = 60f;
		boxColSize = new Vector3(120, 135, 100);
		boxColPos = new Vector3(33, -17, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
	
	public override void AttackState ()
	{
		// It enters Attack here, so from the next frame Update stops walking and stops calling
		// AttackState.
		monsterState = BaseMonster.MonsterState.Attack;
		InvokeRepeating("AttackCastle", 0, cooldown);
	}
	
	public void AttackCastle()
	{
		animScript.Play("Attack");
		animScript.animationEventDelegate = CreateProjectile;
	}

	public void CreateProjectile(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		GameObject temp = Instantiate(projectile, transform.position - new Vector3(104, 10, 0), Quaternion.identity) as GameObject;
		temp.GetComponent<ProjectileController>().damage = damage;
		PlayAttackSFX();
	}
	
	/// <summary>
	/// Deals one hit per call, and the warrior field stays set after a kill.
	/// </summary>
	public void AttackWarrior()
	{
		if(warrior != null)
		{
			animScript.Play("Attack");
			warrior.GetComponent<WarriorController>().DecreaseHealth(damage);
			PlayAttackSFX();
			if(warrior.GetComponent<WarriorController>().health <= 0)
			{
				animScript.Play("Run");
				monsterState = BaseMonster.MonsterState.Run;
			}
		}
	}
}
