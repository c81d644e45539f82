/*
 * Keeps the player's progress and settings (currency, experience, level, stage, tutorials, chosen
 * weapon and spells, audio, language) in static fields and persists each one as a keyed value,
 * mostly through UserPrefs. Init must run once at startup, before other code reads the fields,
 * because it loads every stored value into them. Most Get methods both return the stored value and
 * overwrite the matching field. Set methods update the field and storage together. Some Set
 * methods also refresh coin or jewel labels through the manager chosen by gameScene, or report
 * totals to GPGSManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerProperties {

    /// <summary>
    /// Tutorial and setup flags are 0 for not done and 1 for done, matching what the Set methods
    /// store.
    /// </summary>
    public static int firstSetup=0,tutorialStatus=0,weaponTutorStatus=0,castleTutorStatus=0;

    public static string playerName="Player";

    public static int playerLevel=0;

    public static int stageNumber=0;

    public static int coin=0;

    public static int jewel = 0;

    public static int xp=0;

    public static bool music=true;

    public static bool soundEffect=true;

    public enum GameScene{
        MainMenu,
        InGame,
    }

    public enum Weapons{
        Crossbow,
        Catapult,
        Tower,
    }

    public static string language="ENGLISH";

    public static int selectedWeapon=0;

    /// <summary>
    /// Selected spell ids, persisted in up to three slots named spell0 to spell2.
    /// </summary>
    public static List<int> spells=new List<int>();

    public static int stageBgNumber=0;

    public static int noAds=0;

    public static int enterCounter=0;

    public static int googleLoginCanceled = 0;

    public static int spendedJewel = 0;

    /// <summary>
    /// Picks which UI manager receives label refreshes in SetCoin and SetJewel, so scene changes
    /// must keep it current.
    /// </summary>
    public static GameScene gameScene=GameScene.MainMenu;

    /// <summary>
    /// Loads every persisted value into the static fields; the per-device key is written first, and
    /// jewel is the one currency not reloaded here.
    /// </summary>
    public static void Init(){

        SetKey();
        noAds = GetNoAds();
        // Audio defaults to on only while the first-setup flag is not 1; later launches keep
        // whatever the player chose.
        if(GetFirstSetup() == 0){
            SetMusic(true);
            SetSoundEffect(true);

            SetFirstSetup();
        }
       
        GetSelectedSpell();
        selectedWeapon=GetSelectedWeapon();

        // When no spell slot is stored, spell id 1 becomes the default and is saved at once, so
        // the next launch finds it.
        if(spells.Count<=0){
            spells.Add(1);
            SetSelectedSpell();
        }

        tutorialStatus = GetTutorialStatus();

        weaponTutorStatus = GetWeaponTutor();
        castleTutorStatus = GetCastleTutor();


        enterCounter=GetEnterCounter();
        googleLoginCanceled = GetGoogleLoginCanceled();

        playerName=GetPlayerName();

        stageNumber = GetStageNumber();

        playerLevel=GetPlayerLevel();

        stageBgNumber=GetStageBgNumber();

        coin=GetCoin();

        xp=GetExperience();

        GetMusic();

        GetSoundEffect();

        spendedJewel = UserPrefs.GetInt("spendedJewel", 0);

        // Forced to MainMenu because the game starts in the menu, so currency changes refresh
        // MainMenuManager labels.
        gameScene=GameScene.MainMenu;

    }

    /// <summary>
    /// Sets the first setup.
    /// </summary>
    public static void SetFirstSetup(){
        firstSetup=1;
        UserPrefs.SetInt("firstSetup", firstSetup);
    }

    /// <summary>
    /// Gets the first setup.
    /// </summary>
    /// <returns>The first setup.</returns>
    public static int GetFirstSetup(){
        firstSetup=UserPrefs.GetInt("firstSetup");
        return firstSetup;
    }



    /// <summary>
    /// Sets the enter counter.
    /// </summary>
    public static void SetEnterCounter(){
        // The counter wraps to zero on reaching WebSettings.rateCounter; with a rateCounter of 5
        // it runs 1, 2, 3, 4, then 0.
        enterCounter++;
        if(enterCounter>=WebSettings.rateCounter)
            enterCounter=0;


        UserPrefs.SetInt("enterCounter",enterCounter);
    }

    /// <summary>
    /// Gets the enter counter.
    /// </summary>
    /// <returns>The enter counter.</returns>
    public static int GetEnterCounter(){
        enterCounter=UserPrefs.GetInt("enterCounter", 0);
        return enterCounter;
    }

    /// <summary>
    /// Sets the rated.
    /// </summary>
    public static void SetRated(){
        UserPrefs.SetInt("rated",1);
    }

    /// <summary>
    /// Gets the rated.
    /// </summary>
    /// <returns>The rated.</returns>
    public static int GetRated(){
        return UserPrefs.GetInt("rated",0);
    }

    /// <summary>
    /// Sets the name of the player.
    /// </summary>
    /// <param name="name">Name.</param>
    public static void SetPlayerName(string name){
        playerName=name;
        UserPrefs.SetString("PlayerName",playerName);

      
    }

    /// <summary>
    /// Gets the name of the player.
    /// </summary>
    /// <returns>The player name.</returns>
    public static string GetPlayerName(){
        // Until a name has been saved, the localized "PlayerNameTxt" text is returned and cached
        // as the name.
        playerName=UserPrefs.GetString("PlayerName",Localization.Get("PlayerNameTxt"));
        return playerName;
    }

    /// <summary>
    /// Sets the stage number.
    /// </summary>
    public static void SetStageNumber(){
        // Each call advances one stage, then sends the new number to GPGSManager.
        stageNumber++;
        UserPrefs.SetInt("stageNumber",stageNumber);
        GPGSManager.instance.SubmitStage(stageNumber);

    }

    /// <summary>
    /// Gets the stage number.
    /// </summary>
    /// <returns>The stage number.</returns>
    public static int GetStageNumber(){
        stageNumber=UserPrefs.GetInt("stageNumber");
        return stageNumber;
    }

	/// <summary>
	/// Sets the player level.
	/// </summary>
	public static void SetPlayerLevel(int amount){
        // Adds to the in-memory level rather than setting it, so the field must already hold the
        // stored level from Init.
        playerLevel+=amount;
		UserPrefs.SetInt("playerLevel", playerLevel);

       
    }

    /// <summary>
    /// Gets the player level.
    /// </summary>
    /// <returns>The player level.</returns>
    public static int GetPlayerLevel() {
        playerLevel = UserPrefs.GetInt("playerLevel");
        return playerLevel;
    }

    /// <summary>
    /// Sets the music.
    /// </summary>
    /// <param name="status">If set to <c>true</c> status.</param>
    public static void SetMusic(bool status){
        music=status;

        // Audio flags are stored as 1 or 0, and the getters treat any other stored value as off.
        if(status)
            UserPrefs.SetInt("music",1);
        else
            UserPrefs.SetInt("music",0);
    }

    /// <summary>
    /// Gets the music.
    /// </summary>
    public static void GetMusic(){
        if(UserPrefs.GetInt("music")==1)
            music=true;
        else
            music=false;

    }

    /// <summary>
    /// Sets the sound effect.
    /// </summary>
    /// <param name="status">If set to <c>true</c> status.</param>
    public static void SetSoundEffect(bool status){
        soundEffect=status;
        if(status)
            UserPrefs.SetInt("soundEffect",1);
        else
           UserPrefs.SetInt("soundEffect",0);
    }

    /// <summary>
    /// Gets the sound effect.
    /// </summary>
    public static void GetSoundEffect(){
        if(UserPrefs.GetInt("soundEffect")==1)
            soundEffect=true;
        else
            soundEffect=false;
    }

    /// <summary>
    /// Sets the coin.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public static void SetCoin(int amount) {
        // Rereads the stored balance before adding, so the change applies to the persisted value
        // and not only to the field.
        coin=GetCoin();
        coin += amount;

        // A spend larger than the balance clamps to zero rather than going negative: 40 coins
        // minus 100 leaves 0.
        if(coin<=0)
            coin=0;

        UserPrefs.SetInt("coin",coin);

        if(gameScene==GameScene.MainMenu)
            MainMenuManager.instance.CoinLabelUpdate(coin);
        else if(gameScene==GameScene.InGame)
            GUIManager.instance.CoinLabelUpdate();

    }

    /// <summary>
    /// Gets the coin.
    /// </summary>
    /// <returns>The coin.</returns>
    public static int GetCoin() {
        coin = UserPrefs.GetInt("coin");
        return coin;
    }

    /// <summary>
    /// Sets the jewel.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public static void SetJewel(int amount) {
        // Unlike SetCoin, this adds to the in-memory field, which holds the stored value only
        // after GetJewel has run.
        jewel += amount;

        if(jewel<=0)
            jewel=0;

        UserPrefs.SetInt("jewel", jewel);

        if (gameScene == GameScene.MainMenu)
            MainMenuManager.instance.JewelLabelUpdate();
        else if (gameScene == GameScene.InGame)
            GUIManager.instance.JewelLabelUpdate();

        // A negative amount counts as spending: -30 adds 30 to spendedJewel, saves it, and adds 30
        // to both GPGSManager counters.
        if(amount<0){
            amount*=-1;
            spendedJewel += amount;
            UserPrefs.SetInt("spendedJewel",spendedJewel);
            GPGSManager.instance.IncrementLuxury(amount);
            GPGSManager.instance.IncrementWealth(amount);
        }
           
    }

    public static int GetJewel()
    {
        jewel = UserPrefs.GetInt("jewel", 0);
        return jewel;
    }

    /// <summary>
    /// Sets the experience.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public static void SetExperience(int amount){
        xp+=amount;

        // The threshold is level times 100, and at most one level is gained per call: at level 2
        // with 150 xp, adding 80 gives 230, which passes 200, leaving 30 xp at level 3.
        if(xp>=GetNextLevelExperience()){
            xp-=GetNextLevelExperience();
            SetPlayerLevel(1);
        }

        UserPrefs.SetInt("experience",xp);
    }

    /// <summary>
    /// Gets the experience.
    /// </summary>
    /// <returns>The experience.</returns>
    public static int GetExperience(){
        xp=UserPrefs.GetInt("experience");
        return xp;
    }

    /// <summary>
    /// Gets the next level experience.
    /// </summary>
    /// <returns>The next level experience.</returns>
    public static int GetNextLevelExperience(){ 
        // Reads the level from storage, so at level 0 the threshold is 0 and any gain raises the
        // level to 1.
        return GetPlayerLevel()*100;
    }

    /// <summary>
    /// Sets the selected weapon.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public static void SetSelectedWeapon(int amount){
        selectedWeapon=amount;
        UserPrefs.SetInt("selectedWeapon",selectedWeapon);
    }

    /// <summary>
    /// Gets the selected weapon.
    /// </summary>
    /// <returns>The selected weapon.</returns>
    public static int GetSelectedWeapon() {
        selectedWeapon=UserPrefs.GetInt("selectedWeapon");
        return selectedWeapon;
    }

    /// <summary>
    /// Sets the selected spell.
    /// </summary>
    public static void SetSelectedSpell(){

        // All three slots are deleted first, so a shorter list leaves no stale spell ids behind.
        for(int i=0;i<3;i++){
            UserPrefs.DeleteKey("spell"+i);
        }

        for(int i=0;i<spells.Count;i++){
           
            UserPrefs.SetInt("spell"+i.ToString(),spells[i]);
        }
    }

    /// <summary>
    /// Gets the selected spell.
    /// </summary>
    public static void GetSelectedSpell(){
        spells.Clear();

        // Missing slots are skipped, so spell ids move to the front of the list in slot order.
        for(int i=0;i<3;i++){
            if(UserPrefs.Exist("spell"+i)){
                spells.Add(UserPrefs.GetInt("spell"+i));
            }
        }
    }

    public static void SetStageBgNumber(int value){
        stageBgNumber=value;
        UserPrefs.SetInt("stageBgNumber",stageBgNumber);
    }

    public static int GetStageBgNumber(){
        stageBgNumber=UserPrefs.GetInt("stageBgNumber");
        return stageBgNumber;
    }

    /// <summary>
    /// Returns 0 while the key is absent, meaning the tutorial has not been finished.
    /// </summary>
    public static int GetTutorialStatus(){
        if (UserPrefs.Exist("tutorial"))
        {
            return tutorialStatus = UserPrefs.GetInt("tutorial");
        }
        else {
            return tutorialStatus = 0;
        }
        
    }

    public static void SetTutorialFinished(){
        tutorialStatus=1;
        UserPrefs.SetInt("tutorial",tutorialStatus);
    }

    public static int GetWeaponTutor(){
        if (UserPrefs.Exist("weaponTutor"))
        {
            return weaponTutorStatus = UserPrefs.GetInt("weaponTutor");
        }
        else
        {
            return weaponTutorStatus = 0;
        }
    }

    public static void SetWeaponTutor(){
        weaponTutorStatus = 1;
        UserPrefs.SetInt("weaponTutor", weaponTutorStatus);
    }

    public static int GetCastleTutor()
    {
        if (UserPrefs.Exist("castleTutor"))
        {
            return castleTutorStatus = UserPrefs.GetInt("castleTutor");
        }
        else
        {
            return castleTutorStatus = 0;
        }
    }

    /// <summary>
    /// Sets the castle tutor as done.
    /// </summary>
    public static void SetCastleTutor()
    {
        castleTutorStatus = 1;
        UserPrefs.SetInt("castleTutor", castleTutorStatus);
    }



    public static void SetLanguage(string currentLanguage){
        language = currentLanguage;

        // Language is stored through Unity PlayerPrefs directly, not UserPrefs.
        UnityEngine.PlayerPrefs.SetString("language", language);
    }

    public static string GetLanguage(){

        if (PlayerPrefs.HasKey("language"))
        {
            return language = UnityEngine.PlayerPrefs.GetString("language");
        }
        else{
            // With nothing saved, the device language chooses a display name. Simplified Chinese
            // maps to ENGLISH, and any unlisted language keeps the current field, which starts as
            // "ENGLISH". The value is cached but not saved, so the check repeats until SetLanguage
            // runs.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    return language = "ENGLISH";

                case SystemLanguage.Turkish:
                    return language = "TÜRKÇE";
                   
                case SystemLanguage.Portuguese:
                    return language = "PORTUGUÊS";

                case SystemLanguage.Russian:
                    return language = "РУССКИЙ";

                case SystemLanguage.French:
                    return language = "FRANÇAIS";

                case SystemLanguage.German:
                    return language = "DEUTSCH";

                case SystemLanguage.Italian:
                    return language = "ITALIANO";

                case SystemLanguage.Spanish:
                    return language = "ESPAÑOL";

                case SystemLanguage.ChineseSimplified:
                    return language = "ENGLISH";

                default:
                    return language;
            }
        }

      
    }

    public static void SetNoAds(){
        UserPrefs.SetInt("noAds",1);
        noAds=1;
    }

    public static int GetNoAds(){

        // Both branches yield the stored value, or 0 when no purchase flag exists.
        if (UserPrefs.Exist("noAds")){
            return noAds= UserPrefs.GetInt("noAds");
        }
        else {
            return noAds= UserPrefs.GetInt("noAds",0);
        }
       
    }

    public static void SetMonsterKill(){
        // Adds one to the persisted total and sends the new total to GPGSManager; no static field
        // caches it.
        int kill=GetMonsterKill()+1;

        UserPrefs.SetInt("totalMonsterKill",kill);
        GPGSManager.instance.SubmitTotalKills(kill);
    }

    public static int GetMonsterKill(){
       return UserPrefs.GetInt("totalMonsterKill", 0);
    }

    public static void SetBossKill()
    {
        // Boss kills are counted in storage, while GPGSManager is told only to increment, not
        // given the total.
        int kill = GetBossKill() + 1;

        UserPrefs.SetInt("totalBossKill", kill);
        GPGSManager.instance.IncrementHeadhunter();
    }

    public static int GetBossKill()
    {
        return UserPrefs.GetInt("totalBossKill", 0);
    }

    public static void SetGoogleLoginCanceled(){
        UserPrefs.SetInt("googleLogin", 1);
    }

    public static int GetGoogleLoginCanceled(){
        return UserPrefs.GetInt("googleLogin", 0);
    }

    /// <summary>
    /// Writes a string to Unity PlayerPrefs made from a fixed prefix and
    /// SystemInfo.deviceUniqueIdentifier, only when the key is absent, so the first value written
    /// on a device is kept.
    /// </summary>
    private static void SetKey(){

        if (!UnityEngine.PlayerPrefs.HasKey("solnozo"))
        {
            UnityEngine.PlayerPrefs.SetString("solnozo", "solnozo" + SystemInfo.deviceUniqueIdentifier.ToString());
        }

    }
}
