/*
 * Runs the first-stage tutorial as a numbered step machine held in tutorialStepNumber. Odd steps
 * 1, 3, 5 and 7 are waits: Update polls the first spider's position, and once it passes a
 * threshold it calls TutorialSteps with that number. That call freezes and flashes the spiders,
 * opens the matching hint and enables weapon or spell input. Steps 4, 6 and 8 advance only once
 * needToKill reaches 2, 3 and 3. They then respawn spiders for the next wait or, at 8, report
 * victory. Coroutines drive a tap-finger pointer, a looping spell hint and a flashing mana-refill
 * hint alongside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager instance;

	public GameObject tapFinger;
	public GameObject spell1;
	public GameObject spellIndicator;
	public GameObject manaButton;
	public GameObject refillTutor;
	public GameObject refillButton;
	public GameObject touchWait;
	
	public List<GameObject> tutorialSpiders = new List<GameObject>();
	public List<GameObject> tutorialList = new List<GameObject>();
	/// <summary>
	/// Current step. It is 0 before setup; odd values wait for a spider to pass the threshold, even
	/// values wait on needToKill, and 9 means the tutorial is over.
	/// </summary>
	public int tutorialStepNumber = 0;
	/// <summary>
	/// Kill counter that steps 4, 6 and 8 compare against. It is reset to 0 whenever spiders are
	/// frozen for a new round.
	/// </summary>
	public int needToKill = 0;
	public bool isTutorialStage = false;

	/// <summary>
	/// World x of the screen's right edge minus 1000, computed once in Start.
	/// </summary>
	float screenXRight;
	public bool isTutorialActive = false;
	public bool isWeaponTurn = false;
	public bool isSpellTurn = false;
	public bool isRefillTurn = false;
	/// <summary>
	/// Set when the spell hint begins. While it is true, step 6 will not advance even with three
	/// kills, until RefillTutorFinish clears it.
	/// </summary>
	public bool startRefillTutor = false;
	public int tutorialNumber = 0;
	public bool upgradeTutor = false;
	public bool selectionTutor = false;

	bool isCreated = false;
	bool startFlashMana = false;
	UISprite manaButtonBG;
	Vector3 pos;
	Vector3 target;

	void Awake()
	{
		if (instance != null)
		{
			Destroy (gameObject);
			
			return;
		}
		else
		{
			instance = this;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// All tutorial setup happens only on stage 0. On other stages the flags are cleared and
		// Update returns at once.
		if(PlayerProperties.GetStageNumber() == 0)
		{
			if (!isCreated) 
			{
				DontDestroyOnLoad (this.gameObject);
				isCreated = true;
			}
	
			isTutorialStage = true;
			screenXRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0)).x - 1000f;
			TutorialSteps(0);
			manaButtonBG = manaButton.transform.FindChild("Background").GetComponent<UISprite>();
		}
		else
		{
			isTutorialStage = false;
			isWeaponTurn = false;
			isTutorialActive = false;
			isRefillTurn = false;
			isRefillTurn = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!isTutorialStage)
		{
			return;
		}
		if(tutorialStepNumber == 1)
		{
			// Every wait step uses the same test: the spider's local x against screenXRight minus
			// a fifth of Screen.width. That is integer division, so a 1280-pixel screen subtracts
			// 256.
			if(tutorialSpiders[0].transform.localPosition.x < (screenXRight - (Screen.width/5)))
			{
				TutorialSteps(1);
			}
		}
		else if(tutorialStepNumber == 3)
		{
			if(tutorialSpiders[0].transform.localPosition.x < (screenXRight - (Screen.width/5)))
			{
				TutorialSteps(3);
			}
		}
		else if(tutorialStepNumber == 5)
		{
			if(tutorialSpiders[0].transform.localPosition.x < (screenXRight - (Screen.width/5)))
			{
				TutorialSteps(5);
			}
		}
		else if(tutorialStepNumber == 7)
		{
			if(tutorialSpiders[0].transform.localPosition.x < (screenXRight - (Screen.width/5)))
			{
				TutorialSteps(7);
			}
		}
	}

	public void TutorialSteps(int stepNumber)
	{
		if(stepNumber == 0)
		{
			GameObject monster = tutorialSpiders[0];
			// Places the first spider at spawn point 4, moved 4 back along z, and resets it with
			// LoadProperties.
			monster.transform.position = StageManager.instance.spawnPoints[4].transform.position - new Vector3(0,0,4);
			monster.GetComponentInChildren<SpiderTutorial>().LoadProperties();
			tutorialStepNumber = 1;
		}
		else if(stepNumber == 1)
		{
			GameObject monster = tutorialSpiders[0];
			SpiderTutorial monsterScript = monster.GetComponentInChildren<SpiderTutorial>();

			// Enables weapon input for a single kill. It then freezes the spider, points the
			// finger at it and swaps hint 0 for hint 1.
			isTutorialActive = true;
			TouchEffectClose();
			isWeaponTurn = true;
			tutorialStepNumber = 2;
			monsterScript.animScript.Stop();
			monsterScript.FlashMonster();
			TapFingerActivate(monster);
			tutorialList[0].SetActive(false);
			tutorialList[1].SetActive(true);

		}
		else if(stepNumber == 2)
		{
			// Update never polls step 2, so it runs only when called directly. It sets up two
			// spiders for the next wait.
			tutorialList[1].SetActive(false);
			isWeaponTurn = false;
			GameObject monster = tutorialSpiders[0];
			monster.transform.position = StageManager.instance.spawnPoints[5].transform.position - new Vector3(0,0,6);
			monster.GetComponentInChildren<SpiderTutorial>().LoadProperties();

			GameObject monster2 = tutorialSpiders[1];
			monster2.transform.position = StageManager.instance.spawnPoints[3].transform.position - new Vector3(0,0,6);
			monster2.GetComponentInChildren<SpiderTutorial>().LoadProperties();

			tutorialStepNumber = 3;
			isTutorialActive = false;
			TapFingerDeactivate();
		}
		else if(stepNumber == 3)
		{
			tutorialList[2].SetActive(true);
			GameObject monster = tutorialSpiders[0];
			GameObject monster2 = tutorialSpiders[1];
			SpiderTutorial monsterScript = monster.GetComponentInChildren<SpiderTutorial>();
			SpiderTutorial monster2Script = monster2.GetComponentInChildren<SpiderTutorial>();
			
			isTutorialActive = true;
			TouchEffectClose();
			isWeaponTurn = true;
			
			tutorialStepNumber = 4;
			
			monsterScript.animScript.Stop();
			monster2Script.animScript.Stop();
			monsterScript.FlashMonster();
			monster2Script.FlashMonster();
			
			needToKill = 0;
		}
		else if(stepNumber == 4)
		{
			// This step is called again after kills and does nothing until both spiders are dead.
			if(needToKill == 2)
			{
				tutorialList[2].SetActive(false);
				GameObject monster = tutorialSpiders[0];
				monster.transform.position = StageManager.instance.spawnPoints[3].transform.position - new Vector3(0,0,6);
				monster.GetComponentInChildren<SpiderTutorial>().LoadProperties();
				
				GameObject monster2 = tutorialSpiders[1];
				monster2.transform.position = StageManager.instance.spawnPoints[5].transform.position - new Vector3(0,0,6);
				monster2.GetComponentInChildren<SpiderTutorial>().LoadProperties();
				GameObject monster3 = tutorialSpiders[2];
				monster3.transform.position = StageManager.instance.spawnPoints[4].transform.position - new Vector3(40,0,6);
				monster3.GetComponentInChildren<SpiderTutorial>().LoadProperties();
				tutorialStepNumber = 5;
				
				isTutorialActive = false;
				isWeaponTurn = false;
			}
		}
		else if(stepNumber == 5)
		{
			tutorialList[3].SetActive(true);
			GameObject monster = tutorialSpiders[0];
			GameObject monster2 = tutorialSpiders[1];
			GameObject monster3 = tutorialSpiders[2];
			SpiderTutorial monsterScript = monster.GetComponentInChildren<SpiderTutorial>();
			SpiderTutorial monster2Script = monster2.GetComponentInChildren<SpiderTutorial>();
			SpiderTutorial monster3Script = monster3.GetComponentInChildren<SpiderTutorial>();
			
			isTutorialActive = true;
			TouchEffectClose();

			tutorialStepNumber = 6;
			
			monsterScript.animScript.Stop();
			monster2Script.animScript.Stop();
			monster3Script.animScript.Stop();
			monsterScript.FlashMonster();
			monster2Script.FlashMonster();
			monster3Script.FlashMonster();
			needToKill = 0;
			// TapFingerSpell sets startRefillTutor, which holds step 6 back until the refill hint
			// finishes.
			TapFingerSpell();
		}
		else if(stepNumber == 6)
		{
			if(needToKill == 3 && !startRefillTutor)
			{
				StartCoroutine("CreateStepSix");
			}
		}
		else if(stepNumber == 7)
		{
			GameObject monster = tutorialSpiders[0];
			GameObject monster2 = tutorialSpiders[1];
			GameObject monster3 = tutorialSpiders[2];
			SpiderTutorial monsterScript = monster.GetComponentInChildren<SpiderTutorial>();
			SpiderTutorial monster2Script = monster2.GetComponentInChildren<SpiderTutorial>();
			SpiderTutorial monster3Script = monster3.GetComponentInChildren<SpiderTutorial>();
			
			isTutorialActive = true;
			TouchEffectClose();
			
			// The final round enables both spell and weapon input.
			isSpellTurn = true;
			isWeaponTurn = true;
			tutorialStepNumber = 8;
			
			monsterScript.animScript.Stop();
			monster2Script.animScript.Stop();
			monster3Script.animScript.Stop();
			monsterScript.FlashMonster();
			monster2Script.FlashMonster();
			monster3Script.FlashMonster();
			needToKill = 0;
		}
		else if(stepNumber == 8)
		{
			if(needToKill == 3)
			{
				// After the third kill the step becomes 9, which no branch handles, so later calls
				// do nothing.
				tutorialList[5].SetActive(false);
				GameManager.instance.TutorialVictory();
				tutorialStepNumber = 9;
			}
		}
	}

	/// <summary>
	/// Uses the same spider layout as step 4's respawn, after a 0.8 s delay. It also closes spell
	/// and weapon input until step 7 freezes the spiders again.
	/// </summary>
	IEnumerator CreateStepSix()
	{
		yield return new WaitForSeconds(0.8f);
		GameObject monster = tutorialSpiders[0];
		monster.transform.position = StageManager.instance.spawnPoints[3].transform.position - new Vector3(0,0,6);
		monster.GetComponentInChildren<SpiderTutorial>().LoadProperties();
		
		GameObject monster2 = tutorialSpiders[1];
		monster2.transform.position = StageManager.instance.spawnPoints[5].transform.position - new Vector3(0,0,6);
		monster2.GetComponentInChildren<SpiderTutorial>().LoadProperties();
		GameObject monster3 = tutorialSpiders[2];
		monster3.transform.position = StageManager.instance.spawnPoints[4].transform.position - new Vector3(40,0,6);
		monster3.GetComponentInChildren<SpiderTutorial>().LoadProperties();
		tutorialStepNumber = 7;
		isTutorialActive = false;
		isSpellTurn = false;
		isWeaponTurn = false;
		StopCoroutine("CreateStepSix");
	}

	void TapFingerActivate(GameObject GO)
	{
		tapFinger.SetActive(true);
		TweenAlpha.Begin(tapFinger.transform.FindChild("Texture").gameObject,0.7f,1);
		tapFinger.transform.position = GUIManager.instance.CalcObjectUiCameraPos(GO, -5.0f);
	}

	void TapFingerDeactivate()
	{
		TweenAlpha.Begin(tapFinger.transform.FindChild("Texture").gameObject,0.5f,0);
		// The finger is deactivated only after its 0.5 s fade has finished.
		StartCoroutine(TapFingerDeactive());
	}

	IEnumerator TapFingerDeactive()
	{
		yield return new WaitForSeconds(0.5f);
		tapFinger.SetActive(false);
	}
	
	void TapFingerSpell()
	{
		tapFinger.transform.localPosition = Vector3.zero;
		tapFinger.SetActive(true);
		TweenAlpha.Begin(tapFinger.transform.FindChild("Texture").gameObject,0.7f,1);
		startRefillTutor = true;
		// Adding the local positions of spell1, its parent and its grandparent gives the button's
		// position in the grandparent's parent space, ignoring any scale or rotation along that
		// chain.
		TweenPosition.Begin(tapFinger,0.5f,spell1.transform.parent.transform.parent.localPosition + spell1.transform.parent.localPosition + spell1.transform.localPosition);
		StartCoroutine(SpellIndicator());
	}

	IEnumerator SpellIndicator()
	{
		// Starts 0.6 s after the finger begins its 0.5 s move to the spell button, so the
		// indicator appears once the finger has arrived.
		yield return new WaitForSeconds(0.6f);
		spellIndicator.SetActive(true);
		isSpellTurn = true;
		SpellIndicatorMove();
	}

	void SpellIndicatorMove()
	{
		pos = tapFinger.transform.position;
		// Projects the third spider's Spider child through the main camera to the screen, then
		// back through the UI camera, so the finger lands over the spider on the UI layer.
		target = GUIManager.instance.uiCam.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(tutorialSpiders[2].transform.Find("Spider").position));
		// Started by name so that CancelMoveObject can stop it with StopCoroutine.
		StartCoroutine("MoveObject");
	}

	IEnumerator MoveObject()
	{
		// With rate 1 the finger takes about one second to reach the spider. The coroutine then
		// puts it back on the spell button and restarts itself, repeating until CancelMoveObject
		// stops it.
		float i = 0f;
		float rate = 1f;
		yield return new WaitForSeconds(0.3f);
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			tapFinger.transform.position = Vector3.Lerp(pos, target, i);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.3f);
		tapFinger.SetActive(false);
		tapFinger.transform.localPosition = spell1.transform.parent.transform.parent.localPosition + spell1.transform.parent.localPosition + spell1.transform.localPosition;
		tapFinger.SetActive (true);
		yield return new WaitForSeconds(0.3f);
		StartCoroutine("MoveObject");
	}

	public void CancelMoveObject()
	{
		tutorialList[3].SetActive(false);
		StopCoroutine("MoveObject");
		spellIndicator.SetActive(false);
		tapFinger.SetActive(false);
	}

	public void RefillTutor()
	{
		tapFinger.transform.localPosition = Vector3.zero;
		tapFinger.SetActive(true);
		isTutorialActive = true;
		TouchEffectClose();
		isSpellTurn = false;
		isRefillTurn = true;
		// Slides the finger to the mana button over one second and flashes the button's background
		// until RefillTutorFinish.
		TweenPosition.Begin(tapFinger, 1f,manaButton.transform.parent.transform.parent.localPosition + manaButton.transform.parent.localPosition + manaButton.transform.localPosition);
		startFlashMana = true;
		StartCoroutine ("Flash");
		refillTutor.SetActive(true);
	}

	public void RefillTutorFinish()
	{
		tapFinger.SetActive(false);
		startFlashMana = false;
		StopCoroutine("Flash");
		// Input is reopened only if the round still has spiders left to kill.
		if(needToKill < 3)
		{
			isSpellTurn = true;
			isWeaponTurn = true;
		}
		isRefillTurn = false;
		startRefillTutor = false;
		// Re-running the current step lets a kill count reached during the refill take effect, now
		// that startRefillTutor is false. At step 6 with three kills, this starts CreateStepSix.
		TutorialSteps(tutorialStepNumber);
		refillTutor.SetActive(false);
	}

	public void GoToRefillButton()
	{
		TweenPosition.Begin(tapFinger, 1f,refillButton.transform.parent.transform.parent.localPosition + refillButton.transform.parent.localPosition + refillButton.transform.localPosition + new Vector3(40,0,0));
	}

	public IEnumerator Flash()
	{
		Color monsterColor = Color.white;
		
		float amount = 0.05f;
		// Alpha drops by 0.05 every 0.05 s starting from 1. The direction flips near 0.4 and again
		// near 1.0, so one full cycle is about 24 steps, or roughly 1.2 s.
		while(startFlashMana)
		{
			if(manaButtonBG.alpha > 0)
			{
				monsterColor.a -= amount;
				manaButtonBG.alpha = monsterColor.a;
			
				if (Mathf.Approximately(manaButtonBG.alpha, 0.4f))
				{
					amount = -0.05f;
				}
				else if (Mathf.Approximately(manaButtonBG.alpha, 1.0f))
				{
					amount = 0.05f;
				}
			}
			yield return new WaitForSeconds(0.05f);
		}

		// Leaves the button fully opaque once flashing stops.
		monsterColor.a = 1;
		manaButtonBG.alpha = monsterColor.a;
	}

	public void TouchWaitEffect(Vector3 pos)
	{
		// The two-argument Vector3 constructor sets z to 0.
		touchWait.transform.position = new Vector3(pos.x,pos.y);
		touchWait.SetActive(true);
	}

	public void TouchEffectClose()
	{
		StartCoroutine("CloseTouch");
	}

	IEnumerator CloseTouch()
	{
		// Hides the touch-wait effect 0.1 s after a step opens.
		yield return new WaitForSeconds(0.1f);
		touchWait.SetActive(false);
	}
}
