/*
 * Launches a spider egg in an arc from its parent's position toward a target point, then hatches
 * it into a fighting monster. Start works out the launch velocities, and FixedUpdate moves the
 * parent along that flight for arriveTime seconds. After the hatch animation the base monster
 * update is switched on. The hatched spider attacks the castle or a warrior like a plain spider
 * and tells its mother when it is destroyed.
 */
using UnityEngine;

public class SpiderEggScript : BaseMonster {
    public MotherSpiderWithEgg mother;
    public Vector3 target=new Vector3(276f,15f,187f);
    private float gravity=-800;
    private float deltax;
    private float deltay;
    private float horizontalSpeed;
    private float verticalSpeed;
    
    private float arriveTime=0.8f;
    private bool isArrived;
    private bool isReadyToMove;
    private float beginTime=10f;
    
    public SpiderEggScript() {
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
    
    void Start () {
        animScript=gameObject.GetComponent<tk2dAnimatedSprite>();
		
		deltax=target.x-transform.parent.position.x;
		deltay=target.y-transform.parent.position.y;
		
		horizontalSpeed=deltax/this.arriveTime;
		// Vertical speed solves deltay = v*t + 0.5*gravity*t² for t = arriveTime; with deltay 0 it
		// is 0 - 0.5*(-800)*0.8 = 320, so the egg rises and falls back to its start height.
		verticalSpeed=deltay/this.arriveTime-0.5f*this.gravity*this.arriveTime;
        
		// The parent jumps straight to the target depth, since the flight itself only changes x
		// and y.
		transform.parent.position=new Vector3(transform.parent.position.x,transform.parent.position.y,this.target.z);
        
        beginTime=Time.time;
	}
    
    public override void Update() {
        // Movement and the base behaviour stay off until the hatch animation has finished.
        if(isReadyToMove){
            base.Update();
        }
    }
    
	void FixedUpdate() {
		if(!isArrived){
			float posX=horizontalSpeed*Time.deltaTime;
			float posY=verticalSpeed*Time.deltaTime;
			transform.parent.position+=new Vector3(posX,posY,0);
			verticalSpeed+=gravity*Time.deltaTime;
            // beginTime holds the time Start ran, so the flight ends arriveTime (0.8) seconds
            // after Start.
            if(Time.time-this.arriveTime>=beginTime){
                isArrived=true;
                
                StartGenesis();
                
            }
            
		}
	}
    
    void StartGenesis() {
        animScript.Play("Genesis");
        animScript.animationCompleteDelegate+=StartAttack;
    }
    
    public void StartAttack (tk2dAnimatedSprite anim, int id) {
        // Unsubscribing first keeps later animation completions from reloading stats again.
        animScript.animationCompleteDelegate-=StartAttack;
        
        LoadStats();
        
        this.isReadyToMove=true;
    }
    
    public override void DestoryEnemy (tk2dAnimatedSprite anim, int id) {
        // The mother is told about the parent object before the base destroy runs.
        this.mother.GetComponent<MotherSpiderWithEgg>().CheckBabies(this.gameObject.transform.parent.gameObject);
        base.DestoryEnemy(anim,id);
    }
    
    public void AttackState () {
        this.monsterState=MonsterState.Attack;
        // AttackCastle runs at once and then every cooldown seconds, until the game is finished.
        InvokeRepeating("AttackCastle",0,cooldown);
    }
    
    public void AttackCastle () {
        if(GameManager.instance.isGameFinished){
            CancelInvoke("AttackCastle");
            return;
        }
        
        animScript.Play("Attack");
        // Assignment replaces any other completion handler, so Damage hits the castle at the end
        // of each Attack animation.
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
            if(warrior.GetComponent<WarriorController>().health<=0){
                animScript.Play("Run");
                this.monsterState=MonsterState.Run;
            }
        }
    }
    
}
