/*
 * A lane unit that walks left, stops to hit monsters in its own lane and shows a floating health
 * bar on the UI camera. Start builds the bar, loads health and damage from UpgradeController and
 * adds a trigger collider. OnTriggerEnter records a monster and starts a repeating AttackState,
 * which hits the first recorded monster every two seconds and goes back to running once the list
 * is empty. DecreaseHealth updates the bar and, at zero, DeathState frees the engaged monsters and
 * plays the death animation. When that animation ends, DestoryEnemy fades the sprite and parks the
 * object off-screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WarriorController : MonoBehaviour {

	/// <summary>
	/// Starts equal to health; divided by health to get the slider fraction.
	/// </summary>
	public int currentHealth;
	[HideInInspector] public GameObject hpBar;
	[HideInInspector] public UISlider hpBarSlider;
	Transform myTransform;
	[HideInInspector] public bool dead;
	public tk2dAnimatedSprite animScript;
	BoxCollider boxCol;

	/// <summary>
	/// While true, Update moves the unit left by speed units per second.
	/// </summary>
	public bool mobility;

	public bool readyToAttack;

	public int speed = 70;
	public int damage = 15;
	public int health = 20;
	
	
	/// <summary>
	/// Monsters engaged in melee. AttackState only damages index 0; DeathState frees every entry.
	/// </summary>
	public List<BaseMonster> enemy = new List<BaseMonster>();


	/// <summary>
	/// Order matters: hpBar must exist before its slider is read, and myTransform must be set
	/// before HPBarPosition uses it.
	/// </summary>
	void Start () {
	
		CreateHealthBar();
		mobility = false;
		IncreaseStatsPerUpgrade();
		myTransform = gameObject.transform;
		animScript = GetComponent<tk2dAnimatedSprite> ();
		hpBarSlider = hpBar.GetComponent<UISlider>();
		hpBar.transform.position = HPBarPosition();
		hpBarSlider.value = 1;
		hpBarSlider.alpha = 1;
		// A trigger collider is needed so that OnTriggerEnter fires on contact with monsters.
		AddBoxCollider (new Vector3 (180 , 120, 100), new Vector3 (-45, 0, 0));
	}

	public void CreateHealthBar () {

		hpBar = Instantiate (GUIManager.instance.monsterHpBar, GUIManager.instance.CalcObjectUiCameraPos (gameObject, 50), Quaternion.identity) as GameObject;
		hpBar.transform.parent = GUIManager.instance.monstersHPPanel.transform;
		hpBar.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	public Vector3 HPBarPosition () {

		// Projects a point 50 units above the unit to screen space with the main camera, then back
		// into UI camera world space so the bar tracks the unit.
		return GUIManager.instance.uiCam.ScreenToWorldPoint (Camera.main.WorldToScreenPoint (myTransform.position + new Vector3 (0f, 50f, 0f)));
	}

	void Update () 	{

		// Once the game is finished, movement and bar tracking stop and the animation is halted.
		if (!GameManager.instance.isGameFinished)
		{
			hpBar.transform.position = HPBarPosition();
			if(mobility) {
				
				myTransform.Translate (Vector3.left * speed * Time.deltaTime);
			} else {


				myTransform.Translate (Vector3.left * 0 * Time.deltaTime);
			}
		}
		else
		{
			animScript.Stop ();
		}
	}

	void OnTriggerEnter (Collider col) {

		if( col.tag.Equals ("Monster") ) {

			// Compares z within float tolerance so only monsters in the same lane are engaged, and
			// only while readyToAttack is set.
			if (Mathf.Approximately(myTransform.position.z, col.transform.position.z) && readyToAttack) {

				enemy.Add (col.gameObject.GetComponent<BaseMonster>());
				mobility = false; 
				animScript.Play ("Attack");
				// The IsInvoking guard keeps a second monster from starting a parallel timer. The
				// first hit lands at once, then one every 2 seconds.
				if (!IsInvoking ("AttackState"))
					InvokeRepeating ("AttackState", 0f, 2f);
			}
		}
	}

	/// <summary>
	/// Within this class, only DeathState clears enemy, so the stop branch depends on entries being
	/// removed elsewhere.
	/// </summary>
	public void AttackState () {

		if (enemy.Count == 0) {

			animScript.Play("Run");
			mobility = true;
			CancelInvoke ("AttackState");
		}
		else {

			enemy [0].DecreaseHealthBar (damage);
		}
	}

    public void DecreaseHealth(int damage)
    {
        currentHealth -= damage;
        
        
		// With health 20: currentHealth 5 gives 0.25 (red), 14 gives 0.7 (yellow), and 15 gives
		// 0.75 (unchanged).
		hpBarSlider.value = (float)currentHealth/(float)health;
		
		// Red is tested first so that low values don't fall into the yellow branch.
		if (hpBarSlider.value <= 0.3f) {
			
			hpBar.transform.FindChild("Frontground").GetComponent<UISprite>().spriteName = "MonsterHealthRedBG";
		} 
        
		else if (hpBarSlider.value <= 0.7f) {
            
			hpBar.transform.FindChild("Frontground").GetComponent<UISprite>().spriteName = "MonsterHealthYellowBG";
		}
		
		
		if ( currentHealth <= 0) {
			DeathState();
			StartCoroutine(HPBarAlpha());
		}
    }
    
    public virtual void DeathState () {
		
		// The dead flag makes a second lethal hit a no-op.
		if (!dead) {
			
			dead = true;
			boxCol.enabled = false;
			
			foreach(BaseMonster  monster in enemy ) {
				
				monster.mobility = true;
				monster.animScript.Play("Run");
				monster.monsterState = BaseMonster.MonsterState.Run;
				monster.warrior = null;
			}
			
			enemy.Clear();
			CancelInvoke ("AttackState");
			animScript.Play("Dead");
			// The fade waits for the Dead animation to finish; the handler unsubscribes itself so
			// it runs once.
			animScript.animationCompleteDelegate += DestoryEnemy; 
			mobility = false;
		}
	}
	
	public virtual void DestoryEnemy (tk2dAnimatedSprite anim, int id) {
		
		StartCoroutine(DecreaseAlpha());
		animScript.animationCompleteDelegate -= DestoryEnemy;

	}
	
	public virtual IEnumerator DecreaseAlpha (){
		
		// Alpha starts opaque and drops by 0.1 every 0.02 seconds, about ten steps until the
		// material is transparent.
		Color goAlpha = Color.white;
		while(this.gameObject.renderer.material.color.a > 0 ) {
			
			this.gameObject.renderer.material.color = goAlpha;
			yield return new WaitForSeconds (.02f);
			goAlpha.a -= 0.1f;

		} 
		
		if ( this.gameObject.renderer.material.color.a <= 0) {
			
			// The object is moved far off-screen rather than destroyed, and the bar's sprite is
			// reset to green.
			myTransform.position = new Vector3 (1000, 1000, 0);
			hpBar.transform.position = HPBarPosition();
			
			hpBar.transform.FindChild("Frontground").GetComponent<UISprite>().spriteName = "MonsterHealthGreenBG";

		}
	}
	
	IEnumerator HPBarAlpha () {
		
		while (hpBarSlider.alpha > 0) {
			
			hpBarSlider.alpha -= 0.1f;
			yield return new WaitForSeconds (.03f);
		}
	}
	
	/// <summary>
	/// Subtracts posZ from the current z, so z 0 with posZ 2 gives -2. This z is what
	/// OnTriggerEnter compares for lanes.
	/// </summary>
	public void SetPositionZ (int posZ) {
		
		myTransform.position = new Vector3 ( myTransform.position.x,  myTransform.position.y , myTransform.position.z + ( - posZ));
	} 
	
	public void AddBoxCollider(Vector3 size, Vector3 center) {
		
		boxCol = this.gameObject.AddComponent<BoxCollider>();
		boxCol.size = size;
		boxCol.center = center;
		boxCol.isTrigger = true;
	}

	/// <summary>
	/// Replaces the inspector values: health and damage come from upgrades, and speed is fixed at
	/// 70.
	/// </summary>
	void IncreaseStatsPerUpgrade () {

		health = UpgradeController.GetWarriorHealth ();
		currentHealth = health;
		damage = UpgradeController.GetWarriorDamage ();
		speed = 70;
	}



}
