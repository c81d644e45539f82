/*
 * Plain spider monster with the same stats as the egg spider, attacking the castle on a repeating
 * timer or a warrior directly until that warrior's health drops to zero.
 */
using UnityEngine;

public class SpiderScript : BaseMonster {
    
    public SpiderScript() {
        health=46;
        healthIncreaseAmount=3;
        speed=120;
        damage=3;
        coin=5;
        
        range=10f;
        cooldown=3f;
        monsterType=0;
        hpBarPosValue=60f;
        
        boxColSize=new Vector3(110,90,100);
        boxColPos=new Vector3(-6,3.3f,0);
    }
    
    // Use this for initialization
    void Awake () {
        myTransform=transform;
    }
    
    public void AttackState () {
        this.monsterState=MonsterState.Attack;
        // The first attack is immediate, then one comes every cooldown (3 seconds); the loop
        // cancels itself once the game is finished.
        InvokeRepeating("AttackCastle",0,cooldown);
    }
    
    public void AttackCastle () {
        if(GameManager.instance.isGameFinished){
            CancelInvoke("AttackCastle");
            return;
        }
        
        animScript.Play("Attack");
        // The castle loses health only when the Attack animation completes, through Damage.
        animScript.animationCompleteDelegate=Damage;
        PlayAttackSFX();
    }
    
    public void Damage (tk2dAnimatedSprite anim, int id) {
        GameManager.instance.DecreaseCastleHealth(damage);
    }
    
    public void AttackWarrior () {
        if(warrior!=null){
            
            warrior.GetComponent<WarriorController>().DecreaseHealth(damage);
            PlayAttackSFX();
            // Once the warrior is down, the spider goes back to running.
            if(warrior.GetComponent<WarriorController>().health<=0){
                animScript.Play("Run");
                this.monsterState=MonsterState.Run;
            }
        }
    }
    
}
