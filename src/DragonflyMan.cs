/*
 * Boss monster whose AttackCastle plays its attack clip and arms a projectile shot from that
 * clip's event frame, and whose death animation ending unlocks an achievement and updates the boss
 * counters.
 */
using UnityEngine;

public class DragonflyMan : BaseMonster 
{
	public GameObject projectile;
	
	public DragonflyMan()
	{
		health = 450;
		healthIncreaseAmount = 40; 
		speed = 110f;
		damage = 15;
		coin = 100;
		range = 550f;
		cooldown = 5f;
		// Type 8 counts as a boss: its health is kept out of waveHp and its dead object is added
		// to bossList[2].
		monsterType = 8;
		hpBarPosValue = 60f;
		boxColSize = new Vector3(80, 140, 20);
		boxColPos = new Vector3(20, 0, 0);
	}
	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
	
	/// <summary>
	/// Declared without override, so calls made from BaseMonster code, such as the one in Update,
	/// run the base version instead.
	/// </summary>
	public void AttackState ()
	{
		InvokeRepeating("AttackCastle", 0, cooldown);
	}
	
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

	public override void DestoryEnemy(tk2dAnimatedSprite anim, int id)
	{
		GPGSManager.instance.UnlockNewSheriffInTown();
		PlayerProperties.SetBossKill();
		StageManager.instance.createdBossCount--;
		
		// The boss counters change before the base call, which runs the stage-finish check.
		if(StageManager.instance.createdBossCount == 0)
			StageManager.instance.willBossCome = false;
		
		base.DestoryEnemy(anim, id);
	}
	
	public void AttackCastle ()
	{
		animScript.Play("Attack");
		animScript.animationEventDelegate = CreateProjectile;
		PlayAttackSFX();
		mobility = false;		
	}
	
	public void CreateProjectile(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		// The shot spawns 104 units left of the monster and 34 above it.
		GameObject temp = Instantiate(projectile, transform.position - new Vector3(104, -34, 0), Quaternion.identity) as GameObject;
		temp.GetComponent<ProjectileController>().damage = damage;

		PlayAttackSFX();
	}
}
