/*
 * Keeps one persistent manager for Google Play Games Services and Google Analytics across scene
 * loads. On start it begins an analytics session and initialises Play Games Services. It then
 * schedules a sign-in when the player is signed out, has not cancelled a Google login and
 * isSignedInThisSec is false. Its remaining methods are thin wrappers that show achievements and
 * leaderboards, unlock or increment achievements and submit leaderboard scores by ID.
 */
using UnityEngine;

public class GPGSManager : MonoBehaviour {
    public static GPGSManager instance;
    public GoogleAnalyticsV3 googleAnalytics;
    public bool isSignedInThisSec;
    private bool isCreated;

    void Awake()
    {
        // A second copy created by reloading a scene destroys its own game object, so instance
        // keeps pointing at the first one.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

	// Use this for initialization
	void Start ()
    {
        if (!isCreated)
        {
            // isCreated ensures this object is marked as surviving scene loads only once.
            DontDestroyOnLoad(gameObject);
            isCreated = true;
        }

        googleAnalytics = GetComponent<GoogleAnalyticsV3>();
        googleAnalytics.StartSession();

        PlayGameServices.enableDebugLog(true);
        PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);

        if (!(PlayGameServices.isSignedIn()) && PlayerProperties.googleLoginCanceled == 0 && !isSignedInThisSec)
        {
            // The sign-in call is delayed by 0.1 s instead of running inside Start.
            Invoke("Authenticate", 0.1f);
        }

    }

    void Authenticate()
    {
        PlayGameServices.authenticate(); // Login..
    }

    //ACHIVEMENTS & LEADERBOARD
    public void ShowAchievements()
    {
        // When signed out, this shows the main menu's loading view, starts sign-in and sets
        // achievementClicked. showAchievements below is still called straight away.
        if (!PlayGameServices.isSignedIn())
        {
            MainMenuManager.instance.OpenGoogleLoading();
            PlayGameServices.authenticate();
            MainMenuManager.instance.achievementClicked = true;
        }

        PlayGameServices.showAchievements();
    }

    public void ShowLeaderBoards()
    {
        // Same flow as ShowAchievements, but it sets leaderboardClicked instead.
        if(!PlayGameServices.isSignedIn())
        {
            PlayGameServices.authenticate();
            MainMenuManager.instance.OpenGoogleLoading();
            MainMenuManager.instance.leaderboardClicked = true;
        }

        PlayGameServices.showLeaderboards();
    }
    
    //achievement methods
    public void IncrementTheWarmUp(int value)
    {
        // Incremental achievements add the given step count, while unlock methods grant an
        // achievement outright.
        PlayGameServices.incrementAchievement("ACHIEVEMENT_THE_WARM_UP_ID", value);
    }

    public void UnlockAdventurer()
    {
        PlayGameServices.unlockAchievement("ACHIEVEMENT_ADVENTURER_ID", true);
    }

    public void UnlockTheQueenIsDead()
    {
        PlayGameServices.unlockAchievement("ACHIEVEMENT_THE_QUEEN_IS_DEAD_ID", true);
    }

    public void IncrementLuxury(int value)
    {
        PlayGameServices.incrementAchievement("ACHIEVEMENT_LUXURY_ID", value);
    }

    public void UnlockEyeForAnEye()
    {
        PlayGameServices.unlockAchievement("ACHIEVEMENT_EYE_FOR_AN_EYE_ID", true);
    }

    public void IncrementSlayer(int value)
    {
        PlayGameServices.incrementAchievement("ACHIEVEMENT_SLAYER_ID", value);
    }

    public void IncrementWealth(int value)
    {
        PlayGameServices.incrementAchievement("ACHIEVEMENT_WEALTH_ID", value);
    }

    public void UnlockNewSheriffInTown()
    {
        PlayGameServices.unlockAchievement("ACHIEVEMENT_NEW_SHERIFF_IN_TOWN_ID", true);
    }

    public void IncrementHeadhunter()
    {
        // Adds one step each time it is called.
        PlayGameServices.incrementAchievement("ACHIEVEMENT_HEADHUNTER_ID", 1);
    }

    public void UnlockMilestone()
    {
        PlayGameServices.unlockAchievement("ACHIEVEMENT_MILESTONE_ID", true);
    }

    //leaderboard methods
    public void SubmitTotalKills(int value)
    {
        // Scores are submitted with an empty tag string.
        PlayGameServices.submitScore("LEADERBOARD_TOTAL_KILLS_ID", value, "");
    }

    public void SubmitStage(int value)
    {
        PlayGameServices.submitScore("LEADERBOARD_STAGE_ID", value, "");
    }
}
