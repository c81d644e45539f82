/*
 * Keeps the player's upgrade stats for the castle, towers, crossbow, catapult, spell tower, mana
 * and spells, persisted through UserPrefs under fixed string keys. Each stat follows one pattern:
 * a GetX reader returns the stored value or a hard-coded default, GetXNext previews the value
 * after one more upgrade using the same formula as the setter, GetXLevel returns the stored level,
 * and a Calc method prices the next upgrade from that level. A SetX call applies one upgrade by
 * reading the stored value and level, writing both back, sometimes flagging a tutorial in
 * PlayerProperties, and then logging an analytics event. The static fields only hold the last
 * computed values, while every reader returns what is stored in the prefs.
 */
using UnityEngine;

/// <summary>
/// Holds no instance state; every method is static and reads or writes the shared prefs directly.
/// </summary>
public static class UpgradeController{
	#region variables

	#region castle health
	/// <summary>
	/// No getter reads these initializers. GetCastleHealth falls back to its own default of 100,
	/// and several stats use defaults that differ from their fields: tower rate 1.18, lava special
	/// 30, catapult damage 45, catapult rate 1.182, spell tower rate 1.182 and spell tower special
	/// 40.
	/// </summary>
	private static int castleHealth = 100;
	/// <summary>
	/// Scale fields are the fixed amount added per upgrade, or subtracted for the rate stats.
	/// </summary>
	private static int castleHealthScale = 10;
	private static int castleHealthLevel = 1;
	/// <summary>
	/// Price fields are multiplied by the current level, so cost grows linearly: castle health
	/// costs 3 at level 1 and 12 at level 4.
	/// </summary>
	private static readonly int castleHealthPrice = 3;
	/// <summary>
	/// The Desc strings are public and are not used by any method in this class.
	/// </summary>
	public static string castleHealthDesc = "CastleDesc";
	#endregion

	#region tower damage
	private static int towerDamage = 10;
	private static int towerDamageScale = 5;
	private static int towerDamageLevel = 1;
	private static readonly int towerDamagePrice = 2;
	public static string towerDamageDesc = "TowerDamageDesc";
	#endregion

	#region tower rate
	private static float towerRate = 1.2f;
	private static float towerRateScale = 0.02f;
	private static int towerRateLevel = 1;
	private static readonly int towerRatePrice = 2;
	public static string towerRateDesc = "TowerRateDesc";
	#endregion

	#region lava damage
	private static int lavaDamage = 8;
	private static int lavaDamageScale = 4;
	private static int lavaDamageLevel = 1;
	/// <summary>
	/// At 500 per level, lava damage costs 500 at level 1 and 2500 at level 5.
	/// </summary>
	private static readonly int lavaDamagePrice = 500;
	public static string lavaDamageDesc = "LavaDamageDesc";
	#endregion

	#region lava special
	private static float lavaSpecial = 15f;
	private static float lavaSpecialScale = 3f;
	private static int lavaSpecialLevel = 1;
	private static readonly int lavaSpecialPrice = 2;
	public static string lavaSpecialDesc = "LavalSpecialDesc";
	#endregion

	#region crossbow damage
	private static int crossbowDamage = 20;
	private static int crossbowDamageScale = 2;
	private static int crossbowDamageLevel = 1;
	private static readonly int crossbowDamagePrice = 200;
	public static string crossbowDamageDesc = "CrossbowDamageDesc";
	#endregion

	#region crossbow rate
	private static float crossbowRate = 0.7f;
	private static float crossbowRateScale = 0.018f;
	private static int crossbowRateLevel = 1;
	private static readonly int crossbowRatePrice = 200;
	public static string crossbowRateDesc = "CrossbowRateDesc";
	#endregion

	#region crossbow special
	/// <summary>
	/// This field has no initializer, so it starts at 0. That matches GetCrossbowSpecialLevel's
	/// default of 0 rather than the 1 used by every other level.
	/// </summary>
	private static int crossbowSpecialLevel;
	private static float crossbowSpecial = 15f;
	private static float crossbowSpecialScale = 5f;
	private static readonly int crossbowSpecialPrice = 3;
	public static string crossbowSpecialDesc = "CrossbowSpecialDesc";
	#endregion

	#region catapult damage
	private static int catapultDamage = 50;
	private static int catapultDamageLevel = 1;
	private static int catapultDamageScale = 4;
	private static readonly int catapultDamagePrice = 300;
	public static string catapultDamageDesc = "CatapultDamageDesc";
	#endregion

	#region catapult rate
	private static float catapultRate = 1.2f;
	private static float catapultRateScale = 0.018f;
	private static int catapultRateLevel = 1;
	private static readonly int catapultRatePrice = 300;
	public static string catapultRateDesc = "CatapultRateDesc";
	#endregion

	#region catapult special
	private static float catapultSpecial = 5f;
	private static float catapultSpecialScale = 5f;
	private static int catapultSpecialLevel = 1;
	private static readonly int catapultSpecialPrice = 3;
	public static string catapultSpecialDesc = "CatapultSpecialDesc";
	#endregion

	#region spelltower damage
	private static int spellTowerDamage = 70;
	private static int spellTowerDamageScale = 6;
	private static int spellTowerDamageLevel = 1;
	private static readonly int spellTowerDamagePrice = 400;
	public static string spellTowerDamageDesc = "SpellTowerDamageDesc";
	#endregion

	#region spelltower rate
	public static float spellTowerRate = 1.2f;
	public static float spellTowerRateScale = 0.018f;
	public static int spellTowerRateLevel = 1;
	private static readonly int spellTowerRatePrice = 400;
	public static string spellTowerRateDesc = "SpellTowerRateDesc";
	#endregion

	#region spelltower special
	private static float spellTowerSpecial = 20f;
	private static float spellTowerSpecialScale = 5f;
	private static int spellTowerSpecialLevel = 1;
	private static readonly int spellTowerSpecialPrice = 4;
	public static string spellTowerSpecialDesc = "SpellTowerSpecialDesc";
	#endregion

	#region mana
	private static int mana = 100;
	private static int manaScale = 10;
	private static int manaLevel = 1;
	private static int manaPrice = 2;
	public static string manaDesc = "ManaDesc";
	#endregion

	#region fireball damage
	private static int fireballDamage = 50;
	private static int fireballScale = 10;
	private static int fireballLevel = 1;
	private static int fireballPrice = 2;
	public static string fireballDesc = "FireballDesc";
	#endregion

	#region hail of arrows
	private static int HoADamage = 20;
	private static int HoAScale = 5;
	private static int HoALevel = 1;
	private static int HoAPrice = 3;
	public static string HoADesc = "HoADesc";
	#endregion

	#region lightning damage
	private static int lightningDamage = 50;
	private static int lightningScale = 5;
	private static int lightningLevel = 1;
	private static int lightningPrice = 2;
	public static string lightningDesc = "LightningDesc";
	#endregion

	#region warrior damage
	private static int warriorDamage = 15;
	/// <summary>
	/// Warrior damage and health rise together under one shared level and one price.
	/// </summary>
	private static int warriorHealth = 20;
	private static int warriorDamageScale = 2;
	private static int warriorHealthScale = 5;
	private static int warriorLevel = 1;
	private static int warriorPrice = 3;
	public static string warriorDesc = "WarriorDesc";
	#endregion

	#region timestopper
	private static float timeStopperValue = 2f;
	private static float timeStopperScale = 0.25f;
	private static int timeStopperLevel = 1;
	private static int timeStopperPrice = 3;
	public static string timeStopperDesc = "TimeStopperDesc";
	#endregion

	#endregion

	#region castle method
	/// <summary>
	/// Adds a flat 10 per upgrade with no level bonus, so 100 at level 1 becomes 110 at level 2.
	/// Nothing here checks or deducts the price from CalcCastleHealthPrice.
	/// </summary>
	public static void SetCastleHealth(){
		castleHealth = GetCastleHealth() + castleHealthScale;
		castleHealthLevel = GetCastleHealthLevel() + 1;

		// Value and level are both written before the tutorial and analytics steps, so they are
		// stored even if a later step throws.
		UserPrefs.SetInt("castleHealth", castleHealth);
		UserPrefs.SetInt("castleHealthLevel", castleHealthLevel);

		// Marks the castle tutorial only while its status is still 0. The castle, mana, fireball,
		// hail of arrows, lightning, warrior and timestopper upgrades all share this check.
		if(PlayerProperties.castleTutorStatus == 0){
			PlayerProperties.SetCastleTutor();
		}

		// Logs an Upgrade event whose action names the stat and whose label is the new value as
		// text.
		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Castle").SetEventLabel(castleHealth.ToString()));
	}

	public static int GetCastleHealth(){
		return UserPrefs.GetInt("castleHealth", 100);
	}

	/// <summary>
	/// Previews the value SetCastleHealth would store with the same formula, so the two must be
	/// changed together.
	/// </summary>
	public static int GetCastleHealthNext(){
		return GetCastleHealth() + castleHealthScale;
	}

	public static int GetCastleHealthLevel(){
		return UserPrefs.GetInt("castleHealthLevel", 1);
	}

	/// <summary>
	/// The next upgrade costs the current level times 3.
	/// </summary>
	public static int CalcCastleHealthPrice(){
		return GetCastleHealthLevel() * castleHealthPrice;
	}
	#endregion

	#region tower method
	/// <summary>
	/// Damage grows by the scale plus one extra point per full five levels, using integer division
	/// of the pre-upgrade level. At level 1, 10 becomes 15; each upgrade from level 5 to 9 adds 6,
	/// and from level 10 each adds 7.
	/// </summary>
	public static void SetTowerDamage(){
		towerDamage = GetTowerDamage() + towerDamageScale + (GetTowerDamageLevel() / 5);
		towerDamageLevel = GetTowerDamageLevel() + 1;

		UserPrefs.SetInt("towerDamage", towerDamage);
		UserPrefs.SetInt("towerDamageLevel", towerDamageLevel);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Tower Damage").SetEventLabel(towerDamage.ToString()));
	}

	public static int GetTowerDamage(){	
		return UserPrefs.GetInt("towerDamage", 10);
	}

	/// <summary>
	/// Must mirror the formula in SetTowerDamage so the preview matches the applied upgrade.
	/// </summary>
	public static int GetTowerDamageNext(){
		return GetTowerDamage() + towerDamageScale + (GetTowerDamageLevel() / 5);
	}

	public static int GetTowerDamageLevel(){
		return UserPrefs.GetInt("towerDamageLevel", 1);
	}

	public static int CalcTowerDamagePrice(){
		return GetTowerDamageLevel() * towerDamagePrice;
	}

	/// <summary>
	/// Rate values go down by the scale on each upgrade: the default 1.18 becomes 1.16, then 1.14.
	/// Float subtraction can leave small rounding residue in the stored value.
	/// </summary>
	public static void SetTowerRate(){
		towerRate = GetTowerRate() - towerRateScale;
		towerRateLevel = GetTowerRateLevel() + 1;
		
		UserPrefs.SetFloat("towerRate", towerRate);
		UserPrefs.SetInt("towerRateLevel", towerRateLevel);

		// Rate labels are formatted to two decimals, so a stored 1.1599999 is logged as "1.16".
		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Tower Rate").SetEventLabel(towerRate.ToString("0.00")));
	}

	public static float GetTowerRate(){	
		return UserPrefs.GetFloat("towerRate", 1.18f);
	}
	
	public static float GetTowerRateNext(){
		return GetTowerRate() - towerRateScale;
	}
	
	public static int GetTowerRateLevel(){
		return UserPrefs.GetInt("towerRateLevel", 1);
	}

	public static int CalcTowerRatePrice(){
		return GetTowerRateLevel() * towerRatePrice;
	}

	#endregion

	#region lava method
	/// <summary>
	/// Follows the same bonus pattern as tower damage: 8 becomes 12 at level 1, and from level 5
	/// each upgrade adds 5.
	/// </summary>
	public static void SetLavaDamage(){
		lavaDamage = GetLavaDamage() + lavaDamageScale + (GetLavaDamageLevel() / 5);
		lavaDamageLevel = GetLavaDamageLevel() + 1;
		
		UserPrefs.SetInt("lavaDamage", lavaDamage);
		UserPrefs.SetInt("lavaDamageLevel", lavaDamageLevel);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Lava Damage").SetEventLabel(lavaDamage.ToString()));
	}

	public static int GetLavaDamage(){	
		return UserPrefs.GetInt("lavaDamage", 8);
	}

	public static int GetLavaDamageNext(){
		return GetLavaDamage() + lavaDamageScale + (GetLavaDamageLevel() / 5);
	}

	public static int GetLavaDamageLevel(){
		return UserPrefs.GetInt("lavaDamageLevel", 1);
	}

	public static int CalcLavaDamagePrice(){
		return GetLavaDamageLevel() * lavaDamagePrice;
	}

	/// <summary>
	/// Adds a flat 3 per level with no level bonus, so the default 30 becomes 33.
	/// </summary>
	public static void SetLavaSpecial(){
		lavaSpecial = GetLavaSpecial() + lavaSpecialScale;
		lavaSpecialLevel = GetLavaSpecialLevel() + 1;
		
		UserPrefs.SetFloat("lavaSpecial", lavaSpecial);
		UserPrefs.SetInt("lavaSpecialLevel", lavaSpecialLevel);

		// Uses an unformatted float ToString, unlike the two-decimal rate labels.
		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Lava Special").SetEventLabel(lavaSpecial.ToString()));
	}
	
	public static float GetLavaSpecial(){	
		return UserPrefs.GetFloat("lavaSpecial", 30f);
	}
	
	public static float GetLavaSpecialNext(){
		return GetLavaSpecial() + lavaSpecialScale;
	}
	
	public static int GetLavaSpecialLevel(){
		return UserPrefs.GetInt("lavaSpecialLevel", 1);
	}

	public static int CalcLavaSpecialPrice(){
		return GetLavaSpecialLevel() * lavaSpecialPrice;
	}

	#endregion

	#region crossbow method
	/// <summary>
	/// The level is assigned before the damage here, but the bonus still uses the pre-upgrade
	/// level. GetCrossbowDamageLevel reads the prefs, which are not written until below. So 20 at
	/// level 1 becomes 22, and at level 5 an upgrade adds 3.
	/// </summary>
	public static void SetCrossbowDamage(){
		crossbowDamageLevel = GetCrossbowDamageLevel() + 1;
		crossbowDamage = GetCrossbowDamage() + crossbowDamageScale + (GetCrossbowDamageLevel() / 5);

		UserPrefs.SetInt("crossbowDamage", crossbowDamage);
		UserPrefs.SetInt("crossbowDamageLevel", crossbowDamageLevel);

		// Crossbow damage, rate and special upgrades share the weapon tutorial check, which runs
		// only while its status is 0.
		if(PlayerProperties.weaponTutorStatus == 0){
			PlayerProperties.SetWeaponTutor();
		}

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Crossbow Damage").SetEventLabel(crossbowDamage.ToString()));
	}

	/// <summary>
	/// Also refreshes the static field with the stored value, unlike most readers.
	/// </summary>
	public static int GetCrossbowDamage(){
		crossbowDamage = UserPrefs.GetInt("crossbowDamage", 20);
		return crossbowDamage;
	}

	public static int GetCrossbowDamageNext(){
		return GetCrossbowDamage() + crossbowDamageScale + (GetCrossbowDamageLevel() / 5);
	}

	public static int GetCrossbowDamageLevel(){
		return UserPrefs.GetInt("crossbowDamageLevel", 1);
	}

	public static int CalcCrossbowDamagePrice(){
		return GetCrossbowDamageLevel() * crossbowDamagePrice;
	}

	public static void SetCrossbowRate(){
		// Crossbow rate starts at 0.7 and drops 0.018 per upgrade, so it is 0.682 after the first.
		crossbowRate = GetCrossbowRate() - crossbowRateScale;
		crossbowRateLevel = GetCrossbowRateLevel() + 1;
		
		UserPrefs.SetFloat("crossbowRate", crossbowRate);
		UserPrefs.SetInt("crossbowRateLevel", crossbowRateLevel);

		if(PlayerProperties.weaponTutorStatus == 0){
			PlayerProperties.SetWeaponTutor();
		}

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Crossbow Rate").SetEventLabel(crossbowRate.ToString("0.00")));
	}

	public static float GetCrossbowRate(){	
		crossbowRate = UserPrefs.GetFloat("crossbowRate", 0.7f);
		return crossbowRate;
	}

	public static float GetCrossbowRateNext(){
		return GetCrossbowRate() - crossbowRateScale;
	}

	public static int GetCrossbowRateLevel(){
		return UserPrefs.GetInt("crossbowRateLevel", 1);
	}

	public static int CalcCrossbowRatePrice(){
		return GetCrossbowRateLevel() * crossbowRatePrice;
	}

	/// <summary>
	/// Adds 5 per upgrade, so 15 becomes 20.
	/// </summary>
	public static void SetCrossbowSpecial(){
		crossbowSpecial = GetCrossbowSpecial() + crossbowSpecialScale;
		crossbowSpecialLevel = GetCrossbowSpecialLevel() + 1;

		UserPrefs.SetFloat("crossbowSpecial", crossbowSpecial);
		UserPrefs.SetInt("crossbowSpecialLevel", crossbowSpecialLevel);

		if(PlayerProperties.weaponTutorStatus == 0){
			PlayerProperties.SetWeaponTutor();
		}

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Crossbow Special").SetEventLabel(crossbowSpecial.ToString()));
	}
	
	public static float GetCrossbowSpecial(){	
		crossbowSpecial = UserPrefs.GetFloat("crossbowSpecial", 15f);
		return crossbowSpecial;
	}

	public static float GetCrossbowSpecialNext(){
		return GetCrossbowSpecial() + crossbowSpecialScale;
	}

	/// <summary>
	/// Defaults to 0, so a new player reports level 0 here while every other stat reports 1.
	/// </summary>
	public static int GetCrossbowSpecialLevel(){
		crossbowSpecialLevel = UserPrefs.GetInt("crossbowSpecialLevel", 0);
		return crossbowSpecialLevel;
	}

	/// <summary>
	/// Adds one to the 0-based level so the first upgrade costs 3. Level 0 costs 3 and level 2
	/// costs 9.
	/// </summary>
	public static int CalcCrossbowSpecialPrice(){
		return (GetCrossbowSpecialLevel() + 1) * crossbowSpecialPrice;
	}
	#endregion

	#region catapult method
	/// <summary>
	/// As with the crossbow, the earlier level assignment does not change the bonus, which reads
	/// the stored level. The default 45 becomes 49 at level 1.
	/// </summary>
	public static void SetCatapultDamage(){
		catapultDamageLevel = GetCatapultDamageLevel() + 1;
		catapultDamage = GetCatapultDamage() + catapultDamageScale + (GetCatapultDamageLevel() / 5);
		
		UserPrefs.SetInt("catapultDamage", catapultDamage);
		UserPrefs.SetInt("catapultDamageLevel", catapultDamageLevel);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Catapult Damage").SetEventLabel(catapultDamage.ToString()));
	}
	
	public static int GetCatapultDamage(){
		catapultDamage = UserPrefs.GetInt("catapultDamage", 45);
		return catapultDamage;
	}
	
	public static int GetCatapultDamageNext(){
		return GetCatapultDamage() + catapultDamageScale + (GetCatapultDamageLevel() / 5);
	}
	
	public static int GetCatapultDamageLevel(){
		return UserPrefs.GetInt("catapultDamageLevel", 1);
	}
	
	/// <summary>
	/// Catapult prices add a fixed 500 to the level times 300: 800 at level 1 and 1100 at level 2.
	/// </summary>
	public static int CalcCatapultDamagePrice(){
		return 500 + (GetCatapultDamageLevel() * catapultDamagePrice);
	}
	
	public static void SetCatapultRate(){
		// Drops 0.018 per upgrade from the default 1.182, giving 1.164 after the first.
		catapultRate = GetCatapultRate() - catapultRateScale;
		catapultRateLevel = GetCatapultRateLevel() + 1;
		
		UserPrefs.SetFloat("catapultRate", catapultRate);
		UserPrefs.SetInt("catapultRateLevel", catapultRateLevel);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Catapult Rate").SetEventLabel(catapultRate.ToString("0.00")));
	}
	
	public static float GetCatapultRate(){	
		catapultRate = UserPrefs.GetFloat("catapultRate", 1.182f);
		return catapultRate;
	}
	
	public static float GetCatapultRateNext(){
		return GetCatapultRate() - catapultRateScale;
	}
	
	public static int GetCatapultRateLevel(){
		return UserPrefs.GetInt("catapultRateLevel", 1);
	}
	
	public static int CalcCatapultRatePrice(){
		// Uses the same 500 base plus 300 per level as catapult damage.
		return 500 + (GetCatapultRateLevel() * catapultRatePrice);
	}
	
	/// <summary>
	/// Adds 5 per upgrade, so the default 5 becomes 10.
	/// </summary>
	public static void SetCatapultSpecial(){
		catapultSpecial = GetCatapultSpecial() + catapultSpecialScale;
		catapultSpecialLevel = GetCatapultSpecialLevel() + 1;
		
		UserPrefs.SetFloat("catapultSpecial", catapultSpecial);
		UserPrefs.SetInt("catapultSpecialLevel", catapultSpecialLevel);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Catapult Special").SetEventLabel(catapultSpecial.ToString()));
	}
	
	public static float GetCatapultSpecial(){	
		return UserPrefs.GetFloat("catapultSpecial", 5f);
	}
	
	public static float GetCatapultSpecialNext(){
		return GetCatapultSpecial() + catapultSpecialScale;
	}
	
	public static int GetCatapultSpecialLevel(){
		return UserPrefs.GetInt("catapultSpecialLevel", 1);
	}
	
	/// <summary>
	/// Catapult special uses a multiplier of 3 with no fixed base, unlike the catapult damage and
	/// rate prices.
	/// </summary>
	public static int CalcCatapultSpecialPrice(){
		return GetCatapultSpecialLevel() * catapultSpecialPrice;
	}
	#endregion

	#region spell tower method
	/// <summary>
	/// Spell tower damage of 70 becomes 76 at level 1, and the level/5 bonus works as in the other
	/// damage upgrades.
	/// </summary>
	public static void SetSpellTowerDamage(){
		spellTowerDamage = GetSpellTowerDamage() + spellTowerDamageScale + (GetSpellTowerDamageLevel() / 5);
		spellTowerDamageLevel = GetSpellTowerDamageLevel() + 1;
		
		UserPrefs.SetInt("spellTowerDamage", spellTowerDamage);
		UserPrefs.SetInt("spellTowerDamageLevel", spellTowerDamageLevel);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Spell Tower Damage").SetEventLabel(spellTowerDamage.ToString()));
	}
	
	public static int GetSpellTowerDamage(){	
		return UserPrefs.GetInt("spellTowerDamage", 70);
	}
	
	public static int GetSpellTowerDamageNext(){
		return GetSpellTowerDamage() + spellTowerDamageScale + (GetSpellTowerDamageLevel() / 5);
	}
	
	public static int GetSpellTowerDamageLevel(){
		return UserPrefs.GetInt("spellTowerDamageLevel", 1);
	}
	
	/// <summary>
	/// Named Point rather than Price but computes the same level times price, which is 400 at level
	/// 1.
	/// </summary>
	public static int CalcSpellTowerDamagePoint(){
		return GetSpellTowerDamageLevel() * spellTowerDamagePrice;
	}
	
	/// <summary>
	/// Writes the public static field, which outside code can read directly. That field only holds
	/// the last value set in this process, while GetSpellTowerRate reads the stored value.
	/// </summary>
	public static void SetSpellTowerRate(){
		spellTowerRate = GetSpellTowerRate() - spellTowerRateScale;
		spellTowerRateLevel = GetSpellTowerRateLevel() + 1;

		UserPrefs.SetFloat("spellTowerRate", spellTowerRate);
		UserPrefs.SetInt("spellTowerRateLevel", spellTowerRateLevel);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Spell Tower Rate").SetEventLabel(spellTowerRate.ToString("0.00")));
	}
	
	public static float GetSpellTowerRate(){	
		return UserPrefs.GetFloat("spellTowerRate", 1.182f);
	}
	
	public static float GetSpellTowerRateNext(){
		return GetSpellTowerRate() - spellTowerRateScale;
	}
	
	public static int GetSpellTowerRateLevel(){
		return UserPrefs.GetInt("spellTowerRateLevel", 1);
	}
	
	public static int CalcSpellTowerRatePoint(){
		return GetSpellTowerRateLevel() * spellTowerRatePrice;
	}
	
	/// <summary>
	/// The default 40 becomes 45 after the first upgrade.
	/// </summary>
	public static void SetSpellTowerSpecial(){
		spellTowerSpecial = GetSpellTowerSpecial() + spellTowerSpecialScale;
		spellTowerSpecialLevel = GetSpellTowerSpecialLevel() + 1;
		
		UserPrefs.SetFloat("spellTowerSpecial", spellTowerSpecial);
		UserPrefs.SetInt("spellTowerSpecialLevel", spellTowerSpecialLevel);

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Spell Tower Special").SetEventLabel(spellTowerSpecial.ToString()));
	}
	
	public static float GetSpellTowerSpecial(){	
		return UserPrefs.GetFloat("spellTowerSpecial", 40f);
	}
	
	public static float GetSpellTowerSpecialNext(){
		return GetSpellTowerSpecial() + spellTowerSpecialScale;
	}
	
	public static int GetSpellTowerSpecialLevel(){
		return UserPrefs.GetInt("spellTowerSpecialLevel", 1);
	}
	
	/// <summary>
	/// Costs 4 per level.
	/// </summary>
	public static int CalcSpellTowerSpecialPoint(){
		return GetSpellTowerSpecialLevel() * spellTowerSpecialPrice;
	}
	#endregion

	#region mana method
	/// <summary>
	/// Adds a flat 10 per upgrade, so 100 mana becomes 110. It shares the castle tutorial check.
	/// </summary>
	public static void SetMana(){
		mana = GetMana() + manaScale;
		manaLevel = GetManaLevel() + 1;
		
		UserPrefs.SetInt("mana", mana);
		UserPrefs.SetInt("manaLevel", manaLevel);

		if(PlayerProperties.castleTutorStatus == 0){
			PlayerProperties.SetCastleTutor();
		}

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Mana").SetEventLabel(mana.ToString()));
	}
	
	public static int GetMana(){
		return UserPrefs.GetInt("mana", 100);
	}
	
	public static int GetManaNext(){
		return GetMana() + manaScale;
	}
	
	public static int GetManaLevel(){
		return UserPrefs.GetInt("manaLevel", 1);
	}
	
	public static int CalcManaPrice(){
		return GetManaLevel() * manaPrice;
	}
	#endregion

	#region fireball method
	/// <summary>
	/// Fireball damage of 50 becomes 60 at level 1, and from level 5 each upgrade adds 11.
	/// </summary>
	public static void SetFireballDamage(){
		fireballDamage = GetFireballDamage() + fireballScale + (GetFireballLevel() / 5);
		fireballLevel = GetFireballLevel() + 1;	
		
		UserPrefs.SetInt("fireballDamage", fireballDamage);
		UserPrefs.SetInt("fireballLevel", fireballLevel);

		if(PlayerProperties.castleTutorStatus == 0){
			PlayerProperties.SetCastleTutor();
		}

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Fireball Damage").SetEventLabel(fireballDamage.ToString()));
	}
	
	public static int GetFireballDamage(){
		return UserPrefs.GetInt("fireballDamage", 50);
	}
	
	public static int GetFireballDamageNext(){
		return GetFireballDamage() + fireballScale + (GetFireballLevel() / 5);
	}
	
	public static int GetFireballLevel(){
		return UserPrefs.GetInt("fireballLevel", 1);
	}
	
	public static int CalcFireballPrice(){
		return GetFireballLevel() * fireballPrice;
	}
	#endregion

	#region hail of arrows method
	/// <summary>
	/// Damage of 20 becomes 25 at level 1, and from level 5 each upgrade adds 6.
	/// </summary>
	public static void SetHoADamage(){
		HoADamage = GetHoADamage() + HoAScale + (GetHoALevel() / 5);
		HoALevel = GetHoALevel() + 1;	
		
		UserPrefs.SetInt("HoADamage", HoADamage);
		UserPrefs.SetInt("HoALevel", HoALevel);

		if(PlayerProperties.castleTutorStatus == 0){
			PlayerProperties.SetCastleTutor();
		}

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Hail of Arrows Damage").SetEventLabel(HoADamage.ToString()));
	}
	
	public static int GetHoADamage(){
		return UserPrefs.GetInt("HoADamage", 20);
	}
	
	public static int GetHoADamageNext(){
		return GetHoADamage() + HoAScale + (GetHoALevel() / 5);
	}
	
	public static int GetHoALevel(){
		return UserPrefs.GetInt("HoALevel", 1);
	}
	
	public static int CalcHoAPrice(){
		return GetHoALevel() * HoAPrice;
	}
	#endregion

	#region lightning method
	/// <summary>
	/// Lightning damage of 50 becomes 55 at level 1, and from level 5 each upgrade adds 6.
	/// </summary>
	public static void SetLightningDamage(){
		lightningDamage = GetLightningDamage() + lightningScale + (GetLightningLevel() / 5);
		lightningLevel = GetLightningLevel() + 1;	
		
		UserPrefs.SetInt("lightningDamage", lightningDamage);
		UserPrefs.SetInt("lightningLevel", lightningLevel);

		if(PlayerProperties.castleTutorStatus == 0){
			PlayerProperties.SetCastleTutor();
		}

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Lightning Damage").SetEventLabel(lightningDamage.ToString()));
	}
	
	public static int GetLightningDamage(){
		return UserPrefs.GetInt("lightningDamage", 50);
	}
	
	public static int GetLightningDamageNext(){
		return GetLightningDamage() + lightningScale + (GetLightningLevel() / 5);
	}
	
	public static int GetLightningLevel(){
		return UserPrefs.GetInt("lightningLevel", 1);
	}
	
	public static int CalcLightningPrice(){
		return GetLightningLevel() * lightningPrice;
	}
	#endregion

	#region warrior method
	/// <summary>
	/// Both stats get the same level bonus, computed from the level before it is incremented. At
	/// level 1, damage 15 becomes 17 and health 20 becomes 25; at level 5 they gain 3 and 6.
	/// </summary>
	public static void SetWarrior(){
		warriorDamage = GetWarriorDamage() + warriorDamageScale + (GetWarriorLevel() / 5);
		warriorHealth = GetWarriorHealth() + warriorHealthScale + (GetWarriorLevel() / 5);
		warriorLevel = GetWarriorLevel() + 1;	
		
		UserPrefs.SetInt("warriorDamage", warriorDamage);
		UserPrefs.SetInt("warriorHealth", warriorHealth);
		// Both stats share one level, so one purchase raises both.
		UserPrefs.SetInt("warriorLevel", warriorLevel);

		if(PlayerProperties.castleTutorStatus == 0){
			PlayerProperties.SetCastleTutor();
		}

		// The label joins both new values, for example "17/25" after the first upgrade.
		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Warrior Damage/Health").SetEventLabel(warriorDamage.ToString() + "/" + warriorHealth.ToString()));
	}
	
	public static int GetWarriorDamage(){
		return UserPrefs.GetInt("warriorDamage", 15);
	}
	
	public static int GetWarriorDamageNext(){
		return GetWarriorDamage() + warriorDamageScale + (GetWarriorLevel() / 5);
	}
	
	public static int GetWarriorHealth(){
		return UserPrefs.GetInt("warriorHealth", 20);
	}
	
	public static int GetWarriorHealthNext(){
		return GetWarriorHealth() + warriorHealthScale + (GetWarriorLevel() / 5);
	}
	
	public static int GetWarriorLevel(){
		return UserPrefs.GetInt("warriorLevel", 1);
	}
	
	public static int CalcWarriorPrice(){
		return GetWarriorLevel() * warriorPrice;
	}

	#endregion

	#region timestopper method
	/// <summary>
	/// Adds 0.25 per upgrade with no level bonus, so 2 becomes 2.25 and then 2.5.
	/// </summary>
	public static void SetTimeStopper(){
		timeStopperValue = GetTimeStopperValue() + timeStopperScale;
		timeStopperLevel = GetTimeStopperLevel() + 1;	
		
		UserPrefs.SetFloat("timeStopperValue", timeStopperValue);
		UserPrefs.SetInt("timeStopperLevel", timeStopperLevel);

		if(PlayerProperties.castleTutorStatus == 0){
			PlayerProperties.SetCastleTutor();
		}

		GPGSManager.instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Upgrade").SetEventAction("Timestopper Value").SetEventLabel(timeStopperValue.ToString()));
	}
	
	public static float GetTimeStopperValue(){
		return UserPrefs.GetFloat("timeStopperValue", 2f);
	}
	
	public static float GetTimeStopperValueNext(){
		return GetTimeStopperValue() + timeStopperScale;
	}
	
	public static int GetTimeStopperLevel(){
		return UserPrefs.GetInt("timeStopperLevel", 1);
	}
	
	/// <summary>
	/// Costs 3 per level, so level 4 costs 12.
	/// </summary>
	public static int CalcTimeStopperPrice(){
		return GetTimeStopperLevel() * timeStopperPrice;
	}
	#endregion
}
