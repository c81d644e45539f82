/*
 * Runs the in-stage HUD: castle health and mana bars, coin and jewel labels, three spell buttons
 * with cooldown overlays, the pause, speed, music and refill controls, and the victory or defeat
 * summary. At load, each unlocked slot gets a spell id from PlayerProperties.spells; SpellLoad
 * sets its sprite, starts its cooldown and returns a method name that Invoke calls later, and that
 * name plus "CoolDownReset" picks the method that ends the cooldown early. A button press only
 * records that name, and Update fires it on touch release or after 0.15 s. The cooldown
 * coroutines, CheckSpellActivity and GameManager's mana together decide whether each button can be
 * clicked. Time.timeScale is shared state: pausing and the refill panel set it to 0, and resuming
 * restores currentSpeed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts can reach this HUD from their own Start or later.
	/// </summary>
	public static GUIManager instance;
	public UILabel coinLabel,jewelLabel,healthLabel,manaLabel,victoryXpLabel,defeatXpLabel,victoryKillLabel,defeatKillLabel,victoryHealthLabel,defeatHealthLabel,victoryXpRatio,defeatXpRatio,victoryStageLabel,defeatStageLabel,
    victoryLevelLabel,defeatLevelLabel,victoryCoinLabel,defeatCoinLabel,victoryJewelLabel,defeatJewelLabel, healthBarLabel, manaBarLabel;
	public UISprite healthSprite, manaSprite, musicIcon, soundEffectIcon, speedButton;
	/// <summary>
	/// Fill sprites found under each spell button's "CooldownBG" child by SpellLoad; a sprite stays
	/// unset if its spell is not in any slot.
	/// </summary>
	UISprite fireballCooldownBG, HoACooldownBG, warriorCooldownBG, timeStopperCooldownBG, lightningCooldownBG;
	public GameObject spell1, spell2, spell3;
    public UISlider victoryLevelProgressBar, defeatLevelProgressBar, castleHealthBar, manaBar;
    public UIProgressBar levelProgressBar, loadingBar;
    public Transform castleGO, backgroundGO;
    public GameObject hailOfArrowInd, bombIndicator, fireball, warrior, lightning, monsterHpBar, victoryPanel, defeatPanel, pausePanel, refillPanel, tutorialRefillPanel, loadingPanel, monstersHPPanel;
	public Camera uiCam;
	/// <summary>
	/// Name of the method that slot 1 runs through Invoke, as returned by SpellLoad, or
	/// "EmptyFunction" for a locked slot; the same string plus "CoolDownReset" names its reset
	/// method.
	/// </summary>
	string spell1Func = null;
	string spell2Func = null;
	string spell3Func = null;
	public int totalKill;
	public float startTime;
	public List<GameObject> tutorList = new List<GameObject>();
	/// <summary>
	/// Mana costs of the three slots, read from GameManager.powers after SpellLoad;
	/// CheckSpellActivity compares them with the current mana. A locked slot keeps 0.
	/// </summary>
	float spell1Mana,spell2Mana,spell3Mana;
	/// <summary>
	/// Method that Update invokes once the press is resolved; it starts as EmptyFunction so an
	/// early Invoke finds a real method.
	/// </summary>
	string pressedSpell = "EmptyFunction";
	public bool isPaused = false;
	/// <summary>
	/// Time.time of the last spell button press, used by Update's 0.15 s window.
	/// </summary>
	float spellButtonPressStart;
	bool spellButtonPressed;
	/// <summary>
	/// Speed chosen with SpeedButton (1 or 2), kept apart from Time.timeScale so that unpausing or
	/// closing the refill panel returns to this speed rather than to 1.
	/// </summary>
	int currentSpeed = 1;
	/// <summary>
	/// State of the end-of-stage count-up: calculatedXp is the reward, currentXp and nextLevelXp
	/// describe the bar, and stageXp, xpProgressbar, stageKill and stageHealth are the counters the
	/// repeating invokes step by one.
	/// </summary>
	int calculatedXp,currentXp,nextLevelXp,stageXp,xpProgressbar,stageKill,stageHealth;
	void Awake()
	{
		instance = this;
		// Pins the castle to the world x of the screen's bottom-left corner, so it sits at the
		// left edge at any aspect ratio; the background gets the same x with a larger z.
		castleGO.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x, 400f, 200);
		backgroundGO.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x, 400f,400);
	}

	void Start()
	{
        // Start time of the stage; StartNewStage resets it for each later stage.
        startTime=Time.time;
        LoadPlayerProperties ();
		// GetStageNumber is logged plus one, so the first stage is reported as "Stage: 1".
		GPGSManager.instance.googleAnalytics.LogScreen("Stage: " + (PlayerProperties.GetStageNumber()+1).ToString());
	}

	/// <summary>
	/// Rebuilds the HUD from the saved player data. Time scale goes back to 1 first, so a scene
	/// loaded while paused or at 2x starts at normal speed.
	/// </summary>
	public void LoadPlayerProperties()
	{
        Time.timeScale = 1;
		MusicStatus();
		CoinLabelUpdate();
		JewelLabelUpdate();
		SpellOneLoad();
		SpellTwoLoad();
		SpellThreeLoad();
	}

	void Update()
	{

        // Set only after RestartGame or LoadMainMenu has started an async scene load; from then on
        // the loading bar follows its progress, from 0 to 1.
        if (asyn != null) {
            loadingBar.value = asyn.progress;
        }
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            // Escape does nothing on stage 0, matching the stage 0 guards in PauseTheGame and
            // SpeedButton.
            if (GameManager.instance.stageNumber == 0) { return; }
			if(!isPaused)
				PauseTheGame();
			else
				ResumeGame();
		}
		// A pressed spell waits here: if the first touch ends within 0.15 s the spell fires on
		// release, otherwise it fires once 0.15 s have passed. Example: press at t = 10.00 and
		// lift at 10.05, and it fires on that frame; hold and it fires on the first frame after
		// 10.15.
		if(spellButtonPressed == true)
		{
			if(Time.time - spellButtonPressStart <= 0.15f)
			{
				// With no touch or a finished game this frame returns early, leaving the press
				// pending; once 0.15 s pass, the else branch invokes it anyway.
				if(Input.touchCount <= 0||GameManager.instance.isGameFinished == true)
				{
					return;
				}

				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					// Invoke with a delay of 0 calls the method by name, so pressedSpell must
					// match a method on this class.
					Invoke(pressedSpell, 0);
					spellButtonPressed = false;
				}
			}
			else
			{
				Invoke(pressedSpell, 0);
				spellButtonPressed = false;
			}
		}
	}

	/// <summary>
	/// Slots are filled in order from PlayerProperties.spells, so slot 1 is locked only when the
	/// list is empty, and then slots 2 and 3 are locked too.
	/// </summary>
	void SpellOneLoad()//Spell1 Load
	{
		if(PlayerProperties.spells.Count > 0)
		{
			spell1Func = SpellLoad(PlayerProperties.spells[0], spell1,spell1Mana);
			// The spell id doubles as an index into GameManager.powers, so ids 0 to 4 must line up
			// with that array.
			spell1Mana = GameManager.instance.powers[PlayerProperties.spells[0]].manaCost;
		}
		else
		{
			// Only slot 1 gets its tint and disabled colour forced to opaque white when locked;
			// slots 2 and 3 keep their button colours.
			spell1.GetComponent<UISprite>().color = new Color(1,1,1,1);
			spell1.GetComponent<UIButton>().disabledColor = new Color(1,1,1,1);
			spell1.GetComponent<UISprite>().spriteName = "SpellLocked";
			spell1.GetComponent<UIButton>().normalSprite = "SpellLocked";
			spell1.GetComponent<BoxCollider>().enabled = false;
			spell1Func = "EmptyFunction";
		}
	}

	void SpellTwoLoad()//Spell2 Load
	{
		if(PlayerProperties.spells.Count > 1)
		{
			spell2Func = SpellLoad(PlayerProperties.spells[1], spell2,spell2Mana);
			spell2Mana = GameManager.instance.powers[PlayerProperties.spells[1]].manaCost;
		}
		else
		{
			spell2.GetComponent<UISprite>().spriteName = "SpellLocked";
			spell2.GetComponent<UIButton>().normalSprite = "SpellLocked";
			spell2.GetComponent<BoxCollider>().enabled = false;
			spell2Func = "EmptyFunction";
		}
	}

	void SpellThreeLoad()//Spell3 Load
	{
		if(PlayerProperties.spells.Count > 2)
		{
			spell3Func = SpellLoad(PlayerProperties.spells[2], spell3,spell3Mana);
			spell3Mana = GameManager.instance.powers[PlayerProperties.spells[2]].manaCost;
		}
		else
		{
			spell3.GetComponent<UISprite>().spriteName = "SpellLocked";
			spell3.GetComponent<UIButton>().normalSprite = "SpellLocked";
			spell3.GetComponent<BoxCollider>().enabled = false;
			spell3Func = "EmptyFunction";
		}
	}

    void EmptyFunction()
    {
        //Bu method silinemez
    }

	/// <summary>
	/// Maps a spell id to its button sprite, its cooldown overlay and the name of the method that
	/// casts it. Each case also starts that spell's cooldown, so a spell begins a stage cooling
	/// down. An id outside 0 to 4 changes nothing and returns null. The returned name plus
	/// "CoolDownReset" must name a reset method below, so renaming either one breaks refills and
	/// the tutorial reset.
	/// </summary>
	string SpellLoad(int spell,GameObject spellGO, float mana)//Spell Load
	{
		switch(spell)
		{
		case 0 :
			spellGO.GetComponent<UISprite>().spriteName = "SpellFireball";
			spellGO.GetComponent<UIButton>().normalSprite = "SpellFireball";
			fireballCooldownBG = spellGO.transform.Find("CooldownBG").GetComponent<UISprite>();
			// Started by string name so that the matching reset method can stop it with
			// StopCoroutine("FireballCoolDown"); the same holds for each spell.
			StartCoroutine("FireballCoolDown");
			return "FireballButton";

		case 1 :
			spellGO.GetComponent<UISprite>().spriteName = "SpellHoA";
			spellGO.GetComponent<UIButton>().normalSprite = "SpellHoA";
			HoACooldownBG = spellGO.transform.Find("CooldownBG").GetComponent<UISprite>();
			StartCoroutine("HoACoolDown");
			return "HailOfArrows";

		case 2 :
			spellGO.GetComponent<UISprite>().spriteName = "SpellWarrior";
			spellGO.GetComponent<UIButton>().normalSprite = "SpellWarrior";
			warriorCooldownBG = spellGO.transform.Find("CooldownBG").GetComponent<UISprite>();
			StartCoroutine("WarriorCoolDown");
			return "SummonWarrior";
		case 3 :
			spellGO.GetComponent<UISprite>().spriteName = "SpellTimeStopper";
			spellGO.GetComponent<UIButton>().normalSprite = "SpellTimeStopper";
			timeStopperCooldownBG = spellGO.transform.Find("CooldownBG").GetComponent<UISprite>();
			StartCoroutine("TimeStopperCoolDown");
			return "TimeStopper";
		case 4 :
			spellGO.GetComponent<UISprite>().spriteName = "SpellLightning";
			spellGO.GetComponent<UIButton>().normalSprite = "SpellLightning";
			lightningCooldownBG = spellGO.transform.Find("CooldownBG").GetComponent<UISprite>();
			StartCoroutine("LightningCoolDown");
			return "Lightning";
		}
		return null;
	}

	/// <summary>
	/// Disables the button, then fills its overlay from 0 to 1 in 300 steps of 0.01/3. Each step
	/// waits at least 0.01 s of scaled time and at most one step runs per frame, so the cooldown
	/// lasts at least 3 s; it is longer when frames exceed 10 ms, shorter at 2x speed, and halted
	/// while time scale is 0.
	/// </summary>
	IEnumerator FireballCoolDown()//Create Fireball CoolDown
	{
		fireballCooldownBG.fillAmount = 0;
		fireballCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		fireballCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = false;
		fireballCooldownBG.spriteName = "SpellInCooldown";
        while(fireballCooldownBG.fillAmount < 1)
        {
            fireballCooldownBG.fillAmount += (0.01f / 3f); 
			yield return new WaitForSeconds(0.01f);
		}
		// Float steps can overshoot 1 a little, so the fill is set to exactly 1;
		// CheckSpellActivity treats fill >= 1 as "cooldown over".
		fireballCooldownBG.fillAmount = 1;
		fireballCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		fireballCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		// Runs after the collider is re-enabled, so a spell whose mana is now too low is disabled
		// again instead of staying clickable.
		CheckSpellActivity();
		fireballCooldownBG.spriteName = "SpellReady";
		StopCoroutine("FireballCoolDown");
	}

	/// <summary>
	/// Ends the fireball cooldown at once, with the same end state as the coroutine's tail, and
	/// then stops the coroutine so it cannot disable the button again.
	/// </summary>
	void FireballButtonCoolDownReset()//Fireball CoolDown Reset
	{
		fireballCooldownBG.fillAmount = 1;
		fireballCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		fireballCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		fireballCooldownBG.spriteName = "SpellReady";
		StopCoroutine("FireballCoolDown");
	}

	/// <summary>
	/// Same pattern as FireballCoolDown with a 0.01/4 step: 400 steps, at least 4 s.
	/// </summary>
	IEnumerator HoACoolDown()//Create HoA CoolDown
	{
		HoACooldownBG.fillAmount = 0;
		HoACooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		HoACooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = false;
		HoACooldownBG.spriteName = "SpellInCooldown";
        while (HoACooldownBG.fillAmount < 1)
        {
			HoACooldownBG.fillAmount += (0.01f/4f);
			yield return new WaitForSeconds(0.01f);
		}
		HoACooldownBG.fillAmount = 1;
		HoACooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		HoACooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		HoACooldownBG.spriteName = "SpellReady";
        StopCoroutine("HoACoolDown");
	}

	void HailOfArrowsCoolDownReset()//HoA CoolDown Reset
	{
		HoACooldownBG.fillAmount = 1f;
		HoACooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		HoACooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		HoACooldownBG.spriteName = "SpellReady";
        StopCoroutine("HoACoolDown");
	}

	/// <summary>
	/// Same pattern with a 0.01/5 step: 500 steps, at least 5 s.
	/// </summary>
	IEnumerator WarriorCoolDown()//CreateWarrior CoolDown
	{
		warriorCooldownBG.fillAmount = 0;
		warriorCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		warriorCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = false;
		warriorCooldownBG.spriteName = "SpellInCooldown";
        while (warriorCooldownBG.fillAmount < 1)
        {
			warriorCooldownBG.fillAmount += (0.01f/5f);
			yield return new WaitForSeconds(0.01f);
		}
		warriorCooldownBG.fillAmount = 1;
		warriorCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		warriorCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		warriorCooldownBG.spriteName = "SpellReady";
        StopCoroutine("WarriorCoolDown");
	}

	void SummonWarriorCoolDownReset()//Warrior CoolDown Reset
	{
		warriorCooldownBG.fillAmount = 1;
		warriorCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		warriorCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		warriorCooldownBG.spriteName = "SpellReady";
        StopCoroutine("WarriorCoolDown");
	}

	/// <summary>
	/// 400 steps like HoACoolDown, but the fill only advances while GameManager reports the game as
	/// unpaused; the loop keeps yielding while paused, so the time left is kept.
	/// </summary>
	IEnumerator TimeStopperCoolDown()//CreateTimeStopper CoolDown
	{
		timeStopperCooldownBG.fillAmount = 0;
		timeStopperCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		timeStopperCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = false;
		timeStopperCooldownBG.spriteName = "SpellInCooldown";
        while (timeStopperCooldownBG.fillAmount < 1)
        {
			if(!GameManager.instance.isGamePaused)
			{
				timeStopperCooldownBG.fillAmount += (0.01f/4f);
			}
			yield return new WaitForSeconds(0.01f);
		}
		timeStopperCooldownBG.fillAmount = 1;
		timeStopperCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		timeStopperCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		timeStopperCooldownBG.spriteName = "SpellReady";
        StopCoroutine("TimeStopperCoolDown");
	}

	void TimeStopperCoolDownReset()//TimeStopper CoolDown Reset
	{
		timeStopperCooldownBG.fillAmount = 1;
		timeStopperCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		timeStopperCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		timeStopperCooldownBG.spriteName = "SpellReady";
        StopCoroutine("TimeStopperCoolDown");
	}

	/// <summary>
	/// Same pattern with a 0.01/5 step: 500 steps, at least 5 s.
	/// </summary>
	IEnumerator LightningCoolDown()//Create Lightning CoolDown
	{
		lightningCooldownBG.fillAmount = 0;
		lightningCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		lightningCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = false;
		lightningCooldownBG.spriteName = "SpellInCooldown";
        while (lightningCooldownBG.fillAmount < 1)
        {
			lightningCooldownBG.fillAmount += (0.01f / 5f);
			yield return new WaitForSeconds(0.01f);
		}
		lightningCooldownBG.fillAmount = 1;
		lightningCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		lightningCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		lightningCooldownBG.spriteName = "SpellReady";
		StopCoroutine("LightningCoolDown");
	}

	void LightningCoolDownReset()//Lightning CoolDown Reset
	{
		lightningCooldownBG.fillAmount = 1;
		lightningCooldownBG.transform.parent.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		lightningCooldownBG.transform.parent.GetComponent<BoxCollider>().enabled = true;
		CheckSpellActivity();
		lightningCooldownBG.spriteName = "SpellReady";
        StopCoroutine("LightningCoolDown");
	}

	/// <summary>
	/// Re-evaluates all three buttons against the current mana. A button still cooling down (fill
	/// below 1) is skipped so its disabled state is kept; otherwise it is disabled when mana is
	/// below its cost and the slot is not showing the locked sprite, and enabled in every other
	/// case.
	/// </summary>
	public void CheckSpellActivity()//Spell colour control
	{
		if(spell1.transform.Find("CooldownBG").GetComponent<UISprite>().fillAmount >= 1)
		{
			if(GameManager.instance.currentMana < spell1Mana && spell1.GetComponent<UIButton>().normalSprite != "SpellLocked")
			{
				spell1.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
				spell1.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				spell1.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
				spell1.GetComponent<BoxCollider>().enabled = true;
			}
		}

		if(spell2.transform.Find("CooldownBG").GetComponent<UISprite>().fillAmount >= 1)
		{
			if(GameManager.instance.currentMana < spell2Mana && spell2.GetComponent<UIButton>().normalSprite != "SpellLocked")
			{
				spell2.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
				spell2.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				spell2.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
				spell2.GetComponent<BoxCollider>().enabled = true;
			}
		}

		if(spell3.transform.Find("CooldownBG").GetComponent<UISprite>().fillAmount >= 1)
		{
			if(GameManager.instance.currentMana < spell3Mana && spell3.GetComponent<UIButton>().normalSprite != "SpellLocked")
			{
				spell3.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
				spell3.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				spell3.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
				spell3.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	public void SpellOneButton()//For IPhone Version:Spell1:Fireball or HoA
	{
		// In the tutorial stage slot 1 ignores presses until TutorialManager opens the spell step.
		if(TutorialManager.instance.isTutorialStage&&TutorialManager.instance.isSpellTurn == false)
		{
			return;
		}

		// Records the press only; Update decides when the recorded method runs.
		if(spell1Func != null||spell1Func != string.Empty)
		{
			spellButtonPressed = true;
			spellButtonPressStart = Time.time;
			pressedSpell = spell1Func;
			if(TutorialManager.instance.isTutorialStage&&TutorialManager.instance.isSpellTurn)
			{
				// The tutorial's move prompt is cancelled as soon as the spell button is pressed.
				TutorialManager.instance.CancelMoveObject();
			}
		}
	}

	public void SpellTwoButton()//For IPhone Version:Spell2:Warrior or TS
	{
		if(spell2Func != null||spell2Func != string.Empty)
		{
			spellButtonPressed = true;
			spellButtonPressStart = Time.time;
			pressedSpell = spell2Func;
		}
	}

	public void SpellThreeButton()//For IPhone Version:Spell3:Lightning
	{
		if(spell3Func != null||spell3Func != string.Empty)
		{
			spellButtonPressed = true;
			spellButtonPressStart = Time.time;
			pressedSpell = spell3Func;
		}
	}

	public void CoinLabelUpdate()//Sets Player Coin Text
	{
		coinLabel.text = PlayerProperties.GetCoin().ToString();
	}

	public void JewelLabelUpdate()//Sets Player Jewel Text
	{
		jewelLabel.text = PlayerProperties.GetJewel().ToString();
	}

	/// <summary>
	/// Fills both the victory and the defeat panel, shows one of them, awards the rewards and
	/// starts three count-up animations. The current and next-level experience are read before
	/// SetExperience, so the bar animates from the old total. finishType must be exactly "victory"
	/// or "defeat"; any other string shows no panel but still records experience.
	/// </summary>
	public void VictoryMenu(string finishType)//Sets Victory Panel
	{
		calculatedXp = CalculateXp(finishType);
		currentXp = PlayerProperties.GetExperience();
		nextLevelXp = PlayerProperties.GetNextLevelExperience();
        victoryLevelLabel.text = PlayerProperties.playerLevel.ToString();
        defeatLevelLabel.text = PlayerProperties.playerLevel.ToString();
        victoryCoinLabel.text = CalculateCoin(finishType).ToString();
		// The defeat panel always shows 0 coins and 0 jewels; on defeat SetCoin still receives
		// CalculateCoin("defeat"), which is 0.
		defeatCoinLabel.text = "0";
		victoryJewelLabel.text = CalculateJewel().ToString();
		defeatJewelLabel.text = "0";
		victoryLevelProgressBar.value = (float)currentXp / (float)nextLevelXp;
		defeatLevelProgressBar.value = (float)currentXp / (float)nextLevelXp;
		victoryXpRatio.text = currentXp.ToString() + "/" + nextLevelXp.ToString();
		defeatXpRatio.text = currentXp.ToString() + "/" + nextLevelXp.ToString();
		if(finishType == "victory")//Victory
		{
			PlayerProperties.SetCoin(CalculateCoin(finishType));
			PlayerProperties.SetJewel(CalculateJewel());
			victoryPanel.SetActive(true);
			TweenAlpha.Begin(victoryPanel, 1f, 1f);
		}
		else if(finishType == "defeat")//Defeat
		{
			PlayerProperties.SetCoin(CalculateCoin(finishType));
			defeatPanel.SetActive(true);
			TweenAlpha.Begin(defeatPanel, 1f, 1f);
		}

		PlayerProperties.SetExperience(calculatedXp);

		// The repeat interval is 1/xp seconds, so the count-up takes about one scaled second
		// whatever the reward. Example: 60 xp ticks every 1/60 s after a 0.5 s delay.
		float xpSpeed = 1/(float)calculatedXp;
		InvokeRepeating("XpCounter", 0.5f, xpSpeed);

		// Zero kills would divide by zero, so that case ticks once a second; KillCounter then
		// shows 0 and cancels on its first tick.
		if(GameManager.instance.monsterKill > 0)
		{
			float killSpeed = 1/(float)GameManager.instance.monsterKill;
			InvokeRepeating("KillCounter", 0.5f, killSpeed);
		}
		else
		{
			InvokeRepeating("KillCounter", 0.5f, 1);
		}

		// Same guard for the castle's health: with none left, HealthCounter shows 0 and stops
		// after one tick.
		if(GameManager.instance.castleCurrentHealth > 0)
		{
			float healthSpeed = 1/GameManager.instance.castleCurrentHealth;
			InvokeRepeating("HealthCounter", 0.5f, healthSpeed);
		}
		else
		{
			InvokeRepeating("HealthCounter", 0.5f, 1);
		}
	}

	/// <summary>
	/// Each tick shows stageXp, then adds one to the counters. It cancels after showing the full
	/// reward; with calculatedXp 3 the label shows 0, 1, 2, 3 and stops.
	/// </summary>
	void XpCounter()
	{
		victoryXpLabel.text = stageXp.ToString();
		defeatXpLabel.text = stageXp.ToString();
		victoryLevelProgressBar.value = (float)(currentXp + xpProgressbar) / (float)nextLevelXp;
		defeatLevelProgressBar.value = (float)(currentXp + xpProgressbar) / (float)nextLevelXp;
		victoryXpRatio.text = (currentXp + xpProgressbar).ToString() + "/" + nextLevelXp.ToString();
		defeatXpRatio.text = (currentXp + xpProgressbar).ToString() + "/" + nextLevelXp.ToString();
		// Exact equality holds when currentXp + xpProgressbar equals nextLevelXp. Example: current
		// 90, next 100: on the eleventh tick the bar reads 100/100, the level-up sound plays, the
		// bar restarts from 0 and the next-level requirement and level are read again from
		// PlayerProperties.
		if(victoryLevelProgressBar.value == 1)
		{
			GameManager.instance.PlayLevelUpSFX();
			victoryLevelProgressBar.value = 0;
			defeatLevelProgressBar.value = 0;
			xpProgressbar = 0;
			nextLevelXp = PlayerProperties.GetNextLevelExperience();
			currentXp = 0;
			victoryLevelLabel.text = PlayerProperties.playerLevel.ToString();
			defeatLevelLabel.text = PlayerProperties.playerLevel.ToString();
		}
		if(stageXp == calculatedXp)
		{
			CancelInvoke("XpCounter");
		}
		stageXp+=1;
		xpProgressbar+=1;
	}

	/// <summary>
	/// Counts the kill label up from 0 to GameManager's kill total, one per tick, and stops after
	/// showing the total.
	/// </summary>
	void KillCounter()
	{
		victoryKillLabel.text = stageKill.ToString();
		defeatKillLabel.text = stageKill.ToString();
		if(stageKill >= GameManager.instance.monsterKill)
		{
			CancelInvoke("KillCounter");
		}
		stageKill+=1;
	}

	/// <summary>
	/// Counts the remaining castle health up from 0 to its whole-number value, one per tick.
	/// </summary>
	void HealthCounter()
	{
		victoryHealthLabel.text = stageHealth.ToString();
		defeatHealthLabel.text = stageHealth.ToString();
		if(stageHealth >= (int)GameManager.instance.castleCurrentHealth)
		{
			CancelInvoke("HealthCounter");
		}
		stageHealth+=1;
	}

	/// <summary>
	/// Victory reward: 50 + 12 per stage number + one per kill, plus 200 when GetStageNumber is 0;
	/// the first branch uses 14 per stage instead, when GetStageNumber returns -1. Example: stage
	/// number 3 with 40 kills gives 50 + 36 + 40 = 126. Any finish other than "victory" gives 0.
	/// </summary>
	int CalculateCoin(string finishType)//Coin Gained Formula On Finish
	{
		int coin = 0;
		if(finishType == "victory")
		{
			if(PlayerProperties.GetStageNumber()+1 == 0)
			{
				coin += 50 + 14 * PlayerProperties.stageNumber + GameManager.instance.monsterKill;
				return coin;
			}
			else
			{
				coin += 50 + 12 * PlayerProperties.stageNumber + GameManager.instance.monsterKill;
				if(PlayerProperties.GetStageNumber() == 0)
				{
					coin += 200;
				}
				return coin;
			}
		}
		else
		{
			return coin;
		}
	}

	/// <summary>
	/// Gives 2 jewels when at least 80% of the castle's health is left and 1 otherwise, plus 1 more
	/// when GetStageNumber returns -1. Example: 850 of 1000 health is 0.85, so 2 jewels.
	/// </summary>
	int CalculateJewel()//How Many Jewels On Finish
	{
		int jewel = 0;
		if(PlayerProperties.GetStageNumber()+1 == 0)
		{
			jewel+=1;
		}
		if((GameManager.instance.castleCurrentHealth)/(GameManager.instance.castleHealth) >= 0.8f)
		{
			jewel+=2;
		}
		else
		{
			jewel+=1;
		}
		return jewel;
	}

	/// <summary>
	/// Victory gives 40 + stage number + kills; anything else gives 20 + stage number + half the
	/// kills, rounded down by integer division. Example: stage 5, 15 kills: victory 60, defeat 20 +
	/// 5 + 7 = 32.
	/// </summary>
	int CalculateXp(string finishType)//How Much Xp On Finish
	{
		if(finishType == "victory")
		{
			return 40 + PlayerProperties.stageNumber + GameManager.instance.monsterKill;
		}
		else
		{
			return 20 + PlayerProperties.stageNumber + GameManager.instance.monsterKill/2;
		}
	}

	public void SpeedButton()//Speed Button
	{
		if(GameManager.instance.stageNumber == 0)
		{
			return;
		}
		// Any scale other than 1, including 0 while paused, switches to 1x. All four button
		// sprites are set so the icon does not change on hover or press.
		if(Time.timeScale == 1)
		{
			speedButton.spriteName = "speed2xButton";
			speedButton.gameObject.GetComponent<UIButton>().normalSprite = "speed2xButton";
			speedButton.gameObject.GetComponent<UIButton>().hoverSprite = "speed2xButton";
			speedButton.gameObject.GetComponent<UIButton>().pressedSprite = "speed2xButton";
			speedButton.gameObject.GetComponent<UIButton>().disabledSprite = "speed2xButton";
			Time.timeScale = 2;
			currentSpeed = 2;
		}
		else
		{
			speedButton.spriteName = "speed1xButton";
			speedButton.gameObject.GetComponent<UIButton>().normalSprite = "speed1xButton";
			speedButton.gameObject.GetComponent<UIButton>().hoverSprite = "speed1xButton";
			speedButton.gameObject.GetComponent<UIButton>().pressedSprite = "speed1xButton";
			speedButton.gameObject.GetComponent<UIButton>().disabledSprite = "speed1xButton";
			Time.timeScale = 1;
			currentSpeed = 1;
		}
	}

	/// <summary>
	/// Syncs the settings icons with the saved flags before the panel opens, then freezes time,
	/// marks both pause flags and stops the music.
	/// </summary>
	public void PauseTheGame()//Pause The Game
	{
		if(GameManager.instance.stageNumber == 0)
		{
			return;
		}
		if(PlayerProperties.music)
		{
			musicIcon.spriteName = "SettingsOnButton";
		}
		else
		{
			musicIcon.spriteName = "SettingsOffButton";
		}
		if(PlayerProperties.soundEffect)
		{
			soundEffectIcon.spriteName = "SettingsOnButton";
		}
		else
		{
			soundEffectIcon.spriteName = "SettingsOffButton";
		}
		// Raised here and cleared in ResumeGame, as is done around each spell cast.
		InputManager.instance.specialPower = true;
		pausePanel.SetActive(true);
		TweenAlpha.Begin(pausePanel, 0.3f, 1f);

		Time.timeScale = 0;
		GameManager.instance.isGamePaused = true;
		isPaused = true;
		Camera.main.GetComponent<AudioSource>().Stop();
	}

	public void ResumeGame()
	{
		pausePanel.SetActive(false);
		TweenAlpha.Begin(pausePanel, 0.3f, 0f);

		// Returns to the speed chosen with SpeedButton, not always to 1. Play follows the Stop in
		// PauseTheGame, so the music track starts again from its beginning.
		Time.timeScale = currentSpeed;
		GameManager.instance.isGamePaused = false;
		isPaused = false;
        Camera.main.GetComponent<AudioSource>().Play();
		InputManager.instance.specialPower = false;
	}

	public void RestartGame()//Restart The Stage
	{
		// Reloads the current scene asynchronously; Update copies the progress into loadingBar.
		asyn = Application.LoadLevelAsync(Application.loadedLevelName);
	}

	/// <summary>
	/// Set by RestartGame and LoadMainMenu and polled by Update for the loading bar.
	/// </summary>
	AsyncOperation asyn;
	public void LoadMainMenu()//Load Main Menu
	{
		loadingPanel.SetActive(true);
		// Scene 0 is loaded; the static flags set just after tell the menu scene to open on the
		// upgrade menu.
		asyn = Application.LoadLevelAsync(0);
		PlayerProperties.gameScene = PlayerProperties.GameScene.MainMenu;
        MainMenuManager.menuPanel=MainMenuManager.MenuPanel.upgradeMenu;
	}

	/// <summary>
	/// Toggles and saves the music setting, then MusicStatus applies it by muting the camera's
	/// audio source.
	/// </summary>
	public void MusicButton()//Music Component Close or Start
	{
		if(PlayerProperties.music)
		{
			PlayerProperties.SetMusic(false);
			musicIcon.spriteName = "SettingsOffButton";
		}
		else
		{
			PlayerProperties.SetMusic(true);
			musicIcon.spriteName = "SettingsOnButton";
		}
		MusicStatus();
	}

	void MusicStatus()
	{
		if(PlayerProperties.music)
		{
			Camera.main.GetComponent<AudioSource>().mute = false;
		}
		else
		{
			Camera.main.GetComponent<AudioSource>().mute = true;
		}
	}
	/// <summary>
	/// Only saves the setting and swaps the icon; reading the flag is left to whatever plays the
	/// sound effects.
	/// </summary>
	public void SoundEffectButton()//SoundEffect Component Close or Start
	{
		if(PlayerProperties.soundEffect)
		{
			PlayerProperties.SetSoundEffect(false);
			soundEffectIcon.spriteName = "SettingsOffButton";
		}
		else
		{
			PlayerProperties.SetSoundEffect(true);
			soundEffectIcon.spriteName = "SettingsOnButton";
		}
	}

	/// <summary>
	/// Moves to the next stage in the same scene: restores full castle health and mana, reloads
	/// castle upgrades and the background, refreshes the labels and bars, then starts the stage.
	/// Health and mana must be restored before the labels and bars read them.
	/// </summary>
	public void StartNewStage()//Start New Stage
	{
        PlayerProperties.stageNumber += 1;
		GameManager.instance.initialMonsterValue = 22;
		GameManager.instance.castleCurrentHealth = GameManager.instance.castleHealth;
		GameManager.instance.currentMana = GameManager.instance.mana;
		GameManager.instance.CastleUpgradeLoad();
        GameManager.instance.RandomBackground();

        instance.healthLabel.text = GameManager.instance.castleCurrentHealth.ToString();
		healthBarLabel.text = GameManager.instance.castleCurrentHealth.ToString();
		instance.manaLabel.text = GameManager.instance.currentMana.ToString();
		manaBarLabel.text = GameManager.instance.currentMana.ToString();
        DecreaseHealthBar();
		ManaBarValue();
		StageManager.instance.StartStage();
		totalKill = 0;
		Time.timeScale = 1;
		startTime = Time.time;
    }

    /// <summary>
    /// Fill is the fraction of castle health left; 300 of 1000 gives 0.3 on both the sprite and the
    /// slider.
    /// </summary>
    public void DecreaseHealthBar()//Decrease Health Bar
    {
        healthSprite.fillAmount = GameManager.instance.castleCurrentHealth / GameManager.instance.castleHealth;
		castleHealthBar.value = GameManager.instance.castleCurrentHealth / GameManager.instance.castleHealth;
	}

	/// <summary>
	/// Same ratio for mana: current mana over the maximum.
	/// </summary>
	public void ManaBarValue()//Set Mana Bar Value
	{
        manaSprite.fillAmount = GameManager.instance.currentMana / GameManager.instance.mana;
		manaBar.value = GameManager.instance.currentMana / GameManager.instance.mana;
	}

	/// <summary>
	/// Index 0 of GameManager.powers is the fireball, matching SpellLoad's id 0. Nothing happens
	/// when mana is short, and no cooldown starts.
	/// </summary>
	public void FireballButton()//Throw Fireball
	{
		if(GameManager.instance.currentMana >= GameManager.instance.powers[0].manaCost)//Mana Control
		{
			InputManager.instance.specialPower = true;
			InputManager.instance.fireballMove = true;
			InputManager.instance.CreateFireball();
			GameManager.instance.DecreaseMana(GameManager.instance.powers[0].manaCost);
			StartCoroutine("FireballCoolDown");
		}
	}

	public void SummonWarrior()//Summon Warrior
	{
		if(GameManager.instance.currentMana >= GameManager.instance.powers[2].manaCost)//Mana Control
		{
			InputManager.instance.warrior = true;
			InputManager.instance.specialPower = true;
			// Spawns at the castle's x, 50 units above the eighth spawn point and at z 190, turned
			// 180 degrees about y; spawnPoints must hold at least eight entries.
			warrior = Instantiate(GameManager.instance.powers[1].prefab, new Vector3(GameManager.instance.castle.position.x, StageManager.instance.spawnPoints[7].transform.position.y + 50, 190),Quaternion.Euler(new Vector3(0,180,0))) as GameObject;
			GameManager.instance.DecreaseMana(GameManager.instance.powers[2].manaCost);
			// Each spawn point's "Indicator" child is shown after the summon.
			foreach(Transform transf in StageManager.instance.spawnPoints)
			{
				transf.Find("Indicator").gameObject.SetActive(true);
			}
			StartCoroutine("WarriorCoolDown");
		}
	}

	public void HailOfArrows()//Rain Arrows
	{
		if(GameManager.instance.currentMana >= GameManager.instance.powers[1].manaCost)//Mana Control
		{
			InputManager.instance.hailOfArrow = true;
			InputManager.instance.specialPower = true;
			hailOfArrowInd.SetActive(true);
			GameManager.instance.DecreaseMana(GameManager.instance.powers[1].manaCost);
			StartCoroutine("HoACoolDown");
		}
	}

	public void TimeStopper()//Stop Monsters
	{
		if(GameManager.instance.currentMana >= GameManager.instance.powers[3].manaCost)
		{
			InputManager.instance.specialPower = true;
			GameManager.instance.timeStop = true;
			GameManager.instance.DecreaseMana(GameManager.instance.powers[3].manaCost);
			// StopTimeStopper runs until its first yield during this call, so specialPower is
			// already false when this method returns; GameManager.timeStop stays set until
			// TimeStopFinish.
			StartCoroutine(StopTimeStopper());
			StartCoroutine("TimeStopperCoolDown");
		}
	}

	IEnumerator StopTimeStopper()
	{
		InputManager.instance.specialPower = false;
		// Waits the upgrade-dependent duration in scaled time, so the effect lasts longer while
		// the game is paused.
		yield return new WaitForSeconds(UpgradeController.GetTimeStopperValue());
		GameManager.instance.TimeStopFinish();
	}

	/// <summary>
	/// Lightning starts its cooldown and takes its mana from index 4 of powers, and shares the
	/// hailOfArrowInd indicator with HailOfArrows.
	/// </summary>
	public void Lightning()//Lighting
	{
		StartCoroutine ("LightningCoolDown");
		InputManager.instance.lightning = true;
		InputManager.instance.specialPower = true;
		GameManager.instance.DecreaseMana(GameManager.instance.powers[4].manaCost);
		hailOfArrowInd.SetActive(true);
	}

	/// <summary>
	/// Projects a world position, raised by barPos along y, through the main camera to the screen
	/// and back into the UI camera's world, so a bar drawn by the UI camera sits over that object.
	/// </summary>
	public Vector3 CalcObjectUiCameraPos(GameObject GO, float barPos)//Health Bar Position
	{
		Vector3 bar = uiCam.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(GO.transform.position + new Vector3(0,barPos,0)));
		return bar;
	}

	/// <summary>
	/// Shows the fraction of stage time left. Example: 120 s total and 30 s passed gives 0.75. The
	/// bar holds still while time is stopped or the game is paused.
	/// </summary>
	public void StageTime(float passedTime)//Stage Time Bar
	{
		if(!GameManager.instance.timeStop&&!GameManager.instance.isGamePaused)
		{
			levelProgressBar.value = (WaveCalculator.instance.stageTotalTime - passedTime) / WaveCalculator.instance.stageTotalTime;
		}
	}

	/// <summary>
	/// In the tutorial's refill step this opens the tutorial panel. Otherwise the refill panel
	/// opens only when mana is below the maximum and at least one jewel is left.
	/// </summary>
	public void JemButton()//JemButton For Refill
	{
		if(TutorialManager.instance.isTutorialStage&&TutorialManager.instance.isRefillTurn)
		{
			tutorialRefillPanel.SetActive(true);
			TutorialManager.instance.GoToRefillButton();
		}
		else
		{
			if(GameManager.instance.currentMana >= GameManager.instance.mana)//If Mana FUll
			{
				return;
			}
			else if(PlayerProperties.GetJewel() <= 0)//If Not Enought Jewel
			{
				return;
			}
			refillPanel.SetActive(true);
			// Time is frozen while the refill panel is open; RefillButton and CancelRefillButton
			// both set it back to the chosen speed.
			Time.timeScale = 0;
			GameManager.instance.isGamePaused = true;
		}
	}

	/// <summary>
	/// Spends one jewel to fill the mana and end every slot's cooldown. In the tutorial, 4 jewels
	/// are passed to SetJewel first, before the usual -1.
	/// </summary>
	public void RefillButton()//Refill Button
	{
		if(TutorialManager.instance.isTutorialStage&&TutorialManager.instance.isRefillTurn)//Do Repair on Tutorial
		{
			tutorialRefillPanel.SetActive(false);
			TutorialManager.instance.RefillTutorFinish();
			PlayerProperties.SetJewel(4);
		}
		
		PlayerProperties.SetJewel(-1);
		GameManager.instance.currentMana = GameManager.instance.mana;
		// Called with 0 after mana is set to the maximum; no mana is spent.
		GameManager.instance.DecreaseMana(0);
		Time.timeScale = currentSpeed;
		GameManager.instance.isGamePaused = false;
		refillPanel.SetActive(false);
		// Each slot's reset method is found by adding "CoolDownReset" to its spell's method name.
		// The first locked slot returns early; since slots are filled in order, every later slot
		// is locked as well.
		if(spell1Func != null||spell1Func != string.Empty)
		{
			if(spell1Func == "EmptyFunction")
			{
				return;
			}
			Invoke(spell1Func + "CoolDownReset", 0);
		}
		
		if(spell2Func != null||spell2Func != string.Empty)
		{
			if(spell2Func == "EmptyFunction")
			{
				return;
			}
			Invoke(spell2Func + "CoolDownReset", 0);
		}
		
		if(spell3Func != null||spell3Func != string.Empty)
		{
			if(spell3Func == "EmptyFunction")
			{
				return;
			}
			Invoke(spell3Func + "CoolDownReset", 0);
		}
    }

	public void CancelRefillButton()//Cancel Refill Button
	{
		Time.timeScale = currentSpeed;
		GameManager.instance.isGamePaused = false;
		refillPanel.SetActive(false);
	}

	/// <summary>
	/// Ends the tutorial step: restores normal speed and ends every cooldown, using the same reset
	/// chain as RefillButton.
	/// </summary>
	public void Tutor1Button()//Done With Tutorial
	{
		Time.timeScale = 1;
		if(spell1Func != null||spell1Func != string.Empty)
		{
			if(spell1Func == "EmptyFunction")
			{
				return;
			}
			Invoke(spell1Func + "CoolDownReset", 0);
		}

		if(spell2Func != null||spell2Func != string.Empty)
		{
			if(spell2Func == "EmptyFunction")
			{
				return;
			}
			Invoke(spell2Func + "CoolDownReset", 0);
		}

		if(spell3Func != null||spell3Func != string.Empty)
		{
			if(spell3Func == "EmptyFunction")
			{
				return;
			}
			Invoke(spell3Func + "CoolDownReset", 0);
		}
	}

	/// <summary>
	/// Switches only isPaused and the time scale between 0 and 1; the pause panel, GameManager's
	/// pause flag and the music are left as they are.
	/// </summary>
	public void Pause()//Pause
	{
		if(isPaused == false)
		{
			isPaused = true;
			Time.timeScale = 0;
		}
		else
		{
			isPaused = false;
			Time.timeScale = 1;
		}
	}
}
