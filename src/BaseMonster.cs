using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for every enemy. Subclass constructors set the stats, and LoadStats brings the monster to
/// life. After death the monster is not destroyed: it is parked off-screen and added to a
/// deadMonster list for its type.
/// </summary>
public class BaseMonster : MonoBehaviour
{
	[HideInInspector]
	public int currentHealth;								// Mevcut canı tutar.
	[HideInInspector]
	public GameObject hpBar;								// Düşmanın can barıdır.
	[HideInInspector]
	public int health;										// Düşmanın canını belirtir.
	[HideInInspector]
	public int healthIncreaseAmount;
	[HideInInspector]
	public int damage;										// Düşmanın kale ve askerlere olan vuruşunu belirtir.
	[HideInInspector]
	public int coin;										// Düşmanın düşürdüğü altın miktarını belirtir.
	[HideInInspector]
	public float speed;										// Düşmanın hızını belirtir.
	[HideInInspector]
	public float cooldown;									// Kaleye olan saldırı süresini belirtir.
	[HideInInspector]
	public float range;										// Düşman hangi mesafenin sonunda saldırıya geçiş yapıyor bunu belirtir.
	[HideInInspector]
	public float hpBarPosValue;								// Can barının  pozisyon değeri
	[HideInInspector]
	public Vector3 boxColSize;								// Boxcollider ın büyüklüğü
	[HideInInspector]
	public Vector3 boxColPos;								// Boxcollider ın pozisyonu
	
	[HideInInspector]
	public GameObject lightning;							// Yildirim Atilirsa Cikacak Efekt
	
	[HideInInspector]
	public bool mobility;									// Düşmanın hareket edip etmemesini belirtir.
	[HideInInspector]
	public int monsterType;
	[HideInInspector]
	public Transform myTransform;							// Bu düşmanın transform kısmını tutar.
	[HideInInspector]
	public BoxCollider boxCol;								// Bu düşmanın boxcollisonunu tutar.
	[HideInInspector]
	public UISlider hpBarSlider;								// Düşmanın can barını tutar.
	[HideInInspector]
	public tk2dAnimatedSprite animScript;					// Düşmanın animasyonunu yöneten scripttir.
	[HideInInspector]
	public GameObject warrior;								// Bu düşmanın saldıracağı askeri tutar.
	[HideInInspector]
	public WarriorController warriorScript;					// Bu düşmanın saldıracağı askerin scriptini tutar.
	[HideInInspector]
	public bool dead;										// Bu düşmanın ölüp ölmediğini belirtir.
	
	[HideInInspector]
	public bool isCreated;

	UISprite hpBarFront;

	AudioClip attackSFX;
	AudioClip hitSFX;
	AudioClip deathSFX;

	string animName;										// Düşmanın oynattığı anim ismini tutar.
	int stageHealth;										// Bulunulan sahneye göre gelen düşman canı

	public enum MonsterState								// Düşmanın durumunu gösterir.
	{
		Run = 0,											// Düşman hareket halinde
		Attack = 1,											// Düşman saldırı halinde
		Dead = 2,											// Düşman ölü
		MainMenu = 3,
		Finish = 4,
		TimeStop = 5
	}
	
	[HideInInspector]
	public MonsterState monsterState;						// Düşmanın durumunu tutan değişken
	MonsterState lastState;									// Bu düşmanın son hangi durumda olduğunu tutan değişken
	
	/// <summary>
	/// Both branches start in MainMenu, so Update does nothing yet. In game, only objects flagged
	/// isCreated load their stats here, and LoadStats switches them to Run.
	/// </summary>
	public virtual void Start ()
	{
		if(PlayerProperties.gameScene != PlayerProperties.GameScene.InGame)
		{
			monsterState = MonsterState.MainMenu;
			this.gameObject.GetComponent<tk2dAnimatedSprite>().Play("Run");				// Ana menüdeyken animasyonu oynatır.
		}
		else
		{
			monsterState = MonsterState.MainMenu;
			if(isCreated)
				LoadStats();
		}
	}

	static Dictionary<string, int> er;

	/// <summary>
	/// Both max and current health grow with the stage. Example: health 30, increase 3, stage 10
	/// gives 10 * 3 + 30 = 60.
	/// </summary>
	public void HealthCalculate()							// Stage göre gelen can miktarı
	{
		stageHealth = PlayerProperties.GetStageNumber() * healthIncreaseAmount + health;
		currentHealth = stageHealth;
	}
	
	/// <summary>
	/// The bar is created once and kept, so a reused monster only gets its value, alpha and
	/// position reset. hpBarFront is only looked up when the bar is created.
	/// </summary>
	public void CreateHealthBar()							// Can barı yaratma fonksiyonu.
	{
		if(!hpBar)											// Yoksa yaratır varsa yaratmaz.
		{
			hpBar = Instantiate(GUIManager.instance.monsterHpBar, (GUIManager.instance.CalcObjectUiCameraPos(this.gameObject, 50f)), Quaternion.identity) as GameObject;
			hpBar.transform.parent = GUIManager.instance.monstersHPPanel.transform;
			hpBar.transform.localScale = new Vector3(1, 1, 1);
			hpBarFront = hpBar.transform.FindChild("Frontground").GetComponent<UISprite>();
		}
		
		hpBarSlider = hpBar.GetComponent<UISlider>();		// Yaratılan barın slider scriptini buluyoruz.
		hpBarSlider.value = 1;								// Sliderin valuesunu 1 yapıyoruz.
		hpBarSlider.alpha = 1;								// Sliderin alpha degerini 1 yapıyoruz. Diğer değerlendirmeler bundan sonra bu deger üzerinden gerçekleşiyor.
		
		hpBar.transform.position = HPBarPosition();			// Barların pozisyon ayarları.
	}
	
	Vector3 HPBarPosition()									// Can barının pozisyon bilgisi
	{
		// Takes a point hpBarPosValue above the monster from main camera space through screen
		// space into UI camera space.
		return (GUIManager.instance.uiCam.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(myTransform.position + new Vector3(0, hpBarPosValue, 0))));
	}
	
	void AddBoxCollider()									// Gameobject üzerine boxcol ekleme fonksiyonu
	{
		// The collider is kept across reuse. DeathState only disables it, and this enables it
		// again.
		if(!boxCol)											// Yoksa tanımlıyor varsa tanımlamıyor
		{
			boxCol = this.gameObject.AddComponent<BoxCollider>();
			boxCol.size = boxColSize;						
			boxCol.center = boxColPos;
			boxCol.isTrigger = false;
		}
		else
			boxCol.enabled = true;							// Boxcol varsa tekrardan aktif ediyor.
	}
	
	public virtual void LoadStats ()
	{
		animScript = gameObject.GetComponent<tk2dAnimatedSprite>();
		monsterState = MonsterState.Run;
		CreateHealthBar();
		HealthCalculate();
		AddBoxCollider();
		attackSFX = GameManager.instance.monsterAudio[monsterType].attack;
		hitSFX = GameManager.instance.monsterAudio[monsterType].hit;
		deathSFX = GameManager.instance.monsterAudio[monsterType].death;

		startSpeed = speed;

		// Only regular monsters (types 0 to 5) add to the wave health. Bosses use types from 6 up,
		// matching bossList[monsterType - 6].
		if(monsterType < 6)
			StageManager.instance.waveHp += stageHealth;

		mobility = true;
		dead = false;
		monsterState = MonsterState.Run;
		animScript.Play("Run");
		// Stored after Run starts so that NormalSpeed has a rate to restore.
		normalAnimFps = animScript.ClipFps;
	}
	
	public virtual void Update()
	{
		if(monsterState == MonsterState.MainMenu)
			return;
		
		// Time stop and game end also freeze the animation. Pause only stops movement.
		if(GameManager.instance.timeStop || GameManager.instance.isGameFinished)		// Zaman durduysa
		{
			myTransform.parent.Translate(Vector3.left * 0 * Time.deltaTime);
			TimeStop();
			return;
		}
		
		if(GameManager.instance.isGamePaused)
		{
			myTransform.parent.Translate(Vector3.left * 0 * Time.deltaTime);		
			return;
		}
		
		if(monsterState == MonsterState.Run)				// Düşman hareket halindeyse
		{
			// The parent is the monster root that moves; this script sits on a child holding the
			// sprite and collider.
			myTransform.parent.Translate(Vector3.left * speed * Time.deltaTime);
			
			hpBar.transform.position = HPBarPosition();		// Canın pozisyonlarını ayarlıyor.
			
			// AttackState is called once, because it moves the state out of Run.
			if(GameManager.instance.Distance(myTransform.parent.position.x) <= range)		// Bulunulan mesafede saldırı rangesi varsa
			{	
				AttackState();								// Saldırı moduna geçer.
			}
		}
		else
		{
			myTransform.parent.Translate(Vector3.left * 0 * Time.deltaTime);		// Saldırı moduna geçince hareketini durdurur.
		}
	}	

	public virtual void OnTriggerEnter (Collider col)		// Debumba ok collisonlarını kontrol ediyor.
	{
		if(GameManager.instance.isGameFinished)
		{
			// Once the game is over, repeating castle and lava damage stop and further hits are
			// ignored.
			if(IsInvoking("AttackCastle"))
				CancelInvoke("AttackCastle");
			
			if(IsInvoking("LavaDamage"))
				CancelInvoke("LavaDamage");
			
			return;
		}
		
		switch (col.tag)
		{		
			case "Arrow":
				ArrowController arrow = col.GetComponent<ArrowController>();
				// isHit marks the arrow, so a later trigger with the same arrow deals no damage
				// here.
				if(!arrow.isHit)
				{
					arrow.isHit = true;
					DecreaseHealthBar(arrow.damage);

					if(UpgradeController.GetCrossbowSpecialLevel() > 0)
					{
						arrow.ChangeDamage();
					}
					else
					{
						StartCoroutine(arrow.DeactivateArrow(0));
					}

					//Yavaslat
					speed = startSpeed * 0.2f;
					normalAnimFps = animScript.ClipFps;
					animScript.ClipFps = animScript.ClipFps / 2;
					StartCoroutine(NormalSpeed(0.04f));
				}
			break;
	
			case "Bomb":
				DecreaseHealthBar(InputManager.instance.damage);
		
				// Bombs slow only bosses (types above 5), to half speed for 0.2 s.
				if(monsterType > 5)
				{
					//Yavaslat
					speed = startSpeed * 0.5f;
					normalAnimFps = animScript.ClipFps;
					animScript.ClipFps = animScript.ClipFps / 2;
					StartCoroutine(NormalSpeed(0.2f));
				}	
			break;
		
			case "Spell":
				DecreaseHealthBar(InputManager.instance.damage);

				// Speed and animation rate both scale by magicBallSlowPercent for one second.
				speed = startSpeed * GameManager.instance.magicBallSlowPercent;
				normalAnimFps = animScript.ClipFps;
				animScript.ClipFps = animScript.ClipFps * GameManager.instance.magicBallSlowPercent;
				StartCoroutine(NormalSpeed(1f));			
			break;
			
			case "Fireball":
				DecreaseHealthBar(InputManager.instance.fireballDamage);
			break;
			
			case "Warrior":
				// A warrior is engaged only in the same lane (same z) and only when none is
				// engaged already. The coroutine is started by name so
				// StopCoroutine("AttackWarrior") can match it.
				if(Mathf.Approximately(myTransform.parent.position.z, col.transform.position.z) && warrior == null)
				{
					warrior = col.gameObject;
					warriorScript = warrior.GetComponent<WarriorController>();
					animScript.Play("Attack");
					monsterState = MonsterState.Attack;
					PlayHitSFX();
					StartCoroutine("AttackWarrior");
				}	
			break;

			case "HoA":
				HailOfArrowsController hoa = col.GetComponent<HailOfArrowsController>();
				if(!hoa.isHit)
				{
					hoa.isHit = true;
					DecreaseHealthBar(InputManager.instance.HoADamage);
				}
				break;
			
			case "Lava":
				//Yavaslat
				speed = startSpeed * GameManager.instance.lavaSlowPercent;
				animScript.ClipFps = animScript.ClipFps * GameManager.instance.lavaSlowPercent;
				
				// Lava hurts every 0.8 s, starting 0.8 s after entry, until OnTriggerExit or
				// DeathState cancels it.
				InvokeRepeating("LavaDamage", 0.8f, 0.8f);
			break;
		}
	}
	
	public void StartLightningCoroutine()
	{
		//Dusman basi adet calisacak
		//hasar var
		if(lightning)
		{
			lightning.SetActive(true);
			lightning.GetComponent<ParticleSystem>().Play();

		}
		StartCoroutine("LightninDamage");
	}
	
	IEnumerator LightninDamage()
	{
		// Deals 5 every 0.1 s until the total reaches the lightning damage, so the total rounds up
		// to a multiple of 5. Example: 23 gives five ticks and 25 damage.
		int damageTaken = 0;

		while(damageTaken < UpgradeController.GetLightningDamage())
		{
			DecreaseHealthBar(5);
			damageTaken += 5;
			yield return new WaitForSeconds(0.1f);
		}

		if (lightning)
		{
			lightning.GetComponent<ParticleSystem> ().Stop ();
			lightning.SetActive (false);
		}

		StopCoroutine ("LightninDamage");
	}
	
	public virtual void OnTriggerExit (Collider col)		// Eğer lavaya basıyorsa onu yavaşlatmayı durduruyor.
	{
		// Leaving lava restores speed at once.
		if(col.tag == "Lava")
		{
			StartCoroutine(NormalSpeed(0));
			CancelInvoke("LavaDamage");
		}
		else if(col.tag.Equals("Warrior"))
		{
			warrior = null;
		}
	}
	
	public virtual void AttackState()					// Kaleye saldırma fonksiyonu
	{
		animScript.Play("Attack");
		monsterState = MonsterState.Attack;
		
		// The first castle hit lands immediately, then one every cooldown seconds.
		InvokeRepeating("AttackCastle", 0f, cooldown);
	}
	
	public virtual void AttackCastle()					// En son düşman kaleye ulaştığında kaleye saldırıyor.
	{
		if(GameManager.instance.isGameFinished)
		{
			CancelInvoke("AttackCastle");
			animScript.Stop();
		}
		else
		{
			GameManager.instance.DecreaseCastleHealth(damage);
			PlayAttackSFX();
		}
	}
	
	public virtual IEnumerator AttackWarrior()
	{
		// One hit per cooldown. Clearing warrior, on trigger exit or death, ends the loop after
		// the current wait. A dead warrior sends the monster back to Run.
		while(warrior != null)
		{
			warriorScript.DecreaseHealth(damage);
			
			PlayAttackSFX();
			
			if(warriorScript.health <= 0)
			{
				animScript.Play("Run");
				monsterState = MonsterState.Run;
				warrior = null;
				StopCoroutine("AttackWarrior");
			}
			
			yield return new WaitForSeconds(cooldown);
		}
		StopCoroutine("AttackWarrior");
	}
	
	public virtual void DecreaseHealthBar(int damage)
	{
		currentHealth -= damage;
		PlayHitSFX();

		// Ratio of current to stage health. Example: 40 of 60 gives 0.67, which turns the bar
		// yellow. The colour only gets worse here; DecreaseAlpha sets it back to green.
		hpBarSlider.value = (float)currentHealth / (float)stageHealth;

		if(hpBarSlider.value <= 0.3f)
		{
			hpBarFront.spriteName = "MonsterHealthRedBG";
		}
		else if (hpBarSlider.value <= 0.7f)
		{
			hpBarFront.spriteName = "MonsterHealthYellowBG";
		}

		// Hits after death still land here, but DeathState does its work only once.
		if(currentHealth <= 0)
		{
			DeathState();
			StartCoroutine(HPBarAlpha());				// Can barını azaltıyoruz.
		}
	}
	
	public virtual void DeathState()					// Ölme anlık işlemleri
	{
		// The dead flag keeps coins, kill counts and list removal from running twice.
		if(!dead)
		{
			boxCol.enabled = false;

			dead = true;
			monsterState = MonsterState.Dead;

			PlayDeathSFX();

			StageManager.instance.currentMonsterCount--;
			StageManager.instance.stageMonster.Remove(gameObject.transform.parent.gameObject);

			PlayerProperties.SetCoin(coin);				// Oyuncuya coin atýyoruz.
			PlayerProperties.SetMonsterKill();
			GameManager.instance.monsterKill++;
			animScript.Play("Dead");					// Ölme animasyonunu oynatıyoruz
			// Cleanup waits for the death animation to finish.
			animScript.animationCompleteDelegate += DestoryEnemy;
			mobility = false;
			
			
			
			// Takes this monster off the warrior's enemy list so the warrior picks a new target.
			if(warrior != null)
			{
				warrior.GetComponent<WarriorController>().enemy.Remove(gameObject.GetComponent<BaseMonster>());
				warrior.GetComponent<WarriorController>().AttackState();
			}
			
			warrior = null;
			
			//hiza normale dondur.
			StartCoroutine(NormalSpeed(0));
			
			if(IsInvoking("AttackCastle"))
				CancelInvoke("AttackCastle");
			
			if(IsInvoking("LavaDamage"))
				CancelInvoke("LavaDamage");	
		}
	}
	
	public virtual void DestoryEnemy(tk2dAnimatedSprite anim, int id)					// Düşmanı tamamiyle ortadan kaldıran fonksiyon
	{
		GameManager.instance.CheckStageFinish();
		StartCoroutine(DecreaseAlpha());		
		// Unsubscribing keeps a reused monster from getting this callback twice.
		animScript.animationCompleteDelegate -= DestoryEnemy;
	}
	
	public virtual IEnumerator DecreaseAlpha()
	{
		Color goAlpha = Color.white;
		// Fades out by 0.1 alpha every 0.02 s, about ten steps. It then parks the root far away
		// and returns it to the dead list for its type.
		while(this.gameObject.renderer.material.color.a > 0)
		{
			this.gameObject.renderer.material.color = goAlpha;
			yield return new WaitForSeconds(0.02f);
			goAlpha.a -= 0.1f;
		}
		
		if(gameObject.renderer.material.color.a <= 0)
		{
			myTransform.parent.position = new Vector3(1000,1000,1000);
			hpBar.transform.position = HPBarPosition();
			hpBarFront.spriteName = "MonsterHealthGreenBG";

			if(monsterType > 5)
				StageManager.instance.bossList[monsterType - 6].deadMonster.Add(gameObject.transform.parent.gameObject);
			else
				StageManager.instance.monsterList[monsterType].deadMonster.Add(gameObject.transform.parent.gameObject);
		}
	}
	
	IEnumerator HPBarAlpha()							// Düşmanın can barını azaltıyoruz.
	{
		while(hpBarSlider.alpha > 0)
		{
			hpBarSlider.alpha -= 0.1f;
			yield return new WaitForSeconds(0.03f);
		}
	}
	
	public void TimeStop()								// Düşmanın hareketini durduran fonksiyon
	{
		// Saves the clip and state only while an animation is playing, so a second call keeps the
		// first saved values.
		if(animScript.Playing && !dead)
		{
			animName = animScript.CurrentClip.name;
			animScript.Stop();
			lastState = monsterState;
			monsterState = MonsterState.TimeStop;
		}
	}
	
	public void TimeRun()
	{
		// The Dead clip is never resumed, and the saved name is cleared once used.
		if(animName != null && animName != "Dead" && animName != string.Empty)
		{
			animScript.Play(animName);
			animName = null;
			monsterState = lastState;
		}
	}
	
	public void LavaDamage()							// Düşmanın lavdan hasar almasını sağlayan fonksiyon
	{
		DecreaseHealthBar(GameManager.instance.lavaDamage);
	}
	
	float startSpeed;
	float normalAnimFps;
	/// <summary>
	/// Restores the speed and animation rate saved by the last slow after the given delay.
	/// </summary>
	IEnumerator NormalSpeed(float time)
	{
		yield return new WaitForSeconds(time);
		speed = startSpeed;

		animScript.ClipFps = normalAnimFps;
	}

	/// <summary>
	/// All three sounds share one AudioSource, so each new sound cuts off the one playing.
	/// </summary>
	public void PlayAttackSFX()
	{
		if(!PlayerProperties.soundEffect)
			return;

		if(audio.clip != attackSFX)
		{
			audio.clip = attackSFX;
		}
		audio.volume = 0.5f;
		audio.Play();
	}

	public void PlayHitSFX()
	{
		if(!PlayerProperties.soundEffect)
			return;

		if(audio.clip != hitSFX)
		{
			audio.clip = hitSFX;
		}
		audio.volume = 0.5f;
		audio.Play();
	}
	
	public void PlayDeathSFX()
	{
		if(!PlayerProperties.soundEffect)
			return;

		if(audio.clip != deathSFX)
		{
			audio.clip = deathSFX;
		}
		audio.volume = 0.5f;
		audio.Play();
	}

}
