/*
 * Drives a single spider in the tutorial, independent of the shared monster base. LoadProperties
 * resets health, collider and animation and builds or reuses the HP bar, and Update walks the
 * parent left unless the tutorial is paused. Arrows and hail of arrows reduce health and recolour
 * the bar. At death the spider pays coins, advances tutorial counters, plays its death animation,
 * fades out, is parked far away and hands control back to the tutorial manager. Flash pulses the
 * sprite until the first arrow hit.
 */
using UnityEngine;
using System.Collections;

public class SpiderTutorial : MonoBehaviour {
	//Parent GameObject's transform
	[HideInInspector] public Transform parentTransform;
	
	[HideInInspector] public Transform myTransform;
	
	private bool dead;
	public bool run;
	[HideInInspector] public tk2dAnimatedSprite animScript;
	
	public GameObject hpBar;
	private UISprite hpBarFront;
	private UISlider hpBarSlider;
	
	//properties
	private int health=46;
	private int currentHealth=46;
	private int coin=5;
	private float speed=120;
	
	private float hpBarPosValue=60;
	
	private BoxCollider boxCol;
	
	private bool firstHit;
	
	void Awake () {
		parentTransform=transform.parent;
		myTransform=transform;
	}
	
	public void LoadProperties () {
		
		animScript=gameObject.GetComponent<tk2dAnimatedSprite>();
        animScript.Play("Run");
		
		boxCol=gameObject.GetComponent<BoxCollider>();
		boxCol.enabled=true;
		
		currentHealth=this.health;
		
		dead=false;
		this.run=true;
		
		this.firstHit=false;
		
		CreateHpBar();
		
		animScript.color=Color.white;
	}
	
	void CreateHpBar () {
		// The bar is created once and reused when LoadProperties runs again; only its value, alpha
		// and position are reset.
		if(!hpBar){
			hpBar=Instantiate(GUIManager.instance.monsterHpBar,GUIManager.instance.CalcObjectUiCameraPos(this.gameObject,50),Quaternion.identity) as GameObject;
            hpBar.transform.parent=GUIManager.instance.monstersHPPanel.transform;
			hpBar.transform.localScale=Vector3.one;
			hpBarFront=hpBar.transform.FindChild("Frontground").GetComponent<UISprite>();
		}
		
		hpBarSlider=hpBar.GetComponent<UISlider>();
        hpBarSlider.value=1;
		hpBarSlider.alpha=1;
		
		hpBar.transform.position=HPBarPosition();
	}
	
	Vector3 HPBarPosition () {
		// Converts a point hpBarPosValue above the spider from world to screen space with the main
		// camera, then into the UI camera's world space.
		return GUIManager.instance.uiCam.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(this.myTransform.position+new Vector3(0,hpBarPosValue,0)));
	}
	
	void Update () {
		if(this.run){
			if(!TutorialManager.instance.isTutorialActive){
				// The HP bar follows only while the spider actually moves.
				parentTransform.Translate(Vector3.left*speed*Time.deltaTime);
				hpBar.transform.position=HPBarPosition();
			}else{
				parentTransform.Translate(Vector3.left*0*Time.deltaTime);
			}
		}
	}
	
	
	void OnTriggerEnter (Collider col) {
		
		if(col.tag.Equals("Arrow")){
            ArrowController arrowController=col.GetComponent<ArrowController>();
            // The isHit flag keeps a projectile that has already been counted from dealing damage
            // again.
            if(!arrowController.isHit){
                arrowController.isHit=true;
			    TakeDamage(arrowController.damage);
			    StartCoroutine(arrowController.DeactivateArrow(0));
            }
			
			if(!firstHit){
				firstHit=true;
			}
            
        }else if(col.tag.Equals("HoA")){
            HailOfArrowsController hail=col.GetComponent<HailOfArrowsController>();
            if(!hail.isHit){
                hail.isHit=true;
                TakeDamage(hail.damage);
            }
        }
	}
	
	void TakeDamage (int damage) {
		currentHealth-=damage;
		
		// With health 46, 33 damage leaves 13, a value of 0.28, so the bar turns red; 20 damage
		// leaves 26 (0.57), so it turns yellow.
		hpBarSlider.value=(float)currentHealth/(float)health;
		
		if(hpBarSlider.value<=0.3f){
			hpBarFront.spriteName="MonsterHealthRedBG";
		}else if(hpBarSlider.value<=0.7f){
			hpBarFront.spriteName="MonsterHealthYellowBG";
		}
		
		if(currentHealth<0){
			DeathState();
		}
	}
	
	void DeathState () {
		// The dead flag keeps a second killing hit from paying coins or counting the kill twice.
		if(!dead){
			boxCol.enabled=false;
			// Flash was started by name, so it can be stopped by name here.
			StopCoroutine("Flash");
			dead=true;
			this.run=false;
			
			PlayerProperties.SetCoin(coin);
			PlayerProperties.SetMonsterKill();
			GameManager.instance.monsterKill++;
			
			TutorialManager.instance.needToKill++;
			// Tutorial step 4 needs two kills before the weapon turn ends; step 2 ends it at the
			// first kill.
			if(TutorialManager.instance.needToKill==2 && TutorialManager.instance.tutorialStepNumber==4){
				TutorialManager.instance.isWeaponTurn=false;
			}
			if(TutorialManager.instance.tutorialStepNumber==2){
				TutorialManager.instance.isWeaponTurn=false;
			}
			
			animScript.Play("Dead");
			animScript.animationCompleteDelegate+=DisappearMonster;
			StartCoroutine("DecreaseHPBarAlpha");
		}
	}
	
	void DisappearMonster (tk2dAnimatedSprite anim, int id) {
		StartCoroutine("DecreaseMonsterAlpha");
		animScript.animationCompleteDelegate-=DisappearMonster;
	}
	
	IEnumerator DecreaseMonsterAlpha () {
		Color monsterColor=Color.white;
		while(gameObject.renderer.material.color.a>0){
			monsterColor.a-=0.1f;
			yield return new WaitForSeconds(0.02f);
			gameObject.renderer.material.color=monsterColor;
		}
		
		if(gameObject.renderer.material.color.a<=0){
			// Once fully transparent, the spider is parked far out of view instead of destroyed,
			// and its bar is reset to green for reuse.
			parentTransform.position=new Vector3(1000,1000,1000);
			
			hpBar.transform.position=HPBarPosition();
			hpBarFront.spriteName="MonsterHealthGreenBG";
		}
		
		// Hands control back to the tutorial manager for its current step.
		TutorialManager.instance.TutorialSteps(TutorialManager.instance.tutorialStepNumber);
		
		StopCoroutine("DecreaseMonsterAlpha");
	}
	
	IEnumerator DecreaseHPBarAlpha () {
		
		while(hpBarSlider.alpha>0){
			hpBarSlider.alpha-=0.1f;
			yield return new WaitForSeconds(0.03f);
		}
		if(hpBarSlider.alpha<=0){
			StopCoroutine("DecreaseHPBarAlpha");
		}
	}
	
	//Spider will be flashed until the first hit
	public void FlashMonster () {
		StartCoroutine("Flash");
	}
	
	//Flash until the first arrow hit
	public IEnumerator Flash () {
		Color monsterColor=Color.white;
		float amount=0.1f;
		while(!firstHit){
			// Alpha drops by 0.1 every 0.05 seconds, climbs by 0.05 after reaching 0.5 and falls
			// again from 1; the HP bar follows it.
			if(animScript.color.a>0){
				monsterColor.a-=amount;
				animScript.color=monsterColor;
				hpBarSlider.alpha=monsterColor.a;
				
				if(Mathf.Approximately(animScript.color.a,0.5f)){
					amount=-0.05f;
				}
				else if(Mathf.Approximately(animScript.color.a,1)){
					amount=0.05f;
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
		// After the first hit, both sprite and bar return to full opacity.
		monsterColor.a=1;
		animScript.color=monsterColor;
		hpBarSlider.alpha=monsterColor.a;
	}
	
	
}
