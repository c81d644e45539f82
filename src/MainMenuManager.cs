/*
 * Runs the main menu scene's UI: the entry screen, the four-tab upgrade screen and the weapon and
 * spell selection screen. Three fields steer it: the static menuPanel picks the screen and keeps
 * its value across scene loads, popups records the one open dialog and makes most handlers return
 * early unless it is none, and clickedButton names the upgrade the shared panel shows so
 * UpgradeButton knows what to buy. A paid purchase charges through PlayerProperties, applies
 * through UpgradeController, then re-calls its button method to refresh the panel. Tutorial steps,
 * rating rewards, sign-in callbacks, store prices and the async game-scene load are handled here
 * too.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Awake stores the running component in the static instance field, so other scripts reach the menu
/// through MainMenuManager.instance; a second instance in the scene would overwrite it.
/// </summary>
public class MainMenuManager : MonoBehaviour {
	
	/// <summary>
	/// Localization table handed to Localization.Load in Awake, before the saved language is
	/// applied.
	/// </summary>
	public TextAsset LanguageCVS;
	/// <summary>
	/// Only its AudioSource is used: MusicStatus mutes or unmutes it to follow the music setting.
	/// </summary>
	public Camera uiCamera;

	public UIInput playerNameInput;
	public UIInput playerNameInputUpgradeMenu;
	public GameObject enterMenu;
	public GameObject upgradeMenu;
	public GameObject selectionMenu;
	public GameObject settingsPanel;
	public GameObject playerNamePanel;
	public GameObject loadingPanel;
	public GameObject exitPanel;
	public GameObject ratePanel;
	public UIProgressBar loadingBar;
	/// <summary>
	/// Becomes true after PlayerPropsLoad has reset and recalculated the wave monster total, so
	/// later loads on this same component skip that work.
	/// </summary>
	private bool isWaveCalculated;
	/// <summary>
	/// Guard for ShowStageMonster so the stage's monsters are reparented and placed once;
	/// StartingSetup clears it so the next visit places them again.
	/// </summary>
	private bool monsterGUI;
	/// <summary>
	/// Null until StartGame starts the async scene load; from then on Update copies its progress
	/// into the loading bar every frame.
	/// </summary>
	private AsyncOperation asyn;

	/// <summary>
	/// The three top-level screens; only one of enterMenu, upgradeMenu and selectionMenu is active
	/// at a time.
	/// </summary>
	public enum MenuPanel
	{
		enterMenu,
		upgradeMenu,
		selectionMenu
	};

	/// <summary>
	/// Static, so it keeps its value when this scene is loaded again and StartingSetup reads it to
	/// choose between the entry screen and the upgrade screen. With selectionMenu, StartingSetup
	/// enters neither branch and only resets music and time scale.
	/// </summary>
	public static MenuPanel menuPanel = MenuPanel.enterMenu;

	#region UpgradeMenu GameObjects
	
	/// <summary>
	/// Which of the four upgrade tabs is open; TapsImageLoad reads it to show exactly one tab in
	/// its pressed state.
	/// </summary>
	public enum UpgradeMenuTap
	{
		weapons,
		castle,
		spell,
		market
	};
	
	public UpgradeMenuTap upgradeMenuTap;
	/// <summary>
	/// Names the upgrade the shared upgrade panel currently shows. None means nothing is pending;
	/// UpgradeButton switches on it, and each upgrade button method compares against it to decide
	/// whether it is only refreshing the open panel.
	/// </summary>
	public enum ClickedButton
	{
		None,
		
		CrossbowDamage,
		CrossbowRate,
		CrossbowSpecial,
		
		CatapultDamage,
		CatapultRate,
		CatapultSpecial,
		
		SpellTowerDamage,
		SpellTowerRate,
		SpellTowerSpecial,
		
		castleHealth,
		
		towerDamage,
		towerRate,
		
		lavaDamage,
		lavaSpecial,
		
		manaLevel,
		fireballLevel,
		timeStopperLevel,
		warriorLevel,
		HoALevel,
		lightnigLevel
	};
	
	public ClickedButton clickedButton;
	
	/// <summary>
	/// The one dialog that is open. Most handlers return at once unless this is none, and the
	/// Escape branch of Update closes whichever dialog it names.
	/// </summary>
	private enum Popups
	{
		none,
		upgrade,
		notEnough,
		purchase,
		info,
		settings
	};
	private Popups popups;
	
	/// <summary>
	/// Set in the upgrade branch of StartingSetup when the tutorial is still unfinished; PlayButton
	/// then skips the direct game start and StartGame finishes the tutorial before loading.
	/// </summary>
	private bool isMainMenuTut;
	
	public UILabel playerName;
	public UILabel coinLabel;
	public UILabel jewelLabel;
	public UILabel levelLabel;
	public UILabel experienceLabel;
	public UISlider experienceBar;
	
	#region Weapon Tap
	
	public GameObject weaponTap;
	public GameObject weaponTapNormal;
	public GameObject weaponTapPressed;
	public GameObject weaponPanel;
	public UILabel crossbowDamageLabel;
	public UILabel crossbowRateLabel;
	public UILabel crossbowSpecialLabel;
	public UILabel catapultDamageLabel;
	public UILabel catapultRateLabel;
	public UILabel catapultSpecialLabel;
	public UILabel spellTowerDamageLabel;
	public UILabel spellTowerRateLabel;
	public UILabel spellTowerSpecialLabel;
	
	#endregion
	
	#region CastleTap
	
	public GameObject castleTap;
	public GameObject castleTapNormal;
	public GameObject castleTapPressed;
	public GameObject castlePanel;
	public UILabel castleHealthLabel;
	public UILabel towerDamageLabel;
	public UILabel towerRateLabel;
	public UILabel lavaDamageLabel;
	public UILabel lavaSpecialLabel;
	
	#endregion
	
	#region SpellTap
	
	public GameObject spellTap;
	public GameObject spellTapNormal;
	public GameObject spellTapPressed;
	public GameObject spellPanel;
	public UILabel manaLevelLabel;
	public UILabel fireballLevelLabel;
	public UILabel timestopperLevelLabel;
	public UILabel warriorLevelLabel;
	public UILabel HoALevelLabel;
	public UILabel lightningLevelLabel;
	
	#endregion
	
	#region MarketTap
	
	public GameObject marketTap;
	public GameObject marketTapNormal;
	public GameObject marketTapPressed;
	public UILabel item1PriceLabel;
	public UILabel item2PriceLabel;
	public UILabel item3PriceLabel;
	public UILabel item4PriceLabel;
	public UILabel item5PriceLabel;
	public UILabel item6PriceLabel;
	public UILabel item7PriceLabel;
	public UILabel item8PriceLabel;
	public GameObject marketPanel;
	
	#endregion
	
	#region Upgrade Panel
	public GameObject UpgradePanel;
	public UILabel upgradeUnitName;
	public UILabel upgradeDescLabel;
	public UILabel upgradePropertiesName;
	public UILabel upgradeCurrentValue;
	public UILabel upgradeNextValue;
	public UILabel upgradeCostValue;
	public UISprite upgradeUnitIcon;
	public UISprite upgradeMoneyIcon;
	
	#endregion Upgrade Panel
	
	#region Info Panel
	public GameObject infoPanel;
	public UISprite infoIcon;
	public UILabel infoLabel;
	#endregion
	
	#region Monster Info Panel
	public GameObject monsterInfoPanel;
	public UILabel monsterNameLabel;
	public UILabel monsterInfoLabel;
	#endregion

	#region Not Enough Money Panel
	public GameObject notEnoughMoneyPanel;
	public UISprite moneyIcon;
	public UILabel notEnoughMoneyLabel;
	#endregion
	#endregion

	/// <summary>
	/// Indexed by the monster ids found in WaveCalculator.stageofMonsterNumber; monsterUISprites
	/// uses the same ids for the widgets resized by CalculateSpriteSize, so both lists must stay in
	/// the same order.
	/// </summary>
	public List<GameObject> monsterUI = new List<GameObject>();
	public List<UIWidget> monsterUISprites = new List<UIWidget>();
	
	#region Weapon Selection GameObjects
	public GameObject crossbowSelect;
	public UILabel crossbowSelectDamage;
	public UILabel crossbowSelectRate;
	public UILabel crossbowSelectSpecial;
	public GameObject catapultSelect;
	public UILabel catapultSelectDamage;
	public UILabel catapultSelectRate;
	public UILabel catapultSelectSpecial;
	public GameObject spellTowerSelect;
	public UILabel spellTowerSelectDamage;
	public UILabel spellTowerSelectRate;
	public UILabel spellTowerSelectSpecial;
	public GameObject fireballSelect;
	public UILabel fireballSelectLevel;
	public GameObject HoASelect;
	public UILabel HoASelectLevel;
	public GameObject warriorSelect;
	public UILabel warriorSelectLevel;
	public GameObject timeStopperSelect;
	public UILabel timeStopperSelectLevel;
	public GameObject lightningSelect;
	public UILabel lightningSelectLevel;
	public UILabel selectedSpellCount;
	public UILabel stageNumber;
	#endregion
	
	#region Settings Panel GameObjects
	public UISprite musicIcon;
	public UISprite soundEffectIcon;
	
	public UIPopupList languageSelection;
	#endregion
		
	#region Locked Object
	public GameObject stageMonsterPanel;
	public GameObject towerLockedPanel;
	public GameObject LavaLockedPanel;
	public GameObject catapultLockedPanel;
	public GameObject spellTowerLockedPanel;
	public GameObject catapultSelectionLocked;
	public GameObject spellTowerSelectionLocked;
	#endregion

	#region Sound FX
	public AudioClip upgradeSFX;
	#endregion
	
	public GameObject backgroundBorder;

	#region Rate
	/// <summary>
	/// Set when the rate button opens the store page, so OnApplicationPause only measures the time
	/// away that follows that click.
	/// </summary>
	private bool pressedRateButton;
	/// <summary>
	/// Real time since startup, recorded when the app is paused after the rate button; compared on
	/// resume.
	/// </summary>
	private float rateTime;
	#endregion
	
	#region Tutorial
	public GameObject tutorialPanel;

	public GameObject googleLoading;
	public GameObject rateCoin;

	/// <summary>
	/// Result of the last cloud data reload: true on the succeeded callback, false on the failed
	/// one.
	/// </summary>
	public bool googleLoaded;
	
	/// <summary>
	/// Index into tutorList of the tutorial page now shown; each OpenTutorN coroutine hides that
	/// entry and moves the index forward.
	/// </summary>
	public int tutorialNumber;
	public bool upgradeTutor;
	public bool selectionTutor;
	
	//Tutor1
	public GameObject UpgradeButtonGO;
	public GameObject nextButtonGO;
	public GameObject tapFinger;
	//Tutor-after upgrade
	public GameObject weaponTutor1;
	public GameObject weaponTutor2;
	//Tutor-after upgrade 4 stage
	public GameObject castleTutor1;
	public GameObject castleTutor2;

	public GameObject tutor1;

	/// <summary>
	/// True while the guided weapon upgrade runs: it keeps the upgrade panel from closing and sends
	/// a successful crossbow damage purchase into the next tutorial step.
	/// </summary>
	private bool weaponTutor = false;
	/// <summary>
	/// True while the guided castle upgrade runs; it also lets the castle health upgrade go through
	/// without enough jewels.
	/// </summary>
	private bool castleTutor = false;

	#endregion

	#region Awake and Start
	/// <summary>
	/// Set in Awake; stays null until this component has awakened.
	/// </summary>
	public static MainMenuManager instance = null;
	/// <summary>
	/// PlayerProperties.Init runs first because every later call here reads saved settings through
	/// it, including the language.
	/// </summary>
	void Awake()
	{
		PlayerProperties.Init();

		// The table must be loaded before the language is set, so the language switch has entries
		// to look up.
		Localization.Load(LanguageCVS);
		Localization.language = PlayerProperties.GetLanguage();
		// Keeps the settings drop-down in step with the stored language before the settings panel
		// is ever opened.
		languageSelection.value = PlayerProperties.GetLanguage();

		instance = this;
	}
	
	// Use this for initialization
	void Start()
	{
		// Builds whichever screen menuPanel names, then reports the screen view to analytics
		// through the sign-in manager's tracker.
		StartingSetup();

		GPGSManager.instance.googleAnalytics.LogScreen("Main Menu");
	}

	/// <summary>
	/// Unity also calls a method with this name when the component is reset in the editor; it
	/// deletes every saved PlayerPrefs key.
	/// </summary>
	public void Reset()
	{
		PlayerPrefs.DeleteAll();
	}

	#endregion

	public void DoNothing()
	{
	}

	#region Menu Panels
	/// <summary>
	/// Builds the screen chosen by menuPanel. It is also the target of the Back and Escape paths
	/// and of ResetData, so it re-hides panels explicitly instead of assuming a fresh scene.
	/// </summary>
	private void StartingSetup()
	{
		AdMob.destroyBanner();
		// Runs on every call, whatever the panel, so the rate prompt can appear both on entry and
		// on return from the upgrade screen.
		ShowRatePanel();
		if(menuPanel == MenuPanel.enterMenu)
		{
			// The reward badge shows only when both web settings flags are 1 and the player has
			// not rated yet; every other combination hides it.
			if(WebSettings.rateCoinStatus == 1 && PlayerProperties.GetRated() == 0)
			{
				if(WebSettings.rateCoin == 1)
				{rateCoin.SetActive(true);}
				else
				{rateCoin.SetActive(false);}
			}
			else
			{
				rateCoin.SetActive(false);
			}

			enterMenu.SetActive(true);
			upgradeMenu.SetActive(false);
			UpgradePanel.SetActive(false);
			selectionMenu.SetActive(false);
			playerNamePanel.SetActive(false);
			backgroundBorder.SetActive(false);

			loadingPanel.SetActive(false);
			// Resets the upgrade screen to its first tab; this does nothing if a dialog is still
			// open, because WeaponTap returns early unless popups is none.
			WeaponTap();
		}
		else if(menuPanel == MenuPanel.upgradeMenu)
		{
			// Reaching the upgrade screen with the tutorial unfinished ends it here, once per
			// component instance, through CloseTutorSelection.
			if(PlayerProperties.GetTutorialStatus() == 0 && !isMainMenuTut)
			{
				isMainMenuTut = true;
				CloseTutorSelection();
			}
			
			Debug.Log(PlayerProperties.GetStageNumber());

			// The weapon tutorial starts on stage 2 and the castle tutorial on stage 4, each only
			// while its status is 0; when both apply, the weapon one wins.
			if(PlayerProperties.weaponTutorStatus == 0 && PlayerProperties.GetStageNumber() == 2)
			{
				StartWeaponTutorial();
			}
			else if(PlayerProperties.castleTutorStatus == 0 && PlayerProperties.GetStageNumber() == 4)
			{
				StartCastleTutorial();
			}

			enterMenu.SetActive(false);
			upgradeMenu.SetActive(true);
			UpgradePanel.SetActive(false);
			selectionMenu.SetActive(false);
			playerNamePanel.SetActive(false);
			loadingPanel.SetActive(false);
			backgroundBorder.SetActive(true);

			// Fills the labels after the upgrade screen is activated, so the values come from the
			// current saved data.
			PlayerPropsLoad();
			WeaponTap();
		}

		// Cleared so the next NextButton places the stage's monsters again.
		monsterGUI = false;

		MusicStatus();
		// Restores normal speed, since tweens and WaitForSeconds in this scene use scaled time and
		// would stall at a time scale of 0.
		Time.timeScale = 1;
	}
	//tutor stuff
	public void Tutor1()
	{
		// Hides the first tutorial overlay and records the tutorial as finished.
		tutor1.SetActive(false);
		PlayerProperties.SetTutorialFinished();
	}

	/// <summary>
	/// Copies player stats and every upgrade level from PlayerProperties and UpgradeController into
	/// the upgrade screen labels.
	/// </summary>
	void PlayerPropsLoad()
	{
		playerName.text 		= PlayerProperties.GetPlayerName();
		playerNameInputUpgradeMenu.value = PlayerProperties.GetPlayerName();
		coinLabel.text 			= PlayerProperties.GetCoin().ToString();
		jewelLabel.text 		= PlayerProperties.GetJewel().ToString ();

		crossbowDamageLabel.text 		= UpgradeController.GetCrossbowDamageLevel().ToString();
		crossbowRateLabel.text 			= UpgradeController.GetCrossbowRateLevel().ToString();
		crossbowSpecialLabel.text 		= UpgradeController.GetCrossbowSpecialLevel().ToString();
		catapultDamageLabel.text 		= UpgradeController.GetCatapultDamageLevel().ToString();
		catapultRateLabel.text 			= UpgradeController.GetCatapultRateLevel().ToString();
		catapultSpecialLabel.text 		= UpgradeController.GetCatapultSpecialLevel().ToString();
		spellTowerDamageLabel.text 		= UpgradeController.GetSpellTowerDamageLevel().ToString();
		spellTowerRateLabel.text 		= UpgradeController.GetSpellTowerRateLevel().ToString();
		spellTowerSpecialLabel.text 	= UpgradeController.GetSpellTowerSpecialLevel().ToString();
		
		castleHealthLabel.text 			= UpgradeController.GetCastleHealthLevel().ToString();
		towerDamageLabel.text 			= UpgradeController.GetTowerDamageLevel().ToString();
		towerRateLabel.text 			= UpgradeController.GetTowerRateLevel().ToString();
		lavaDamageLabel.text 			= UpgradeController.GetLavaDamageLevel().ToString();
		lavaSpecialLabel.text 			= UpgradeController.GetLavaSpecialLevel().ToString();

		manaLevelLabel.text 			= UpgradeController.GetManaLevel().ToString();
		fireballLevelLabel.text 		= UpgradeController.GetFireballLevel().ToString();
		timestopperLevelLabel.text 		= UpgradeController.GetTimeStopperLevel().ToString();
		warriorLevelLabel.text 			= UpgradeController.GetWarriorLevel().ToString();
		HoALevelLabel.text 				= UpgradeController.GetHoALevel().ToString();
		lightningLevelLabel.text 		= UpgradeController.GetLightningLevel().ToString();
		
		levelLabel.text					= PlayerProperties.GetPlayerLevel().ToString();
		// The float cast keeps the division fractional: 30 experience out of 120 needed gives a
		// bar value of 0.25 and the label "30/120".
		experienceBar.value				= (float)PlayerProperties.GetExperience() / PlayerProperties.GetNextLevelExperience();
		experienceLabel.text			= PlayerProperties.GetExperience().ToString() + "/" + PlayerProperties.GetNextLevelExperience().ToString();

		// The monster count is zeroed before CalculateTotalMonsterCount so the total is not added
		// onto an earlier value.
		if(!isWaveCalculated)
		{
			WaveCalculator.instance.calculatedMonsterCount = 0; 
			WaveCalculator.instance.CalculateTotalMonsterCount(); 
			isWaveCalculated = true;
		}

		// Marks the main menu as the current scene for code that reads PlayerProperties.gameScene.
		PlayerProperties.gameScene = PlayerProperties.GameScene.MainMenu;
	}
	#endregion
	
	#region Update
	/// <summary>
	/// Polls the async load progress and the hardware Escape and Home keys each frame.
	/// </summary>
	void Update(){
		if(asyn != null)
		{
			loadingBar.value = asyn.progress;
		}
		// Escape is ignored while the tutorial status is not 1, so tutorial overlays cannot be
		// skipped with the back key.
		if(Input.GetKeyDown(KeyCode.Escape) && PlayerProperties.GetTutorialStatus() == 1)
		{
			switch (menuPanel)
			{
				case(MenuPanel.enterMenu):
					// On the entry screen Escape opens the exit prompt when no dialog is open, or
					// closes settings; any other dialog leaves it with no action.
					if(popups == Popups.none)
					{
						ExitPanelOpen();
					}
					else if(popups == Popups.settings)
					{
						SettingsCloseButton();
					}
				break;

				case (MenuPanel.upgradeMenu):
					if(popups == Popups.none)
					{
						// With no dialog open, Escape leaves the upgrade screen for the entry
						// screen by rebuilding it through StartingSetup.
						menuPanel = MenuPanel.enterMenu;
						StartingSetup();
					}
					else if(popups == Popups.info)
					{
						CloseInfoPanel();
					}
					else if(popups == Popups.notEnough)
					{
						NotEnoughMoneyPanelClose();
					}
					else if(popups == Popups.upgrade)
					{
						CloseUpgradePanel();
					}
					else if(popups == Popups.settings)
					{
						SettingsCloseButton();
					}
				break;

				case (MenuPanel.selectionMenu):
					// Escape on the selection screen goes back the same way as BackButton, through
					// PlayButton.
					PlayButton();
				break;

				default:
					// Reached only if menuPanel holds a value outside the three named ones.
					Application.Quit();
				break;	
			}
			
		}

		// The Home key quits at once, whatever screen or tutorial state is active.
		if(Input.GetKeyDown(KeyCode.Home))
		{
			Application.Quit();
		}
	}
	#endregion
	
	#region Buttons
	#region MenuButtons
	
	/// <summary>
	/// Zero doubles as "no value given": with 0 the label re-reads the stored coins, so passing a
	/// real balance of 0 also shows the stored figure.
	/// </summary>
	public void CoinLabelUpdate(int newCoins = 0)
	{
		if(newCoins != 0)
		{
			coinLabel.text 			= newCoins.ToString();
		}
		else
		{
			coinLabel.text 			= PlayerProperties.GetCoin().ToString();
		}
	}
	
	public void JewelLabelUpdate()
	{
		jewelLabel.text 		= PlayerProperties.GetJewel().ToString ();
	}
	
	void ExitPanelOpen()
	{
		exitPanel.SetActive(true);
	}
	
	public void ExitButton()
	{
		Application.Quit();
	}
	
	public void ExitPanelClose()
	{
		exitPanel.SetActive (false);
	}

	/// <summary>
	/// Shows the rate prompt when the next entry count will match the web setting, e.g. rateCounter
	/// 3 and enterCounter 2, and only while the player has not rated and the web popup flag is 1.
	/// </summary>
	void ShowRatePanel()
	{
		if(PlayerProperties.enterCounter + 1 == WebSettings.rateCounter && PlayerProperties.GetRated() == 0 && WebSettings.ratePopup == 1)
		{
			ratePanel.SetActive (true);
			// Advancing the counter here means the same count cannot match again on the next
			// visit.
			PlayerProperties.SetEnterCounter();
		}
	}

	public void CloseRatePanel()
	{
		ratePanel.SetActive (false);
	}

	/// <summary>
	/// Leaves the entry screen. With stage 0 and no menu tutorial, the first game starts straight
	/// away; otherwise the upgrade screen opens, with the weapon or castle tutorial on stages 2 or
	/// 4. Also used by Back and Escape on the selection screen.
	/// </summary>
	public void PlayButton()
	{
		if(PlayerProperties.GetStageNumber() == 0 && !isMainMenuTut)
		{
			// The first stage is started with a fixed monster count of 10 instead of the value
			// PlayerPropsLoad would calculate.
			WaveCalculator.instance.calculatedMonsterCount = 10;
			StartGame ();
		}
		else
		{
			if(PlayerProperties.weaponTutorStatus == 0 && PlayerProperties.GetStageNumber() == 2)
			{
				StartWeaponTutorial();
			}
			else if(PlayerProperties.castleTutorStatus == 0 && PlayerProperties.GetStageNumber() == 4)
			{
				StartCastleTutorial();
			}
			// Unlike StartingSetup, this path leaves UpgradePanel and the dialog state as they
			// are.
			enterMenu.SetActive(false);
			upgradeMenu.SetActive(true);
			selectionMenu.SetActive(false);
			PlayerPropsLoad();
			menuPanel = MenuPanel.upgradeMenu;
			backgroundBorder.SetActive(true);
		}

		// Any sign-in spinner is hidden whichever branch ran.
		googleLoading.SetActive(false);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Button Click")
		    .SetEventAction("Play Button"));
	}
	
	
	/// <summary>
	/// Subscribes to the sign-in and cloud data events while the menu is enabled; OnDisable removes
	/// the same five handlers so no event reaches a disabled or destroyed menu.
	/// </summary>
	void OnEnable()
	{
		GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;

		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		GPGManager.userSignedOutEvent += userSignedOutEvent;
	}
	
	
	void OnDisable()
	{
		GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;

		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.userSignedOutEvent -= userSignedOutEvent;
	}

	/// <summary>
	/// A completed cloud reload marks the data as loaded and hides the spinner.
	/// </summary>
	void reloadDataForKeySucceededEvent( string param )
	{
		googleLoaded = true;
		googleLoading.SetActive(false);
	}


	/// <summary>
	/// A failed reload also hides the spinner but records the data as not loaded.
	/// </summary>
	void reloadDataForKeyFailedEvent( string error )
	{
		googleLoaded = false;
		googleLoading.SetActive(false);
	}

	/// <summary>
	/// After a successful sign-in, the achievement or leaderboard request that was waiting on it,
	/// if its flag is set, is replayed; each of those methods clears its own flag.
	/// </summary>
	void authenticationSucceededEvent( string param )
	{
		//we are connected
		GPGSManager.instance.isSignedInThisSec = true;

		if(achievementClicked)
		{
			AchievementsButton();
		}
		if(leaderboardClicked)
		{
			LeaderboardButton();
		}
	}
	
	void authenticationFailedEvent( string error )
	{
		//we failed to connect
		googleLoading.SetActive(false);

		// Only the "Canceled" error string records a cancelled login; other failures just hide the
		// spinner.
		if(error == "Canceled")
			PlayerProperties.SetGoogleLoginCanceled();
	}

	/// <summary>
	/// Signing out is stored the same way as a cancelled login.
	/// </summary>
	void userSignedOutEvent()
	{
		PlayerProperties.SetGoogleLoginCanceled();
	}

	/// <summary>
	/// Pending-request flags read by authenticationSucceededEvent; true means the matching screen
	/// should be shown once sign-in succeeds.
	/// </summary>
	public bool achievementClicked, leaderboardClicked;
	/// <summary>
	/// Clears the pending flag first so the sign-in callback does not open achievements a second
	/// time.
	/// </summary>
	public void AchievementsButton()
	{
		achievementClicked = false;
		GPGSManager.instance.ShowAchievements();
		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Button Click")
			.SetEventAction("Achievements Button"));
	}
	
	public void OpenGoogleLoading()
	{
		googleLoading.SetActive(true);
	}

	/// <summary>
	/// Same pattern as AchievementsButton for the leaderboards.
	/// </summary>
	public void LeaderboardButton()
	{
		leaderboardClicked = false;
		GPGSManager.instance.ShowLeaderBoards();
		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Button Click")
			.SetEventAction("Leaderboard Button"));
	}

	/// <summary>
	/// Sets popups to settings before showing the panel, so tabs, info and upgrade buttons stay
	/// inert and Escape closes settings.
	/// </summary>
	public void SettingsButton()
	{
		popups = Popups.settings;
		languageSelection.value = PlayerProperties.GetLanguage();

		// Each toggle shows the On or Off sprite from the stored flag, since the panel may have
		// been changed by ResetData or a previous visit.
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
		
		settingsPanel.SetActive (true);
		googleLoading.SetActive(false);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Button Click")
			.SetEventAction("Settings Button"));
	}
	
	/// <summary>
	/// Settings is closed by resetting popups to none as well as hiding the panel, which re-enables
	/// the other buttons.
	/// </summary>
	public void SettingsCloseButton()
	{
		popups = Popups.none;
		settingsPanel.SetActive(false);
	}
	
	/// <summary>
	/// Opens an external store page in the browser and logs the click to analytics.
	/// </summary>
	public void MoreButton()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=SolnoZo");


		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Button Click")
			.SetEventAction("More Games Button"));
	}
	
	/// <summary>
	/// Opens an external social page and logs the click.
	/// </summary>
	public void LikeButton()
	{
		Application.OpenURL ("https://social.example/pages/monster-defender");

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Button Click")
			.SetEventAction("Like Button"));
	}
	#endregion
	#region Upgrade Panel
	
	/// <summary>
	/// Records the click before opening the rating page, so the pause that follows can be timed in
	/// OnApplicationPause.
	/// </summary>
	public void RateButton()
	{
		pressedRateButton = true;
		ratePanel.SetActive(false);
		Application.OpenURL(WebSettings.rateUrl);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder()
			.SetEventCategory("Button Click")
			.SetEventAction("Rate Button"));
	}
	
	/// <summary>
	/// Times how long the app stays in the background after the rate button. Pausing stores the
	/// time; resuming checks it, and only a gap over 5 seconds counts as having rated.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pressedRateButton && pauseStatus)
		{
			rateTime = Time.realtimeSinceStartup;
		}
		else if(pressedRateButton && !pauseStatus)
		{
			// Real time is used because it keeps counting in the background: paused at 100.0 and
			// resumed at 107.5 gives 7.5, which passes; a 3 second gap does not.
			if(Time.realtimeSinceStartup - rateTime > 5.0f)
			{
				// The rating is stored once; the coin reward only follows when the web setting
				// enables it.
				if(PlayerProperties.GetRated() == 0)
				{
					PlayerProperties.SetRated();
					if(WebSettings.rateCoin == 1)
					{
						StartCoroutine(GiveRateCoin());
					}
				}
				

				// After a long enough absence the reward badge is hidden even when the player had
				// already rated.
				rateCoin.SetActive(false);
			}
			// Cleared on every resume after the rate button, so a short absence does not get a
			// second timing.
			pressedRateButton = false;
		}
	}

	/// <summary>
	/// Waits 0.2 seconds, then passes 2000 to PlayerProperties.SetCoin.
	/// </summary>
	IEnumerator GiveRateCoin()
	{
		yield return new WaitForSeconds(0.2f);
		PlayerProperties.SetCoin(2000);
	}
	
	/// <summary>
	/// Saves the typed name, sets up a first profile at level 1, then switches straight to the
	/// upgrade screen and fills its labels.
	/// </summary>
	public void SubmitPlayerName()
	{
		// Only an empty value or a single space falls back to "Player"; two spaces or other blanks
		// are saved as typed.
		if(playerNameInput.value != string.Empty && playerNameInput.value != " ")
		{
			PlayerProperties.SetPlayerName(playerNameInput.value);
		}
		else
		{
			PlayerProperties.SetPlayerName("Player");
		}
		
		PlayerProperties.SetFirstSetup();
		
		PlayerProperties.SetPlayerLevel(1);
		
		playerNamePanel.SetActive(false);
		enterMenu.SetActive (false);
		upgradeMenu.SetActive (true);
		selectionMenu.SetActive(false);
		menuPanel = MenuPanel.upgradeMenu;

		PlayerPropsLoad();
	}
	
	/// <summary>
	/// Saves the name from the playerName label, and ends the tutorial if it is still open.
	/// </summary>
	public void InputPlayerName()
	{
		PlayerProperties.SetPlayerName(playerName.text);

		if(PlayerProperties.GetTutorialStatus() == 0)
			CloseTutorSelection();
	}

	#region Taps
	/// <summary>
	/// Tab switches are blocked while any dialog is open; otherwise the weapons panel is shown and
	/// the other three hidden.
	/// </summary>
	public void WeaponTap()
	{
		if(popups != Popups.none)
			return;

		upgradeMenuTap = UpgradeMenuTap.weapons;
		weaponPanel.SetActive(true);
		castlePanel.SetActive(false);
		spellPanel.SetActive 		(false);
		marketPanel.SetActive(false);

		TapsImageLoad();
		
	}
	
	public void CastleTap()
	{
		if(popups != Popups.none)
			return;

		// During the castle tutorial, opening the castle tab swaps to the second castle hint and
		// tweens the finger over 1 second to the local position of the crossbow damage label's
		// grandparent.
		if(castleTutor)
		{
			castleTutor1.SetActive(false);
			castleTutor2.SetActive(true);
			TweenPosition.Begin(tapFinger, 1, crossbowDamageLabel.gameObject.transform.parent.transform.parent.transform.localPosition);
		}

		upgradeMenuTap 				= UpgradeMenuTap.castle;
		castlePanel.SetActive 		(true);
		weaponPanel.SetActive(false);
		spellPanel.SetActive 		(false);
		marketPanel.SetActive(false);
		
		TapsImageLoad();


	}
	public void SpellTap()
	{
		if(popups != Popups.none)
			return;

		upgradeMenuTap 				= UpgradeMenuTap.spell;
		spellPanel.SetActive 		(true);
		castlePanel.SetActive 		(false);
		weaponPanel.SetActive(false);
		marketPanel.SetActive(false);
		
		TapsImageLoad();

	}
	
	public void MarketTap()
	{
		if(popups != Popups.none)
			return;

		upgradeMenuTap 				= UpgradeMenuTap.market;
		marketPanel.SetActive 		(true);
		weaponPanel.SetActive(false);
		castlePanel.SetActive 		(false);
		spellPanel.SetActive 		(false);

		TapsImageLoad();
	}
	
	/// <summary>
	/// Sets the pressed sprite on the current tab and the normal sprite on the other three, then
	/// refreshes the lock overlays.
	/// </summary>
	void TapsImageLoad()
	{
		if(upgradeMenuTap == UpgradeMenuTap.weapons)
		{
			weaponTapNormal.SetActive(false);
			weaponTapPressed.SetActive(true);
			castleTapNormal.SetActive(true);
			castleTapPressed.SetActive(false);
			spellTapNormal.SetActive(true);
			spellTapPressed.SetActive(false);
			marketTapNormal.SetActive(true);
			marketTapPressed.SetActive(false);
		}
		else if(upgradeMenuTap == UpgradeMenuTap.castle)
		{
			weaponTapNormal.SetActive(true);
			weaponTapPressed.SetActive(false);
			castleTapNormal.SetActive(false);
			castleTapPressed.SetActive(true);
			spellTapNormal.SetActive(true);
			spellTapPressed.SetActive(false);
			marketTapNormal.SetActive(true);
			marketTapPressed.SetActive(false);
		}
		else if(upgradeMenuTap == UpgradeMenuTap.spell)
		{
			weaponTapNormal.SetActive(true);
			weaponTapPressed.SetActive(false);
			castleTapNormal.SetActive(true);
			castleTapPressed.SetActive(false);
			spellTapNormal.SetActive(false);
			spellTapPressed.SetActive(true);
			marketTapNormal.SetActive(true);
			marketTapPressed.SetActive(false);
		}
		else if(upgradeMenuTap == UpgradeMenuTap.market)
		{
			weaponTapNormal.SetActive(true);
			weaponTapPressed.SetActive(false);
			castleTapNormal.SetActive(true);
			castleTapPressed.SetActive(false);
			spellTapNormal.SetActive(true);
			spellTapPressed.SetActive(false);
			marketTapNormal.SetActive(false);
			marketTapPressed.SetActive(true);
		}

		OpenLockedItems();
	}

	/// <summary>
	/// Hides lock overlays whose conditions are met; it only ever deactivates them, so an overlay
	/// that was hidden stays hidden for the life of the scene.
	/// </summary>
	void OpenLockedItems()
	{
		// Lock texts are rewritten with no delay each time; SaveLanguage runs the same coroutine
		// after a language change.
		StartCoroutine(LockedTextChange(0));

		// Castle health level 5 unlocks the tower overlay and level 10 the lava overlay.
		if(UpgradeController.GetCastleHealthLevel() >= 5)
		{towerLockedPanel.SetActive(false);}
		if(UpgradeController.GetCastleHealthLevel() >= 10)
		{LavaLockedPanel.SetActive(false);}

		// Player level 7 or higher unlocks the catapult, and 15 or higher the spell tower; the
		// spell tower test sits inside the catapult one.
		if(PlayerProperties.GetPlayerLevel() > 6)
		{
			catapultLockedPanel.SetActive(false);
			catapultSelectionLocked.SetActive(false);
		
			if(PlayerProperties.GetPlayerLevel() > 14)
			{
				spellTowerLockedPanel.SetActive(false);
				spellTowerSelectionLocked.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Builds the lock texts from two localized templates. The spell tower text is the catapult
	/// template with "7" replaced by "15", and the lava text is the tower template with "5"
	/// replaced by "10", matching the thresholds in OpenLockedItems. Replace changes every such
	/// digit in the template.
	/// </summary>
	IEnumerator LockedTextChange(float time)
	{
		yield return new WaitForSeconds(time);
		string catapultLabel = Localization.Get("RequirePlayerLevelTxt");
		string spellTowerLabel = catapultLabel.Replace("7","15");

		string towerLabel = Localization.Get ("RequireCastleHealthLevelTxt");
		string lavaLabel = towerLabel.Replace("5","10");

		// Each lock panel must have a child named Label with a UILabel, or Find returns null here.
		spellTowerLockedPanel.transform.Find("Label").GetComponent<UILabel>().text = spellTowerLabel;
		spellTowerSelectionLocked.transform.Find("Label").GetComponent<UILabel>().text = spellTowerLabel;

		LavaLockedPanel.transform.Find("Label").GetComponent<UILabel>().text = lavaLabel;
	}
	#endregion

	#region Info Buttons
	#region Weapon Infos
	/// <summary>
	/// All info buttons share one shape: they do nothing while another dialog is open, otherwise
	/// set popups to info, pick the icon and localized text, and show the shared info panel.
	/// </summary>
	public void CrossbowInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "CrossbowIcon";
		infoLabel.text = Localization.Get ("CrossbowInfo");
		infoPanel.SetActive(true);
	}
	public void CatapultInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "CatapultIcon";
		infoLabel.text = Localization.Get ("CatapultInfo");
		infoPanel.SetActive(true);
	}
	public void SpellTowerInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "MagicTowerIcon";
		infoLabel.text = Localization.Get ("SpellTowerInfo");
		infoPanel.SetActive(true);
	}
	#endregion
	#region Castle Infos
	public void CastleInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "CastleIcon";
		infoLabel.text = Localization.Get ("CastleInfo");
		infoPanel.SetActive(true);
	}
	public void LavaInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "LavaIcon";
		infoLabel.text = Localization.Get ("LavaInfo");
		infoPanel.SetActive(true);
	}
	public void TowerInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "TowerIcon";
		infoLabel.text = Localization.Get ("TowerInfo");
		infoPanel.SetActive(true);
	}
	#endregion
	#region Spell Infos
	public void ManaInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "ManaIcon";
		infoLabel.text = Localization.Get ("ManaInfo");
		infoPanel.SetActive(true);
	}
	public void FireballInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "FireballIcon";
		infoLabel.text = Localization.Get("FireballInfo");
		infoPanel.SetActive(true);
	}
	public void HoAInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "HoAIcon";
		infoLabel.text = Localization.Get("HoAInfo");
		infoPanel.SetActive(true);
	}
	public void WarriorInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "WarriorIcon";
		infoLabel.text = Localization.Get("WarriorInfo");
		infoPanel.SetActive(true);
	}
	public void LightningInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "LightningIcon";
		infoLabel.text = Localization.Get("LightningInfo");
		infoPanel.SetActive(true);
	}
	public void TimeStopperInfoButton()
	{
		if(popups != Popups.none)
			return;

		popups = Popups.info;
		infoIcon.spriteName = "TimeStopperIcon";
		infoLabel.text = Localization.Get("TimeStopperInfo");
		infoPanel.SetActive(true);
	}
	#endregion
	/// <summary>
	/// Resets popups so the tabs and other buttons respond again.
	/// </summary>
	public void CloseInfoPanel()
	{
		popups = Popups.none;
		infoPanel.SetActive(false);
	}
	#endregion

	#region Weapon Buttons
	/// <summary>
	/// Each upgrade button method has two uses. Tapped in the upgrade screen with no dialog open,
	/// it fills and opens the shared panel and records itself in clickedButton. Called after a
	/// purchase, clickedButton already names it and popups is upgrade, so only the first block runs
	/// and refreshes the values.
	/// </summary>
	public void CrossbowDamageButton()
	{
		if(clickedButton == ClickedButton.CrossbowDamage)
		{
			upgradeCurrentValue.text = UpgradeController.GetCrossbowDamage().ToString();
			upgradeNextValue.text = UpgradeController.GetCrossbowDamageNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcCrossbowDamagePrice().ToString();
		}
		
		// Stops here when the panel is already open, which is the refresh-only path taken after a
		// purchase.
		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("CrossbowTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeDamageTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.crossbowDamageDesc);
		upgradeCurrentValue.text = UpgradeController.GetCrossbowDamage().ToString();
		upgradeNextValue.text = UpgradeController.GetCrossbowDamageNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcCrossbowDamagePrice().ToString();
		upgradeUnitIcon.spriteName = "CrossbowIcon";
		upgradeMoneyIcon.spriteName = "Coin";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);

		// In the weapon tutorial the panel shows its tutorial backdrop, the first hint is hidden
		// and the finger moves to the Upgrade button.
		if(weaponTutor)
		{
			UpgradePanel.transform.Find("TutorBG").gameObject.SetActive(true);
			weaponTutor1.SetActive(false);
			WeaponTutorStep2();
		}

		clickedButton = ClickedButton.CrossbowDamage;
	}

	/// <summary>
	/// Buys a crossbow damage level if the player has enough coins and returns "success"; otherwise
	/// returns "notEnoughCoin" and changes nothing.
	/// </summary>
	string UpgradeCrossbowDamage()
	{
		if(PlayerProperties.coin >= UpgradeController.CalcCrossbowDamagePrice())
		{
			// The price is passed to SetCoin as a negative amount before the level is raised, so
			// it is read at the current level.
			PlayerProperties.SetCoin (UpgradeController.CalcCrossbowDamagePrice() * -1);
			UpgradeController.SetCrossbowDamage();
			// Re-calling the button method refreshes the open panel with the new level's values
			// and price.
			CrossbowDamageButton();
			crossbowDamageLabel.text = UpgradeController.GetCrossbowDamageLevel().ToString();
			Debug.Log("Success");
			return "success";	
		}
		else
			return "notEnoughCoin";
	}
	
	/// <summary>
	/// The rate is shown as its reciprocal with two decimals, e.g. a returned rate of 0.8 shows as
	/// "1.25".
	/// </summary>
	public void CrossbowRateButton()
	{
		if(clickedButton == ClickedButton.CrossbowRate)
		{
			upgradeCurrentValue.text = (1/UpgradeController.GetCrossbowRate()).ToString("0.00");
			// At level 35 or above the next value is replaced by the localized maximum text.
			if(UpgradeController.GetCrossbowRateLevel() >= 35)
			{
				upgradeNextValue.text = Localization.Get("MaximumTxt");
			}
			else
			{
				upgradeNextValue.text = (1/UpgradeController.GetCrossbowRateNext()).ToString("0.00");
			}
			upgradeCostValue.text = UpgradeController.CalcCrossbowRatePrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("CrossbowTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeAttackRateTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.crossbowRateDesc);
		upgradeCurrentValue.text = (1/UpgradeController.GetCrossbowRate()).ToString("0.00");
		if(UpgradeController.GetCrossbowRateLevel() >= 35)
		{
			upgradeNextValue.text = Localization.Get("MaximumTxt");
		}
		else
		{
			upgradeNextValue.text = (1/UpgradeController.GetCrossbowRateNext()).ToString("0.00");
		}
		upgradeCostValue.text = UpgradeController.CalcCrossbowRatePrice().ToString();
		upgradeUnitIcon.spriteName = "CrossbowIcon";
		upgradeMoneyIcon.spriteName = "Coin";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.CrossbowRate;
	}
	
	/// <summary>
	/// Returns "maximum" at level 35 or above before the price is checked, so UpgradeButton opens
	/// no shortage dialog for a capped upgrade.
	/// </summary>
	string UpgradeCrossbowRate()
	{
		if(UpgradeController.GetCrossbowRateLevel() >= 35)
		{
			return "maximum";
		}

		if(PlayerProperties.coin >= UpgradeController.CalcCrossbowRatePrice())
		{
			PlayerProperties.SetCoin (UpgradeController.CalcCrossbowRatePrice() * -1);
			UpgradeController.SetCrossbowRate();
			CrossbowRateButton();
			crossbowRateLabel.text = UpgradeController.GetCrossbowRateLevel().ToString();
			return "success";	
		}
		else
			return "notEnoughCoin"; 
	}
	
	/// <summary>
	/// Paid in gems; the current value is shown as a percentage.
	/// </summary>
	public void CrossbowSpecialButton()
	{
		if(clickedButton == ClickedButton.CrossbowSpecial)
		{
			// Level 0 shows "%0" directly instead of asking UpgradeController for the special
			// value.
			if(UpgradeController.GetCrossbowSpecialLevel() == 0)
			{
				upgradeCurrentValue.text = "%0";
			}
			else
			{
				upgradeCurrentValue.text = "%" + UpgradeController.GetCrossbowSpecial().ToString();
			}
			upgradeNextValue.text = "%" + UpgradeController.GetCrossbowSpecialNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcCrossbowSpecialPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("CrossbowTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeSpecialPowerTxt");
		upgradeDescLabel.text = Localization.Get(UpgradeController.crossbowSpecialDesc);
		if(UpgradeController.GetCrossbowSpecialLevel() == 0)
		{
			upgradeCurrentValue.text = "%0";
		}
		else
		{
			upgradeCurrentValue.text = "%" + UpgradeController.GetCrossbowSpecial().ToString();
		}
		upgradeNextValue.text = "%" + UpgradeController.GetCrossbowSpecialNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcCrossbowSpecialPrice().ToString();
		upgradeUnitIcon.spriteName = "CrossbowIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.CrossbowSpecial;
	}
	/// <summary>
	/// The cap test here is on the special value itself, 100 or above, and the returned text is
	/// "maximum " with a trailing space; UpgradeButton only compares against "notEnoughJewel".
	/// </summary>
	string UpgradeCrossbowSpecial()
	{
		if(UpgradeController.GetCrossbowSpecial() >= 100)
		{
			return "maximum ";
		}

		if(PlayerProperties.jewel >= UpgradeController.CalcCrossbowSpecialPrice())
		{
			PlayerProperties.SetJewel (UpgradeController.CalcCrossbowSpecialPrice() * -1);
			UpgradeController.SetCrossbowSpecial();
			CrossbowSpecialButton();
			crossbowSpecialLabel.text = UpgradeController.GetCrossbowSpecialLevel().ToString();
			return "success";
		}
		else
			return "notEnoughJewel"; 
	}
	
	/// <summary>
	/// Coin-priced catapult damage; same two-use pattern as CrossbowDamageButton.
	/// </summary>
	public void CatapultDamageButton()
	{
		if(clickedButton == ClickedButton.CatapultDamage)
		{
			upgradeCurrentValue.text = UpgradeController.GetCatapultDamage().ToString();
			upgradeNextValue.text = UpgradeController.GetCatapultDamageNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcCatapultDamagePrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("CatapultTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeDamageTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.catapultDamageDesc);
		upgradeCurrentValue.text = UpgradeController.GetCatapultDamage().ToString();
		upgradeNextValue.text = UpgradeController.GetCatapultDamageNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcCatapultDamagePrice().ToString();
		upgradeUnitIcon.spriteName = "CatapultIcon";
		upgradeMoneyIcon.spriteName = "Coin";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.CatapultDamage;
	}
	
	string UpgradeCatapultDamage()
	{
		if(PlayerProperties.coin >= UpgradeController.CalcCatapultDamagePrice())
		{
			PlayerProperties.SetCoin (UpgradeController.CalcCatapultDamagePrice() * -1);
			UpgradeController.SetCatapultDamage();
			CatapultDamageButton();
			catapultDamageLabel.text = UpgradeController.GetCatapultDamageLevel().ToString();
			Debug.Log("Success");
			return "success";	
		}
		else
			return "notEnoughCoin"; 
	}
	
	/// <summary>
	/// The catapult rate caps at level 40 and is shown as a reciprocal with two decimals.
	/// </summary>
	public void CatapultRateButton()
	{ 
		if(clickedButton == ClickedButton.CatapultRate)
		{
			upgradeCurrentValue.text = (1/UpgradeController.GetCatapultRate()).ToString("0.00");
			if(UpgradeController.GetCatapultRateLevel() >= 40)
			{
				upgradeNextValue.text = Localization.Get("MaximumTxt");
			}
			else
			{
				upgradeNextValue.text = (1/UpgradeController.GetCatapultRateNext()).ToString("0.00");
			}
			upgradeCostValue.text = UpgradeController.CalcCatapultRatePrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("CatapultTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeAttackRateTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.catapultRateDesc);
		upgradeCurrentValue.text = (1/UpgradeController.GetCatapultRate()).ToString("0.00");
		if(UpgradeController.GetCatapultRateLevel() >= 40)
		{
			upgradeNextValue.text = Localization.Get("MaximumTxt");
		}
		else
		{
			upgradeNextValue.text = (1/UpgradeController.GetCatapultRateNext()).ToString("0.00");
		}
		upgradeCostValue.text = UpgradeController.CalcCatapultRatePrice().ToString();
		upgradeUnitIcon.spriteName = "CatapultIcon";
		upgradeMoneyIcon.spriteName = "Coin";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.CatapultRate;
	}
	
	string UpgradeCatapultRate()
	{
		if(UpgradeController.GetCatapultRateLevel() >= 40)
		{
			return "maximum";
		}

		if(PlayerProperties.coin >= UpgradeController.CalcCatapultRatePrice())
		{
			PlayerProperties.SetCoin (UpgradeController.CalcCatapultRatePrice() * -1);
			UpgradeController.SetCatapultRate();
			CatapultRateButton();
			catapultRateLabel.text = UpgradeController.GetCatapultRateLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughCoin"; 
	}
	
	/// <summary>
	/// The special value is shown with "% " and a space; the next value switches to the maximum
	/// text once the current value reaches 100.
	/// </summary>
	public void CatapultSpecialButton()
	{
		if(clickedButton == ClickedButton.CatapultSpecial)
		{
			upgradeCurrentValue.text = "% " + UpgradeController.GetCatapultSpecial().ToString();
			if(UpgradeController.GetCatapultSpecial() >= 100)
			{
				upgradeNextValue.text = Localization.Get("MaximumTxt");
			}
			else
			{
				upgradeNextValue.text = "% " + UpgradeController.GetCatapultSpecialNext().ToString();
			}
			upgradeCostValue.text = UpgradeController.CalcCatapultSpecialPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("CatapultTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeSpecialPowerTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.catapultSpecialDesc);
		upgradeCurrentValue.text = "% " + UpgradeController.GetCatapultSpecial().ToString();
		if(UpgradeController.GetCatapultSpecial() >= 100)
		{
			upgradeNextValue.text = Localization.Get("MaximumTxt");
		}
		else
		{
			upgradeNextValue.text = "% " + UpgradeController.GetCatapultSpecialNext().ToString();
		}
		upgradeCostValue.text = UpgradeController.CalcCatapultSpecialPrice().ToString();
		upgradeUnitIcon.spriteName = "CatapultIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.CatapultSpecial;
	}
	
	/// <summary>
	/// Stops at a special value of 100 or above; otherwise charges gems.
	/// </summary>
	string UpgradeCatapultSpecial()
	{
		if(UpgradeController.GetCatapultSpecial() >= 100)
		{
			return "maximum";
		}

		if(PlayerProperties.jewel >= UpgradeController.CalcCatapultSpecialPrice())
		{
			PlayerProperties.SetJewel (UpgradeController.CalcCatapultSpecialPrice() * -1);
			UpgradeController.SetCatapultSpecial();
			CatapultSpecialButton();
			catapultSpecialLabel.text = UpgradeController.GetCatapultSpecialLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughJewel"; 
	}
	
	/// <summary>
	/// The spell tower damage price comes from CalcSpellTowerDamagePoint and is paid in coins.
	/// </summary>
	public void SpellTowerDamageButton()
	{
		if(clickedButton == ClickedButton.SpellTowerDamage)
		{
			upgradeCurrentValue.text = UpgradeController.GetSpellTowerDamage().ToString();
			upgradeNextValue.text = UpgradeController.GetSpellTowerDamageNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcSpellTowerDamagePoint().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("SpellTowerTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeDamageTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.spellTowerDamageDesc);
		upgradeCurrentValue.text = UpgradeController.GetSpellTowerDamage().ToString();
		upgradeNextValue.text = UpgradeController.GetSpellTowerDamageNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcSpellTowerDamagePoint().ToString();
		upgradeUnitIcon.spriteName = "MagicTowerIcon";
		upgradeMoneyIcon.spriteName = "Coin";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.SpellTowerDamage;
	}
	string UpgradeSpellTowerDamage()
	{
		if(PlayerProperties.coin >= UpgradeController.CalcSpellTowerDamagePoint())
		{
			PlayerProperties.SetCoin (UpgradeController.CalcSpellTowerDamagePoint() * -1);
			UpgradeController.SetSpellTowerDamage();
			SpellTowerDamageButton();
			spellTowerDamageLabel.text = UpgradeController.GetSpellTowerDamageLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughCoin"; 
	}
	
	/// <summary>
	/// The spell tower rate caps at level 40, shown as a reciprocal with two decimals.
	/// </summary>
	public void SpellTowerRateButton()
	{
		if(clickedButton == ClickedButton.SpellTowerRate)
		{
			upgradeCurrentValue.text = (1/UpgradeController.GetSpellTowerRate()).ToString("0.00");
			if(UpgradeController.GetSpellTowerRateLevel() >= 40)
			{
				upgradeNextValue.text = Localization.Get("MaximumTxt");
			}
			else
			{
				upgradeNextValue.text = (1/UpgradeController.GetSpellTowerRateNext()).ToString("0.00");
			}
			upgradeCostValue.text = UpgradeController.CalcSpellTowerRatePoint().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("SpellTowerTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeAttackRateTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.spellTowerRateDesc);
		upgradeCurrentValue.text = (1/UpgradeController.GetSpellTowerRate()).ToString("0.00");
		if(UpgradeController.GetSpellTowerRateLevel() >= 40)
		{
			upgradeNextValue.text = Localization.Get("MaximumTxt");;
		}
		else
		{
			upgradeNextValue.text = (1/UpgradeController.GetSpellTowerRateNext()).ToString("0.00");
		}
		upgradeCostValue.text = UpgradeController.CalcSpellTowerRatePoint().ToString();
		upgradeUnitIcon.spriteName = "MagicTowerIcon";
		upgradeMoneyIcon.spriteName = "Coin";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.SpellTowerRate;
	}
	string UpgradeSpellTowerRate()
	{
		if(UpgradeController.GetSpellTowerRateLevel() >= 40)
		{
			return "maximum";
		}


		if(PlayerProperties.coin >= UpgradeController.CalcSpellTowerRatePoint())
		{
			PlayerProperties.SetCoin (UpgradeController.CalcSpellTowerRatePoint() * -1);
			UpgradeController.SetSpellTowerRate();
			SpellTowerRateButton();
			spellTowerRateLabel.text = UpgradeController.GetSpellTowerRateLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughCoin"; 
	}
	
	/// <summary>
	/// The panel shows the maximum text once the special value reaches 90.
	/// </summary>
	public void SpellTowerSpecialButton()
	{
		if(clickedButton == ClickedButton.SpellTowerSpecial)
		{
			upgradeCurrentValue.text = "%" + UpgradeController.GetSpellTowerSpecial().ToString();
			if(UpgradeController.GetSpellTowerSpecial() >= 90)
			{
				upgradeNextValue.text = Localization.Get("MaximumTxt");
			}
			else
			{
				upgradeNextValue.text = "%" + UpgradeController.GetSpellTowerSpecialNext().ToString();
			}
			upgradeCostValue.text = UpgradeController.CalcSpellTowerSpecialPoint().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("SpellTowerTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeSpecialPowerTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.spellTowerSpecialDesc);
		upgradeCurrentValue.text = "%" + UpgradeController.GetSpellTowerSpecial().ToString();
		if(UpgradeController.GetSpellTowerSpecial() >= 90)
		{
			upgradeNextValue.text = Localization.Get("MaximumTxt");;
		}
		else
		{
			upgradeNextValue.text = "%" + UpgradeController.GetSpellTowerSpecialNext().ToString();
		}
		upgradeCostValue.text = UpgradeController.CalcSpellTowerSpecialPoint().ToString();
		upgradeUnitIcon.spriteName = "MagicTowerIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.SpellTowerSpecial;
	}
	/// <summary>
	/// Purchases are refused once the special value reaches 100.
	/// </summary>
	string UpgradeSpellTowerSpecial()
	{
		if(UpgradeController.GetSpellTowerSpecial() >= 100)
		{
			return "maximum";
		}
		
		if(PlayerProperties.jewel >= UpgradeController.CalcSpellTowerSpecialPoint())
		{
			PlayerProperties.SetJewel (UpgradeController.CalcSpellTowerSpecialPoint() * -1);
			UpgradeController.SetSpellTowerSpecial();
			SpellTowerSpecialButton();
			spellTowerSpecialLabel.text = UpgradeController.GetSpellTowerSpecialLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughJewel"; 
	}
	#endregion
	
	#region Castle Buttons
	
	/// <summary>
	/// Castle health is paid in gems. During the castle tutorial the panel shows its tutorial
	/// backdrop, the second castle hint is hidden and the finger moves to the Upgrade button.
	/// </summary>
	public void CastleHealthButton()
	{
		if(clickedButton == ClickedButton.castleHealth)
		{
			upgradeCurrentValue.text = UpgradeController.GetCastleHealth().ToString();
			upgradeNextValue.text = UpgradeController.GetCastleHealthNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcCastleHealthPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("CastleTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeCastleTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.castleHealthDesc);
		upgradeCurrentValue.text = UpgradeController.GetCastleHealth().ToString();
		upgradeNextValue.text = UpgradeController.GetCastleHealthNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcCastleHealthPrice().ToString();
		upgradeUnitIcon.spriteName = "CastleIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);

		if(castleTutor)
		{
			UpgradePanel.transform.Find("TutorBG").gameObject.SetActive(true);
			castleTutor2.SetActive(false);
			TweenPosition.Begin(tapFinger, 0.5f, UpgradeButtonGO.transform.localPosition);
		}

		clickedButton = ClickedButton.castleHealth;
	}
	/// <summary>
	/// Buys a castle health level for gems and re-runs OpenLockedItems, since levels 5 and 10
	/// unlock the tower and lava.
	/// </summary>
	string UpgradeCastleHealth()
	{
		if(PlayerProperties.jewel >= UpgradeController.CalcCastleHealthPrice())
		{
			PlayerProperties.SetJewel (UpgradeController.CalcCastleHealthPrice() * -1);
			UpgradeController.SetCastleHealth();
			CastleHealthButton();
			castleHealthLabel.text = UpgradeController.GetCastleHealthLevel().ToString();
			OpenLockedItems();
			Debug.Log("Success");
			return "success";
		}
		else
		{
			// While the castle tutorial runs, the upgrade is applied without any charge even when
			// the jewels are short, and "success" is returned.
			if(castleTutor)
			{
				UpgradeController.SetCastleHealth();
				CastleHealthButton();
				castleHealthLabel.text = UpgradeController.GetCastleHealthLevel().ToString();
				OpenLockedItems();
				Debug.Log("Success");
				return "success";
			}
			return "notEnoughJewel"; 
		}
	}

	/// <summary>
	/// Tower damage, paid in gems, with the standard two-use pattern.
	/// </summary>
	public void TowerDamageButton()
	{
		if(clickedButton == ClickedButton.towerDamage)
		{
			upgradeCurrentValue.text = UpgradeController.GetTowerDamage().ToString();
			upgradeNextValue.text = UpgradeController.GetTowerDamageNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcTowerDamagePrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("TowerTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeDamageTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.towerDamageDesc);
		upgradeCurrentValue.text = UpgradeController.GetTowerDamage().ToString();
		upgradeNextValue.text = UpgradeController.GetTowerDamageNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcTowerDamagePrice().ToString();
		upgradeUnitIcon.spriteName = "TowerIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.towerDamage;
	}
	string UpgradeTowerDamage()
	{
		if(PlayerProperties.jewel >= UpgradeController.CalcTowerDamagePrice())
		{
			PlayerProperties.SetJewel(UpgradeController.CalcTowerDamagePrice() * -1);
			UpgradeController.SetTowerDamage();
			TowerDamageButton();
			towerDamageLabel.text = UpgradeController.GetTowerDamageLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughJewel";
	}
	
	/// <summary>
	/// Tower rate caps at level 40 and is paid in gems.
	/// </summary>
	public void TowerRateButton()
	{
		if(clickedButton == ClickedButton.towerRate)
		{
			upgradeCurrentValue.text = (1/UpgradeController.GetTowerRate()).ToString("0.00");
			if(UpgradeController.GetTowerRateLevel() >= 40)
			{
				upgradeNextValue.text = Localization.Get("MaximumTxt"); 
			}
			else
			{
				upgradeNextValue.text = (1/UpgradeController.GetTowerRateNext()).ToString("0.00");
			}
			upgradeCostValue.text = UpgradeController.CalcTowerRatePrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("TowerTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeAttackRateTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.towerRateDesc);
		upgradeCurrentValue.text = (1/UpgradeController.GetTowerRate()).ToString("0.00");
		if(UpgradeController.GetTowerRateLevel() >= 40)
		{
			upgradeNextValue.text = Localization.Get("MaximumTxt"); 
		}
		else
		{
			upgradeNextValue.text = (1/UpgradeController.GetTowerRateNext()).ToString("0.00");
		}
		upgradeCostValue.text = UpgradeController.CalcTowerRatePrice().ToString();
		upgradeUnitIcon.spriteName = "TowerIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.towerRate;
	}
	/// <summary>
	/// Despite its name this buys the tower rate level; it returns "maximum" at level 40 and
	/// otherwise charges gems.
	/// </summary>
	string UpgradeRateDamage()
	{
		if(UpgradeController.GetTowerRateLevel() >= 40)
		{
			return "maximum";
		}

		if(PlayerProperties.jewel >= UpgradeController.CalcTowerRatePrice())
		{
			PlayerProperties.SetJewel(UpgradeController.CalcTowerRatePrice() * -1);
			UpgradeController.SetTowerRate();
			TowerRateButton();
			towerRateLabel.text = UpgradeController.GetTowerRateLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughJewel"; 
	}
	
	/// <summary>
	/// Lava damage is paid in coins.
	/// </summary>
	public void LavaDamageButton()
	{
		if(clickedButton == ClickedButton.lavaDamage)
		{
			upgradeCurrentValue.text = UpgradeController.GetLavaDamage().ToString();
			upgradeNextValue.text = UpgradeController.GetLavaDamageNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcLavaDamagePrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("LavaTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeDamageTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.lavaDamageDesc);
		upgradeCurrentValue.text = UpgradeController.GetLavaDamage().ToString();
		upgradeNextValue.text = UpgradeController.GetLavaDamageNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcLavaDamagePrice().ToString();
		upgradeUnitIcon.spriteName = "LavaIcon";
		upgradeMoneyIcon.spriteName = "Coin";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.lavaDamage;
	}
	
	string UpgradeLavaDamage()
	{
		if(PlayerProperties.coin >= UpgradeController.CalcLavaDamagePrice())
		{
			PlayerProperties.SetCoin (UpgradeController.CalcLavaDamagePrice() * -1);
			UpgradeController.SetLavaDamage();
			LavaDamageButton();
			lavaDamageLabel.text = UpgradeController.GetLavaDamageLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughCoin";
	}
	
	/// <summary>
	/// Lava special shows the maximum text once the value reaches 90.
	/// </summary>
	public void LavaSpecialButton()
	{
		if(clickedButton == ClickedButton.lavaSpecial)
		{
			upgradeCurrentValue.text = "%" + UpgradeController.GetLavaSpecial().ToString();
			if(UpgradeController.GetLavaSpecial() >= 90)
			{
				upgradeNextValue.text = Localization.Get("MaximumTxt");
			}
			else
			{
				upgradeNextValue.text = "%" + UpgradeController.GetLavaSpecialNext().ToString();
			}
			upgradeCostValue.text = UpgradeController.CalcLavaSpecialPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("LavaTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeSpecialPowerTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.lavaSpecialDesc);
		upgradeCurrentValue.text = "%" + UpgradeController.GetLavaSpecial().ToString();
		if(UpgradeController.GetLavaSpecial() >= 90)
		{
			upgradeNextValue.text = Localization.Get("MaximumTxt");
		}
		else
		{
			upgradeNextValue.text = "%" + UpgradeController.GetLavaSpecialNext().ToString();
		}
		upgradeCostValue.text = UpgradeController.CalcLavaSpecialPrice().ToString();
		upgradeUnitIcon.spriteName = "LavaIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.lavaSpecial;
	}
	/// <summary>
	/// Lava special purchases are refused once the value reaches 100 and otherwise cost gems.
	/// </summary>
	string UpgradeLavaSpecial()
	{
		if(UpgradeController.GetLavaSpecial() >= 100)
		{
			return "maximum";
		}

		if(PlayerProperties.jewel >= UpgradeController.CalcLavaSpecialPrice())
		{
			PlayerProperties.SetJewel (UpgradeController.CalcLavaSpecialPrice() * -1);
			UpgradeController.SetLavaSpecial();
			LavaSpecialButton();
			lavaSpecialLabel.text = UpgradeController.GetLavaSpecialLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughJewel";
	}
	#endregion
	#region Spell Buttons
	
	/// <summary>
	/// Mana, paid in gems; none of the spell upgrades has a level cap checked here.
	/// </summary>
	public void ManaLevelButton()
	{
		if(clickedButton == ClickedButton.manaLevel)
		{
			upgradeCurrentValue.text = UpgradeController.GetMana().ToString();
			upgradeNextValue.text = UpgradeController.GetManaNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcManaPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("ManaTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeManaTxt");
		upgradeDescLabel.text = Localization.Get(UpgradeController.manaDesc);
		upgradeCurrentValue.text = UpgradeController.GetMana().ToString();
		upgradeNextValue.text = UpgradeController.GetManaNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcManaPrice().ToString();
		upgradeUnitIcon.spriteName = "ManaIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.manaLevel;
	}
	/// <summary>
	/// Charges gems, raises mana, refreshes the panel and then the mana level label.
	/// </summary>
	string UpgradeManaLevel()
	{
		if(PlayerProperties.jewel >= UpgradeController.CalcManaPrice())
		{
			PlayerProperties.SetJewel (UpgradeController.CalcManaPrice() * -1);
			UpgradeController.SetMana();
			ManaLevelButton();
			manaLevelLabel.text = UpgradeController.GetManaLevel().ToString();
			Debug.Log("Success");
			return "success";
		}
		else
			return "notEnoughJewel";
	}
	
	/// <summary>
	/// Fireball shows damage values, while its label on the spell tab shows the level.
	/// </summary>
	public void FireballLevelButton()
	{
		if(clickedButton == ClickedButton.fireballLevel)
		{
			upgradeCurrentValue.text = UpgradeController.GetFireballDamage().ToString();
			upgradeNextValue.text = UpgradeController.GetFireballDamageNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcFireballPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("FireballTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeFireballTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.fireballDesc);
		upgradeCurrentValue.text = UpgradeController.GetFireballDamage().ToString();
		upgradeNextValue.text = UpgradeController.GetFireballDamageNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcFireballPrice().ToString();
		upgradeUnitIcon.spriteName = "FireballIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.fireballLevel;
	}
	string UpgradeFireballLevel()
	{
		if(PlayerProperties.jewel >= UpgradeController.CalcFireballPrice())
		{
			PlayerProperties.SetJewel(UpgradeController.CalcFireballPrice() * -1);
			UpgradeController.SetFireballDamage();
			FireballLevelButton();
			fireballLevelLabel.text = UpgradeController.GetFireballLevel().ToString();
			return "success";
		}
		else
			return "notEnoughJewel";
	}
	
	
	/// <summary>
	/// Hail of arrows shows damage values and is paid in gems.
	/// </summary>
	public void HoALevelButton()
	{
		if(clickedButton == ClickedButton.HoALevel)
		{
			upgradeCurrentValue.text = UpgradeController.GetHoADamage().ToString();
			upgradeNextValue.text = UpgradeController.GetHoADamageNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcHoAPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("HoATxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeHailOfArrowsTxt");
		upgradeDescLabel.text = Localization.Get (UpgradeController.HoADesc);
		upgradeCurrentValue.text = UpgradeController.GetHoADamage().ToString();
		upgradeNextValue.text = UpgradeController.GetHoADamageNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcHoAPrice().ToString();
		upgradeUnitIcon.spriteName = "HoAIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.HoALevel;
	}
	string UpgradeHoALevel()
	{
		if(PlayerProperties.jewel >= UpgradeController.CalcHoAPrice())
		{
			PlayerProperties.SetJewel(UpgradeController.CalcHoAPrice() * -1);
			UpgradeController.SetHoADamage();
			HoALevelButton();
			HoALevelLabel.text = UpgradeController.GetHoALevel().ToString();
			return "success";
		}
		else
			return "notEnoughJewel";
	}
	
	/// <summary>
	/// Warrior values are shown as damage and health joined with a slash.
	/// </summary>
	public void WarriorLevelButton()
	{
		if(clickedButton == ClickedButton.warriorLevel)
		{
			// For example a warrior with 20 damage and 150 health shows "20/150".
			upgradeCurrentValue.text = UpgradeController.GetWarriorDamage().ToString() + "/" + UpgradeController.GetWarriorHealth().ToString();
			upgradeNextValue.text = UpgradeController.GetWarriorDamageNext().ToString() + "/" + UpgradeController.GetWarriorHealthNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcWarriorPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("WarriorTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeWarriorTxt"); 
		upgradeDescLabel.text = Localization.Get (UpgradeController.warriorDesc);
		upgradeCurrentValue.text = UpgradeController.GetWarriorDamage().ToString() + "/" + UpgradeController.GetWarriorHealth().ToString();
		upgradeNextValue.text = UpgradeController.GetWarriorDamageNext().ToString() + "/" + UpgradeController.GetWarriorHealthNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcWarriorPrice().ToString();
		upgradeUnitIcon.spriteName = "WarriorIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.warriorLevel;
	}
	string UpgradeWarriorLevel()
	{
		if(PlayerProperties.jewel >= UpgradeController.CalcWarriorPrice())
		{
			PlayerProperties.SetJewel(UpgradeController.CalcWarriorPrice() * -1);
			UpgradeController.SetWarrior();
			WarriorLevelButton();
			warriorLevelLabel.text = UpgradeController.GetWarriorLevel().ToString();
			return "success";
		}
		else
			return "notEnoughJewel";
	}
	
	
	/// <summary>
	/// The time stopper value is formatted with two decimals.
	/// </summary>
	public void TimeStopperLevelButton()
	{
		if(clickedButton == ClickedButton.timeStopperLevel)
		{
			upgradeCurrentValue.text = UpgradeController.GetTimeStopperValue().ToString("0.00");
			upgradeNextValue.text = UpgradeController.GetTimeStopperValueNext().ToString("0.00");
			upgradeCostValue.text = UpgradeController.CalcTimeStopperPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("TimeStopperTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeTimeStopperTxt"); 
		upgradeDescLabel.text = Localization.Get (UpgradeController.timeStopperDesc);
		upgradeCurrentValue.text = UpgradeController.GetTimeStopperValue().ToString("0.00");
		upgradeNextValue.text = UpgradeController.GetTimeStopperValueNext().ToString("0.00");
		upgradeCostValue.text = UpgradeController.CalcTimeStopperPrice().ToString();
		upgradeUnitIcon.spriteName = "TimeStopperIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.timeStopperLevel;
	}
	string UpgradeTimeStopperLevel()
	{
		if(PlayerProperties.jewel >= UpgradeController.CalcTimeStopperPrice())
		{
			PlayerProperties.SetJewel(UpgradeController.CalcTimeStopperPrice() * -1);
			UpgradeController.SetTimeStopper();
			TimeStopperLevelButton();
			timestopperLevelLabel.text = UpgradeController.GetTimeStopperLevel().ToString();
			return "success";
		}
		else
			return "notEnoughJewel";
	}

	/// <summary>
	/// Lightning damage, paid in gems; clickedButton uses the lightnigLevel member.
	/// </summary>
	public void LightningLevelButton()
	{
		if(clickedButton == ClickedButton.lightnigLevel)
		{
			upgradeCurrentValue.text = UpgradeController.GetLightningDamage().ToString();
			upgradeNextValue.text = UpgradeController.GetLightningDamageNext().ToString();
			upgradeCostValue.text = UpgradeController.CalcLightningPrice().ToString();
		}

		if(popups != Popups.none)
			return;

		upgradeUnitName.text = Localization.Get ("LightningTxt");
		upgradePropertiesName.text = Localization.Get ("UpgradeLightningTxt");
		upgradeDescLabel.text = Localization.Get(UpgradeController.lightningDesc);
		upgradeCurrentValue.text = UpgradeController.GetLightningDamage().ToString();
		upgradeNextValue.text = UpgradeController.GetLightningDamageNext().ToString();
		upgradeCostValue.text = UpgradeController.CalcLightningPrice().ToString();
		upgradeUnitIcon.spriteName = "LightningIcon";
		upgradeMoneyIcon.spriteName = "Gem";
		popups = Popups.upgrade;
		UpgradePanel.SetActive(true);
		clickedButton = ClickedButton.lightnigLevel;
	}
	string UpgradeLightningLevel()
	{
		if(PlayerProperties.jewel >= UpgradeController.CalcLightningPrice())
		{
			PlayerProperties.SetJewel(UpgradeController.CalcLightningPrice() * -1);
			UpgradeController.SetLightningDamage();
			LightningLevelButton();
			lightningLevelLabel.text = UpgradeController.GetLightningLevel().ToString();
			return "success";
		}
		else
			return "notEnoughJewel";
	}
	#endregion
	
	/// <summary>
	/// Closes the shared upgrade panel and clears both clickedButton and popups, so the next button
	/// tap opens a fresh panel.
	/// </summary>
	public void CloseUpgradePanel()
	{
		// During the weapon tutorial the panel cannot be closed here; the tutorial branch of
		// UpgradeButton closes it instead.
		if(weaponTutor)
			return;

		clickedButton = ClickedButton.None;
		popups = Popups.none;
		UpgradePanel.SetActive(false);
	}
	
	/// <summary>
	/// Runs the purchase for clickedButton and opens the coin or gem shortage dialog when the
	/// purchase reports it. Each case compares only against its own shortage text, so "success" and
	/// "maximum" both leave the panel open with refreshed values.
	/// </summary>
	public void UpgradeButton()
	{
		switch (clickedButton)
		{
			case ClickedButton.None:
			break;
			
			case ClickedButton.CrossbowDamage:
			// In the weapon tutorial, any result other than a coin shortage ends the panel step.
			if(UpgradeCrossbowDamage().Equals("notEnoughCoin"))
			{
				NotEnoughMoneyPanelOpen("Coin");
			}
			else if(weaponTutor)
			{
				// Popups and clickedButton are reset by hand here because CloseUpgradePanel
				// returns early while weaponTutor is true.
				clickedButton = ClickedButton.None;
				popups = Popups.none;
				UpgradePanel.transform.Find("TutorBG").gameObject.SetActive(false);
				UpgradePanel.SetActive(false);
				// The finger moves to the Next button, using the button's x and its parent's y.
				TweenPosition.Begin(tapFinger, 0.5f, new Vector3(nextButtonGO.transform.localPosition.x, nextButtonGO.transform.parent.transform.localPosition.y, 0));
				weaponTutor2.SetActive(true);
			}
			break;
			
			case ClickedButton.CrossbowRate:
			if(UpgradeCrossbowRate().Equals("notEnoughCoin"))
			{
				NotEnoughMoneyPanelOpen("Coin");
			}
			break;
			
			case ClickedButton.CrossbowSpecial:
			if(UpgradeCrossbowSpecial().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			
			case ClickedButton.CatapultDamage:
			if(UpgradeCatapultDamage().Equals("notEnoughCoin"))
			{
				NotEnoughMoneyPanelOpen("Coin");
			}
			break;
			
			case ClickedButton.CatapultRate:
			if(UpgradeCatapultRate().Equals("notEnoughCoin"))
			{
				NotEnoughMoneyPanelOpen("Coin");
			}
			break;
			
			case ClickedButton.CatapultSpecial:
			if(UpgradeCatapultSpecial().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			
			case ClickedButton.SpellTowerDamage:
			if(UpgradeSpellTowerDamage().Equals("notEnoughCoin"))
			{
				NotEnoughMoneyPanelOpen("Coin");
			}
			break;
			
			case ClickedButton.SpellTowerRate:
			if(UpgradeSpellTowerRate().Equals("notEnoughCoin"))
			{
				NotEnoughMoneyPanelOpen("Coin");
			}
			break;
			
			case ClickedButton.SpellTowerSpecial:
			if(UpgradeSpellTowerSpecial().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			
			case ClickedButton.castleHealth:
			if(UpgradeCastleHealth().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			else if(castleTutor)
			{
				// The castle tutorial closes the panel the same way and shows the weaponTutor2
				// hint.
				clickedButton = ClickedButton.None;
				popups = Popups.none;
				UpgradePanel.transform.Find("TutorBG").gameObject.SetActive(false);
				UpgradePanel.SetActive(false);
				TweenPosition.Begin(tapFinger, 0.5f, new Vector3(nextButtonGO.transform.localPosition.x, nextButtonGO.transform.parent.transform.localPosition.y, 0));
				weaponTutor2.SetActive(true);
			}
			break;
			
			case ClickedButton.towerDamage:
			if(UpgradeTowerDamage().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			case ClickedButton.towerRate:
			if(UpgradeRateDamage().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			case ClickedButton.lavaDamage:
			if(UpgradeLavaDamage().Equals("notEnoughCoin"))
			{
				NotEnoughMoneyPanelOpen("Coin");
			}
			break;
			
			case ClickedButton.lavaSpecial:
			if(UpgradeLavaSpecial().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			
			case ClickedButton.manaLevel:
			if(UpgradeManaLevel().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			case ClickedButton.fireballLevel:
			if(UpgradeFireballLevel().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			case ClickedButton.timeStopperLevel:
			if(UpgradeTimeStopperLevel().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			case ClickedButton.warriorLevel:
			if(UpgradeWarriorLevel().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;
			
			case ClickedButton.HoALevel:
			if(UpgradeHoALevel().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;

			case ClickedButton.lightnigLevel:
			if(UpgradeLightningLevel().Equals("notEnoughJewel"))
			{
				NotEnoughMoneyPanelOpen("Gem");
			}
			break;

			default:
			break;
		} 
		
		// The upgrade sound plays on every press when sound effects are on, whatever the purchase
		// result.
		if(PlayerProperties.soundEffect)
		{
			// The clip is assigned only when the AudioSource has none, so a clip set in the
			// inspector is kept.
			if(!audio.clip)
			{
				audio.clip = upgradeSFX;
			}
			audio.Play ();  
		}
	}
	#endregion
	
	#region Main Buttons
	/// <summary>
	/// Moves from the upgrade screen to the selection screen, closing any running weapon or castle
	/// tutorial first. Blocked while a dialog is open.
	/// </summary>
	public void NextButton()
	{
		if(popups != Popups.none)
			return;

		// With the tutorial still open, this advances it to page 6 after a short delay.
		if(PlayerProperties.GetTutorialStatus() == 0)
		{
			Tutor5Button();
		}

		if(weaponTutor)
		{
			weaponTutor2.SetActive(false);
			weaponTutor = false;
			tapFinger.SetActive(false);
		}
		if(castleTutor)
		{
			weaponTutor2.SetActive(false);
			castleTutor = false;
			tapFinger.SetActive(false);
		}
			
		// Weapon and spell highlights are rebuilt before the screen is shown.
		WeaponSelectionLoad();
		SpellSelectionLoad();
		enterMenu.SetActive (false);
		upgradeMenu.SetActive (false);
		ShowStageMonster();
		selectionMenu.SetActive (true);
		// Alpha is forced to 1 in case a tween faded the panel earlier.
		selectionMenu.GetComponent<UIPanel>().alpha = 1;
		// Sizing waits a moment in a coroutine so the monster widgets placed by ShowStageMonster
		// have their layout first.
		StartCoroutine(CalculateSpriteSize());
		stageMonsterPanel.SetActive(true);
		// The stored stage number is zero-based for display: a stored 0 shows ": 1".
		stageNumber.text = ": " + (PlayerProperties.stageNumber + 1).ToString();

		menuPanel = MenuPanel.selectionMenu;
	}
	
	/// <summary>
	/// Back from the selection screen goes through PlayButton to the upgrade screen; back from the
	/// upgrade screen rebuilds the entry screen.
	/// </summary>
	public void BackButton()
	{
		if(popups != Popups.none)
			return;

		if(menuPanel == MenuPanel.selectionMenu)
		{
			PlayButton();
		}
		else if(menuPanel == MenuPanel.upgradeMenu)
		{
			menuPanel = MenuPanel.enterMenu;	
			StartingSetup ();
		}
		
	}
	#endregion
	
	#region WeaponSelection
	/// <summary>
	/// Stores the weapon choice, then reloads the selection screen so the highlight follows it.
	/// </summary>
	public void CrossbowEquipButton()
	{
		PlayerProperties.SetSelectedWeapon ((int) PlayerProperties.Weapons.Crossbow);
		WeaponSelectionLoad();
	}
	
	public void CatapultEquipButton()
	{
		PlayerProperties.SetSelectedWeapon ((int) PlayerProperties.Weapons.Catapult);
		WeaponSelectionLoad();
	}
	
	public void SpellTowerEquipButton()
	{
		PlayerProperties.SetSelectedWeapon ((int) PlayerProperties.Weapons.Tower);
		WeaponSelectionLoad();
	}
	#endregion
	
	#region WeaponSelectionLoad
	/// <summary>
	/// Writes current weapon stats and spell levels into the selection screen and highlights the
	/// selected weapon's button sprites; an unknown weapon value changes no sprites.
	/// </summary>
	void WeaponSelectionLoad()
	{
		crossbowSelectDamage.text 		= UpgradeController.GetCrossbowDamage().ToString();
		crossbowSelectRate.text 		= (1/UpgradeController.GetCrossbowRate()).ToString("0.00");
		// As on the upgrade panel, a crossbow special level of 0 shows "%0" without querying the
		// value.
		if(UpgradeController.GetCrossbowSpecialLevel() == 0)
		{
			crossbowSelectSpecial.text 	= "%0";
		}
		else
		{
			crossbowSelectSpecial.text 	= "%" + UpgradeController.GetCrossbowSpecial().ToString();
		}
		
		catapultSelectDamage.text 		= UpgradeController.GetCatapultDamage().ToString();
		catapultSelectRate.text 		= (1/UpgradeController.GetCatapultRate()).ToString("0.00");
		catapultSelectSpecial.text 		= "%" + UpgradeController.GetCatapultSpecial().ToString();
		
		spellTowerSelectDamage.text 	= UpgradeController.GetSpellTowerDamage().ToString();
		spellTowerSelectRate.text 		= (1/UpgradeController.GetSpellTowerRate()).ToString("0.00");
		spellTowerSelectSpecial.text 	= "%" + UpgradeController.GetSpellTowerSpecial().ToString();
		
		fireballSelectLevel.text 		= UpgradeController.GetFireballLevel().ToString();
		HoASelectLevel.text 			= UpgradeController.GetHoALevel().ToString();
		warriorSelectLevel.text 		= UpgradeController.GetWarriorLevel().ToString();
		timeStopperSelectLevel.text 	= UpgradeController.GetTimeStopperLevel().ToString();
		lightningSelectLevel.text		= UpgradeController.GetLightningLevel().ToString();

		UIButton crossbowButton			= crossbowSelect.GetComponent<UIButton>();
		UISprite crossbowSprite			= crossbowSelect.GetComponent<UISprite>();
		UIButton catapultButton			= catapultSelect.GetComponent<UIButton>();
		UISprite catapultSprite			= catapultSelect.GetComponent<UISprite>();
		UIButton spellTowerButton		= spellTowerSelect.GetComponent<UIButton>();
		UISprite spellTowerSprite		= spellTowerSelect.GetComponent<UISprite>();

		switch (PlayerProperties.GetSelectedWeapon())
		{
			case (int) PlayerProperties.Weapons.Crossbow:		
				crossbowSprite.spriteName	= "WeaponSelectSelectedBG";
				crossbowButton.normalSprite	= "WeaponSelectSelectedBG";
				crossbowButton.pressedSprite= "WeaponSelectSelectedBG";
				catapultButton.normalSprite	= "WeaponSelectNormalBG";
				catapultButton.pressedSprite= "WeaponSelectNormalBG";
				spellTowerButton.normalSprite	= "WeaponSelectNormalBG";
				spellTowerButton.pressedSprite= "WeaponSelectNormalBG";
			break;
			
			case (int) PlayerProperties.Weapons.Catapult:	
				crossbowButton.normalSprite	= "WeaponSelectNormalBG";
				crossbowButton.pressedSprite= "WeaponSelectNormalBG";
				catapultSprite.spriteName	= "WeaponSelectSelectedBG";
				catapultButton.normalSprite	= "WeaponSelectSelectedBG";
				catapultButton.pressedSprite= "WeaponSelectSelectedBG";
				spellTowerButton.normalSprite	= "WeaponSelectNormalBG";
				spellTowerButton.pressedSprite= "WeaponSelectNormalBG";
			break;
			
			case (int) PlayerProperties.Weapons.Tower:	
				crossbowButton.normalSprite	= "WeaponSelectNormalBG";
				crossbowButton.pressedSprite= "WeaponSelectNormalBG";
				catapultButton.normalSprite	= "WeaponSelectNormalBG";
				catapultButton.pressedSprite= "WeaponSelectNormalBG";
				spellTowerSprite.spriteName	= "WeaponSelectSelectedBG";
				spellTowerButton.normalSprite	= "WeaponSelectSelectedBG";
				spellTowerButton.pressedSprite= "WeaponSelectSelectedBG";
			break;
			
			default:
			break;			
		}
	}  
	#endregion
	
	#region SpellSelection
	/// <summary>
	/// Toggles fireball (spell id 0) in the selected spell list, capped at three. Not selected with
	/// room: add it. Not selected with three chosen: the oldest entry is dropped and fireball
	/// appended. Already selected: remove it. The count label and saved selection then follow.
	/// </summary>
	public void FireballEquipButton()
	{
		if(!PlayerProperties.spells.Contains (0) && PlayerProperties.spells.Count < 3)
		{
			PlayerProperties.spells.Add (0);
			fireballSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			fireballSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else if(!PlayerProperties.spells.Contains (0) && PlayerProperties.spells.Count >= 3)
		{
			// The oldest selection is at index 0, so the list works first in, first out: with [0,
			// 1, 2] and lightning tapped the result is [1, 2, 4].
			SpellDeSelect(PlayerProperties.spells[0]);
			PlayerProperties.spells.RemoveAt(0);
			PlayerProperties.spells.Add (0);
			fireballSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			fireballSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else
		{
			PlayerProperties.spells.Remove(0);
			fireballSelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
			fireballSelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
		}

		// The label always shows the count over 3, e.g. "2/3".
		selectedSpellCount.text = PlayerProperties.spells.Count.ToString() + "/3";
		// Saves the list after every change, so the choice survives into the game scene.
		PlayerProperties.SetSelectedSpell();
	}
	
	/// <summary>
	/// Same three-way toggle as FireballEquipButton, for spell id 1.
	/// </summary>
	public void HoAEquipButton()
	{
		if(!PlayerProperties.spells.Contains (1) && PlayerProperties.spells.Count < 3)
		{
			PlayerProperties.spells.Add (1);
			HoASelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			HoASelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else if(!PlayerProperties.spells.Contains (1) && PlayerProperties.spells.Count >= 3)
		{
			SpellDeSelect(PlayerProperties.spells[0]);
			PlayerProperties.spells.RemoveAt(0);
			PlayerProperties.spells.Add (1);
			HoASelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			HoASelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else
		{
			PlayerProperties.spells.Remove(1);
			HoASelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
			HoASelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
		}

		selectedSpellCount.text = PlayerProperties.spells.Count.ToString() + "/3";
		PlayerProperties.SetSelectedSpell();
	}
	
	/// <summary>
	/// Same toggle for spell id 2.
	/// </summary>
	public void WarriorEquipButton()
	{
		if(!PlayerProperties.spells.Contains (2) && PlayerProperties.spells.Count < 3)
		{
			PlayerProperties.spells.Add (2);
			warriorSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			warriorSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else if(!PlayerProperties.spells.Contains (2) && PlayerProperties.spells.Count >= 3)
		{
			SpellDeSelect(PlayerProperties.spells[0]);
			PlayerProperties.spells.RemoveAt(0);
			PlayerProperties.spells.Add (2);
			warriorSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			warriorSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else
		{
			PlayerProperties.spells.Remove(2);
			warriorSelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
			warriorSelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
		}

		selectedSpellCount.text = PlayerProperties.spells.Count.ToString() + "/3";
		PlayerProperties.SetSelectedSpell();
	}
	
	/// <summary>
	/// Same toggle for spell id 3.
	/// </summary>
	public void TimeStopperEquipButton()
	{
		if(!PlayerProperties.spells.Contains (3) && PlayerProperties.spells.Count < 3)
		{
			PlayerProperties.spells.Add (3);
			timeStopperSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			timeStopperSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else if(!PlayerProperties.spells.Contains (3) && PlayerProperties.spells.Count >= 3)
		{
			SpellDeSelect(PlayerProperties.spells[0]);
			PlayerProperties.spells.RemoveAt(0);
			PlayerProperties.spells.Add (3);
			timeStopperSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			timeStopperSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else
		{
			PlayerProperties.spells.Remove(3);
			timeStopperSelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
			timeStopperSelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
		}

		selectedSpellCount.text = PlayerProperties.spells.Count.ToString() + "/3";
		PlayerProperties.SetSelectedSpell();
	}
	
	/// <summary>
	/// Same toggle for spell id 4.
	/// </summary>
	public void LightningEquipButton()
	{
		if(!PlayerProperties.spells.Contains (4) && PlayerProperties.spells.Count < 3)
		{
			PlayerProperties.spells.Add (4);
			lightningSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			lightningSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else if(!PlayerProperties.spells.Contains (4) && PlayerProperties.spells.Count >= 3)
		{
			SpellDeSelect(PlayerProperties.spells[0]);
			PlayerProperties.spells.RemoveAt(0);
			PlayerProperties.spells.Add (4);
			lightningSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
			lightningSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
		}
		else
		{
			PlayerProperties.spells.Remove(4);
			lightningSelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
			lightningSelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
		}
		
		selectedSpellCount.text = PlayerProperties.spells.Count.ToString() + "/3";
		PlayerProperties.SetSelectedSpell();
	}
	#endregion
	
	#region SpellSelectionLoad
	/// <summary>
	/// Highlights the buttons of the spells in PlayerProperties.spells using ids 0 to 4; buttons of
	/// spells not in the list are left as they are.
	/// </summary>
	public void SpellSelectionLoad()
	{
		// GetSelectedSpell runs before the list is read, so both the count label and the loop see
		// what it leaves in PlayerProperties.spells.
		PlayerProperties.GetSelectedSpell();
		selectedSpellCount.text = PlayerProperties.spells.Count.ToString() + "/3";
		if(PlayerProperties.spells.Count != 0)
		{
			for (int i = 0; i < PlayerProperties.spells.Count; i++) 
			{
				switch (PlayerProperties.spells[i]) 
				{
					case 0:
						fireballSelect.GetComponent<UISprite>().spriteName = "WeaponSelectSelectedBG";
						fireballSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
						fireballSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
					break;
					
					case 1:
						HoASelect.GetComponent<UISprite>().spriteName = "WeaponSelectSelectedBG";
						HoASelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
						HoASelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
						break;
					
					case 2:
						warriorSelect.GetComponent<UISprite>().spriteName = "WeaponSelectSelectedBG";
						warriorSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
						warriorSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
						break;
					
					case 3:
						timeStopperSelect.GetComponent<UISprite>().spriteName = "WeaponSelectSelectedBG";
						timeStopperSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
						timeStopperSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
						break;
					
					case 4:
						lightningSelect.GetComponent<UISprite>().spriteName = "WeaponSelectSelectedBG";
						lightningSelect.GetComponent<UIButton>().normalSprite = "WeaponSelectSelectedBG";
						lightningSelect.GetComponent<UIButton>().pressedSprite = "WeaponSelectSelectedBG";
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the button of the given spell id to its normal sprites; ids outside 0 to 4 are
	/// ignored.
	/// </summary>
	void SpellDeSelect(int spellNo)
	{
		switch (spellNo) 
		{
			case 0:
				fireballSelect.GetComponent<UISprite>().spriteName = "SpellSelectNormalBG";
				fireballSelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
				fireballSelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
			break;
			
			case 1:
				HoASelect.GetComponent<UISprite>().spriteName = "SpellSelectNormalBG";
				HoASelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
				HoASelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
				break;
			
			case 2:
				warriorSelect.GetComponent<UISprite>().spriteName = "SpellSelectNormalBG";
				warriorSelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
				warriorSelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
				break;
			
			case 3:
				timeStopperSelect.GetComponent<UISprite>().spriteName = "SpellSelectNormalBG";
				timeStopperSelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
				timeStopperSelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
				break;
			
			case 4:
				lightningSelect.GetComponent<UISprite>().spriteName = "SpellSelectNormalBG";
				lightningSelect.GetComponent<UIButton>().normalSprite = "SpellSelectNormalBG";
				lightningSelect.GetComponent<UIButton>().pressedSprite = "SpellSelectNormalBG";
				break;
			default:
				break;
		}
	}
	#endregion
	
	/// <summary>
	/// Reparents the stage's monster widgets under stageMonsterPanel and stacks them vertically. An
	/// even count uses fixed slots for the first six entries; an odd count centres the first one
	/// and places the rest in pairs above and below.
	/// </summary>
	public void ShowStageMonster()
	{

		if(monsterGUI)
			return;

		monsterGUI = true;
		GameObject mon1;
		GameObject mon2;
		GameObject mon3;

		// Even counts go to y = 55, -55, 165, -165, 275, -275 in list order; entries past the
		// sixth are not placed.
		if(WaveCalculator.instance.stageofMonsterNumber.Count%2 == 0)
		{
			for (int i = 0; i < WaveCalculator.instance.stageofMonsterNumber.Count; i++) 
			{
				if(i == 0)
				{
					mon1 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[i]];
					// World position is zeroed before reparenting, then local position and scale
					// are set under the panel.
					mon1.transform.position = Vector3.zero;
					mon1.transform.parent = stageMonsterPanel.transform;
					mon1.transform.localPosition = new Vector3(0,55,0);
					mon1.transform.localScale = Vector3.one;
				}
				else if(i == 1)
				{
					mon1 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[i]];
					mon1.transform.position = Vector3.zero;
					mon1.transform.parent = stageMonsterPanel.transform;
					mon1.transform.localPosition = new Vector3(0,-55,0);
					mon1.transform.localScale = Vector3.one;
				}
				else if(i == 2)
				{
					mon1 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[i]];
					mon1.transform.position = Vector3.zero;
					mon1.transform.parent = stageMonsterPanel.transform;
					mon1.transform.localPosition = new Vector3(0,165,0);
					mon1.transform.localScale = Vector3.one;
				}
				else if(i == 3)
				{
					mon1 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[i]];
					mon1.transform.position = Vector3.zero;
					mon1.transform.parent = stageMonsterPanel.transform;
					mon1.transform.localPosition = new Vector3(0,-165,0);
					mon1.transform.localScale = Vector3.one;
				}
				else if(i == 4)
				{
					mon1 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[i]];
					mon1.transform.position = Vector3.zero;
					mon1.transform.parent = stageMonsterPanel.transform;
					mon1.transform.localPosition = new Vector3(0,275,0);
					mon1.transform.localScale = Vector3.one;
				}
				else if(i == 5)
				{
					mon1 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[i]];
					mon1.transform.position = Vector3.zero;
					mon1.transform.parent = stageMonsterPanel.transform;
					mon1.transform.localPosition = new Vector3(0,-275,0);
					mon1.transform.localScale = Vector3.one;
				}
			}
		}
		else
		{
			// Odd count: the first monster sits at the centre.
			mon1 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[0]];
			mon1.transform.position = Vector3.zero;
			mon1.transform.parent = stageMonsterPanel.transform;
			// While the tutorial is open the centre widget's Spider sprite is dimmed to grey.
			if(PlayerProperties.GetTutorialStatus() == 0)
				mon1.transform.Find("Spider").GetComponent<tk2dAnimatedSprite>().color = new Color(0.45f,0.45f,0.45f);
			mon1.transform.localPosition = new Vector3(0,0,0);
			mon1.transform.localScale = Vector3.one;

			// Pairs fill outward 100 units at a time. With 5 monsters the loop runs for i = 0, 1,
			// 2 and places i = 0, 1: entries 1 and 2 at y = 100 and -100, entries 3 and 4 at y =
			// 200 and -200. With 1 monster nothing beyond the centre is placed.
			for (int i = 0; i < WaveCalculator.instance.stageofMonsterNumber.Count - WaveCalculator.instance.stageofMonsterNumber.Count/2; i++) 
			{
				if(i + 1 < WaveCalculator.instance.stageofMonsterNumber.Count - WaveCalculator.instance.stageofMonsterNumber.Count/2)
				{
					mon2 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[(i * 2) + 1]];
					mon2.transform.position = Vector3.zero;
					mon2.transform.parent = stageMonsterPanel.transform;
					mon2.transform.localPosition = new Vector3(0,(i + 1) * 100,0);
					mon2.transform.localScale = Vector3.one;

					mon3 = monsterUI[WaveCalculator.instance.stageofMonsterNumber[(i +1) * 2]];
					mon3.transform.position = Vector3.zero;
					mon3.transform.parent = stageMonsterPanel.transform;
					mon3.transform.localPosition = new Vector3(0,(i + 1) * -100,0);
					mon3.transform.localScale = Vector3.one;
				}
			}
		}
	}

	/// <summary>
	/// Widens each placed monster widget to the panel's width, centred on the panel, keeping the
	/// widget's own height; it follows the same index pattern as ShowStageMonster.
	/// </summary>
	IEnumerator CalculateSpriteSize()
	{
		
		// The short wait lets the newly enabled panel report its size before it is read.
		yield return new WaitForSeconds(0.02f);
		UIWidget panelSprite = stageMonsterPanel.GetComponent<UIWidget>();
		if(WaveCalculator.instance.stageofMonsterNumber.Count%2 == 0)
		{
			for (int i = 0; i < WaveCalculator.instance.stageofMonsterNumber.Count; i++) 
			{
				UIWidget monsterSprite = monsterUISprites[WaveCalculator.instance.stageofMonsterNumber[i]];
				// The rectangle starts half a panel width to the left and half the widget's height
				// below, so the widget stays centred.
				monsterSprite.SetRect(-panelSprite.localSize.x/2,-monsterSprite.localSize.y/2,panelSprite.localSize.x,monsterSprite.localSize.y);
			}
		}
		else
		{
			UIWidget monsterSprite = monsterUISprites[WaveCalculator.instance.stageofMonsterNumber[0]];
			monsterSprite.SetRect(-panelSprite.localSize.x/2,-monsterSprite.localSize.y/2,panelSprite.localSize.x,monsterSprite.localSize.y);
			for (int i = 0; i < WaveCalculator.instance.stageofMonsterNumber.Count - WaveCalculator.instance.stageofMonsterNumber.Count/2; i++) 
			{
				if(i + 1 < WaveCalculator.instance.stageofMonsterNumber.Count - WaveCalculator.instance.stageofMonsterNumber.Count/2)
				{
					UIWidget monsterSprite2 = monsterUISprites[WaveCalculator.instance.stageofMonsterNumber[(i * 2) + 1]];
					monsterSprite2.SetRect(-panelSprite.localSize.x/2,-monsterSprite2.localSize.y/2,panelSprite.localSize.x,monsterSprite2.localSize.y);
					
					UIWidget monsterSprite3 = monsterUISprites[WaveCalculator.instance.stageofMonsterNumber[(i +1) * 2]];
					monsterSprite3.SetRect(-panelSprite.localSize.x/2,-monsterSprite3.localSize.y/2,panelSprite.localSize.x,monsterSprite3.localSize.y);
				}
			}
		}
	}
	#region MonsterInfoButtons
	/// <summary>
	/// Each monster info button passes a fixed display name and the localization key of its
	/// description.
	/// </summary>
	public void SpiderInfoButton()
	{
		OpenMonsterInfoPanel("SPIDER", "SpiderInfo");
	}

	public void WolfInfoButton()
	{
		OpenMonsterInfoPanel("WOLF", "WolfInfo");
	}

	public void SnailInfoButton()
	{
		OpenMonsterInfoPanel("SNAIL", "SnailInfo");
	}

	public void BeeInfoButton()
	{
		OpenMonsterInfoPanel("BEE", "BeeInfo");
	}

	public void MinatorInfoButton()
	{
		OpenMonsterInfoPanel("MINATOR", "MinatorInfo");
	}

	public void IndianInfoButton()
	{
		OpenMonsterInfoPanel("INDIAN", "IndianInfo");
	}

	public void MotherSpiderInfoButton()
	{
		OpenMonsterInfoPanel("MOTHER SPIDER", "MotherSpiderInfo");
	}

	public void OneEyedInfoButton()
	{
		OpenMonsterInfoPanel("ONE EYED", "OneEyedInfo");
	}

	public void DragonflyManInfoButton()
	{
		OpenMonsterInfoPanel("DRAGONFLY MAN", "DragonflyManInfo");
	}

	/// <summary>
	/// Opens the monster info panel without touching popups, so the other buttons stay usable while
	/// it is open.
	/// </summary>
	void OpenMonsterInfoPanel(string monsterName, string key)
	{
		monsterInfoPanel.SetActive(true);
		monsterNameLabel.text = monsterName;
		monsterInfoLabel.text = Localization.Get (key);
	}

	public void CloseMonsterInfoPanel()
	{
		monsterInfoPanel.SetActive(false);
	}
	
	/// <summary>
	/// Any type other than "Coin" is treated as gems.
	/// </summary>
	void NotEnoughMoneyPanelOpen(string moneyType)
	{
		if(moneyType == "Coin")
		{
			moneyIcon.spriteName = "MarketCoinIcon1";
			notEnoughMoneyLabel.text = Localization.Get("NotEnoughCoinTxt");
		}
		else //moneyType == "Gem"
		{
			moneyIcon.spriteName = "MarketGemIcon1";
			notEnoughMoneyLabel.text = Localization.Get("NotEnoughGemTxt");
		}
		notEnoughMoneyPanel.SetActive(true);
		// Closing the upgrade panel resets popups to none, so popups is set to notEnough only
		// after it.
		CloseUpgradePanel();
		popups = Popups.notEnough;
	}

	/// <summary>
	/// Resets popups so the upgrade screen responds again.
	/// </summary>
	public void NotEnoughMoneyPanelClose()
	{
		notEnoughMoneyPanel.SetActive(false);
		popups = Popups.none;
	}
	#endregion

	#region Settings


	/// <summary>
	/// Flips the stored music flag and its icon, then applies the new flag to the camera's audio.
	/// </summary>
	public void MusicButton()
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

	/// <summary>
	/// Mutes the UI camera's AudioSource when music is off, so the clip keeps its position while
	/// silent.
	/// </summary>
	void MusicStatus()
	{
		if(PlayerProperties.music)
		{
			uiCamera.audio.mute = false;
		}
		else
		{
			uiCamera.audio.mute = true;
		}
	}

	/// <summary>
	/// Flips the stored sound effect flag and its icon; UpgradeButton reads the flag before playing
	/// its sound.
	/// </summary>
	public void SoundEffectButton()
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
	/// Stores the chosen language, then rebuilds the lock texts after a short delay.
	/// </summary>
	public void SaveLanguage()
	{
		PlayerProperties.SetLanguage (languageSelection.value);
		// The 0.05 second delay gives the new language time to apply before the templates are read
		// again.
		StartCoroutine(LockedTextChange(0.05f));
	}
	#endregion
	
	#region Market

	/// <summary>
	/// From the shortage dialog, closes it and opens the market tab; MarketTap works because popups
	/// is none by then.
	/// </summary>
	public void GoToMarket()
	{
		NotEnoughMoneyPanelClose();
		MarketTap();
	}

	/// <summary>
	/// Matches each store entry to a market price label by its product id; ids not listed are
	/// skipped.
	/// </summary>
	public void GetMarketPrice(List<GoogleSkuInfo> skus)
	{
		foreach(GoogleSkuInfo g in skus)
		{
			if(g.productId.Equals("df5000coin"))
			{
				item1PriceLabel.text = g.price;
			}
			else if(g.productId.Equals("df40000coin"))
			{
				item2PriceLabel.text = g.price;
			}
			else if(g.productId.Equals("df100000coin"))
			{
				item3PriceLabel.text = g.price;
			}
			else if(g.productId.Equals("df300000coin"))
			{
				item4PriceLabel.text = g.price;
			}
			else if(g.productId.Equals("df5gem"))
			{
				item5PriceLabel.text = g.price;
			}
			else if(g.productId.Equals("df50gem"))
			{
				item6PriceLabel.text = g.price;
			}
			else if(g.productId.Equals("df250gem"))
			{
				item7PriceLabel.text = g.price;
			}
			else if(g.productId.Equals("dfnoads"))
			{
				item8PriceLabel.text = g.price;
			}
		}
    }

	/// <summary>
	/// Picks the product to buy from the tapped item's GameObject name, Item1 to Item8; any other
	/// name buys nothing.
	/// </summary>
	public void BuyCoin(GameObject GO)
	{
		if (GO.name == "Item1") 
			GoogleIAB.purchaseProduct("df5000coin");
		if (GO.name == "Item2") 
			GoogleIAB.purchaseProduct("df40000coin");
		if (GO.name == "Item3") 
			GoogleIAB.purchaseProduct("df100000coin");
		if (GO.name == "Item4") 
			GoogleIAB.purchaseProduct("df300000coin");
		if (GO.name == "Item5") 
			GoogleIAB.purchaseProduct("df5gem");
		if (GO.name == "Item6") 
			GoogleIAB.purchaseProduct("df50gem");
		if (GO.name == "Item7") 
			GoogleIAB.purchaseProduct("df250gem");
		if (GO.name == "Item8") 
			GoogleIAB.purchaseProduct("dfnoads");
	}
	#endregion

	/// <summary>
	/// Marks the game scene as current, hides every menu panel, shows the loading panel and starts
	/// loading the Game scene without blocking, so Update can drive the progress bar.
	/// </summary>
	public void StartGame()
	{	
		PlayerProperties.gameScene = PlayerProperties.GameScene.InGame;

		// A tutorial still open from the menu is finished before the game loads.
		if(PlayerProperties.GetTutorialStatus() == 0 && isMainMenuTut)
		{
			CloseTutorSelection();
		} 
		enterMenu.SetActive(false);
		upgradeMenu.SetActive(false);
		UpgradePanel.SetActive(false);
		selectionMenu.SetActive(false);
		backgroundBorder.SetActive(false);
		
		loadingPanel.SetActive(true);
		asyn = Application.LoadLevelAsync ("Game");
	}

	/// <summary>
	/// Deletes all saved preferences, re-runs Awake to reload defaults and language, rebuilds the
	/// entry screen and closes settings.
	/// </summary>
	public void ResetData()
	{
		PlayerPrefs.DeleteAll();
		// Awake is called directly to repeat its start-up steps; this also reassigns instance to
		// this component.
		Awake();
		menuPanel = MenuPanel.enterMenu;
		StartingSetup();
		popups = Popups.none;
		SettingsCloseButton();
	}

	/// <summary>
	/// Starts the weapon tutorial: shows the first hint and the finger, and tweens the finger over
	/// 1 second to the crossbow damage entry.
	/// </summary>
	void StartWeaponTutorial()
	{
		weaponTutor = true;
		weaponTutor1.SetActive(true);
		tapFinger.SetActive(true);
		TweenPosition.Begin(tapFinger, 1, crossbowDamageLabel.gameObject.transform.parent.transform.parent.transform.localPosition);
	}
	/// <summary>
	/// Moves the finger to the Upgrade button in half a second.
	/// </summary>
	void WeaponTutorStep2()
	{
		TweenPosition.Begin(tapFinger, 0.5f, UpgradeButtonGO.transform.localPosition);
	}

	/// <summary>
	/// Starts the castle tutorial and points the finger at the castle tab, using the tab's x and
	/// its parent's y.
	/// </summary>
	void StartCastleTutorial()
	{
		castleTutor = true;
		castleTutor1.SetActive(true);
		tapFinger.SetActive(true);
		TweenPosition.Begin(tapFinger, 1, new Vector3(castleTap.transform.localPosition.x, castleTap.transform.parent.transform.localPosition.y, 0));
	}
	#region Tutor other crap

	/// <summary>
	/// Tutorial pages indexed by tutorialNumber; the coroutines below reach index 8, so the list
	/// needs at least nine entries.
	/// </summary>
	public List<GameObject> tutorList = new List<GameObject>();
	
	/// <summary>
	/// Fades the tutorial panel out over 0.2 seconds, while OpenTutor2 waits the same time before
	/// swapping pages.
	/// </summary>
	public void Tutor1AButton()
	{
		TweenAlpha.Begin(tutorialPanel, 0.2f, 0);
		StartCoroutine(OpenTutor2());
	}
	
	/// <summary>
	/// After the fade-out, hides the current page, switches to page 2, shows it and fades the panel
	/// back in; the following OpenTutor coroutines repeat this for pages 3 to 8.
	/// </summary>
	IEnumerator OpenTutor2()
	{
		yield return new WaitForSeconds(0.2f);
		tutorList[tutorialNumber].SetActive(false);
		tutorialNumber = 2;
		tutorList[tutorialNumber].SetActive(true);
		TweenAlpha.Begin(tutorialPanel, 0.2f, 1);
	}
	
	public void Tutor2Button()
	{
		TweenAlpha.Begin(tutorialPanel, 0.2f, 0);
		StartCoroutine(OpenTutor3());
	}
	
	IEnumerator OpenTutor3()
	{
		yield return new WaitForSeconds(0.2f);
		tutorList[tutorialNumber].SetActive(false);
		tutorialNumber = 3;
		tutorList[tutorialNumber].SetActive(true);
		TweenAlpha.Begin(tutorialPanel, 0.2f, 1);
	}
	
	public void Tutor3Button()
	{
		TweenAlpha.Begin(tutorialPanel, 0.2f, 0);
		StartCoroutine(OpenTutor4());
	}
	
	IEnumerator OpenTutor4()
	{
		yield return new WaitForSeconds(0.2f);
		tutorList[tutorialNumber].SetActive(false);
		tutorialNumber = 4;
		tutorList[tutorialNumber].SetActive(true);
		TweenAlpha.Begin(tutorialPanel, 0.2f, 1);
	}
	
	public void Tutor4Button()
	{
		TweenAlpha.Begin(tutorialPanel, 0.2f, 0);
		StartCoroutine(OpenTutor5());
	}
	
	IEnumerator OpenTutor5()
	{
		yield return new WaitForSeconds(0.2f);
		tutorList[tutorialNumber].SetActive(false);
		tutorialNumber = 5;
		tutorList[tutorialNumber].SetActive(true);
		TweenAlpha.Begin(tutorialPanel, 0.2f, 1);
	}
	
	/// <summary>
	/// Fades out and hides the current page and records the upgrade part of the tutorial as seen.
	/// </summary>
	public void CloseTutorUpgrade()
	{
		TweenAlpha.Begin(tutorialPanel, 0.2f, 0);
		tutorList[tutorialNumber].SetActive(false);
		upgradeTutor = true;
	}
	
	/// <summary>
	/// Unlike the other step buttons this starts no fade-out, so page 6 replaces the current page
	/// while the panel stays visible.
	/// </summary>
	public void Tutor5Button()
	{
		StartCoroutine(OpenTutor6());
	}
	
	IEnumerator OpenTutor6()
	{
		yield return new WaitForSeconds(0.2f);
		tutorList[tutorialNumber].SetActive(false);
		tutorialNumber = 6;
		tutorList[tutorialNumber].SetActive(true);
		TweenAlpha.Begin(tutorialPanel, 0.2f, 1);
	}
	
	public void Tutor6Button()
	{
		TweenAlpha.Begin(tutorialPanel, 0.2f, 0);
		StartCoroutine(OpenTutor7());
	}
	
	IEnumerator OpenTutor7()
	{
		yield return new WaitForSeconds(0.2f);
		tutorList[tutorialNumber].SetActive(false);
		tutorialNumber = 7;
		tutorList[tutorialNumber].SetActive(true);
		TweenAlpha.Begin(tutorialPanel, 0.2f, 1);
	}
	
	public void Tutor7Button()
	{
		TweenAlpha.Begin(tutorialPanel, 0.2f, 0);
		StartCoroutine(OpenTutor8());
	}
	
	IEnumerator OpenTutor8()
	{
		yield return new WaitForSeconds(0.2f);
		tutorList[tutorialNumber].SetActive(false);
		tutorialNumber = 8;
		tutorList[tutorialNumber].SetActive(true);
		TweenAlpha.Begin(tutorialPanel, 0.2f, 1);
	}
	
	/// <summary>
	/// Ends the tutorial: hides the current page, stores it as finished, advances the stage number
	/// and clears both tutorial flags in TutorialManager.
	/// </summary>
	public void CloseTutorSelection()
	{
		TweenAlpha.Begin(tutorialPanel, 0.2f, 0);
		tutorList[tutorialNumber].SetActive(false);
		selectionTutor = true;
		
		PlayerProperties.SetTutorialFinished();
		// The stage number is moved on here, so finishing the tutorial also counts as finishing
		// its stage.
		PlayerProperties.SetStageNumber();
		TutorialManager.instance.isTutorialStage = false;
		TutorialManager.instance.isTutorialActive = false;
	}
	#endregion
	#endregion
}
