/*
 * Holds the persistent player profile and moves it to and from PlayerPrefs under fixed string
 * keys. The profile is money, controller and mute settings, purchase flags, four gun records and
 * three level records. Awake loads it and applies the mute setting to the global AudioListener,
 * and SaveData writes it back. The Unlock methods persist their single flag at once and ask the
 * scene's MenuSystem to refresh. Booleans are stored as bool.ToString text and parsed back with
 * Convert.ToBoolean. Gun index i uses keys Gun{i}_*, and level index i uses Level{i+1}_unlock.
 */
using UnityEngine;

public class GameController : Singleton<GameController> {

	/// <summary>
	/// SaveData writes this key with a fixed value; LoadData does not read it.
	/// </summary>
	const string p_dataSave = "DataSave";
	
	const string p_unlock_everything = "Unlock_everything";
	const string p_unlock_all_levels = "Unlock_all_levels";
	const string p_unlock_ads = "Unlock_ads";

	const string p_muteAudio = "MuteAudio";
	
	const string p_money = "Money";
	const string p_controller = "Controller";
	
	const string p_gun0_unlock = "Gun0_unlock";
	const string p_gun0_price = "Gun0_price";
	const string p_gun0_power = "Gun0_power";
	const string p_gun0_powerMax = "Gun0_powerMax";
	const string p_gun0_rate = "Gun0_rate";
	const string p_gun0_rateMax = "Gun0_rateMax";
	const string p_gun0_coolDown = "Gun0_coolDown";
	const string p_gun0_coolDownMax = "Gun0_coolDownMax";
	const string p_gun0_upgradePrice = "Gun0_upgradePrice";
	
	const string p_gun1_unlock = "Gun1_unlock";
	const string p_gun1_price = "Gun1_price";
	const string p_gun1_power = "Gun1_power";
	const string p_gun1_powerMax = "Gun1_powerMax";
	const string p_gun1_rate = "Gun1_rate";
	const string p_gun1_rateMax = "Gun1_rateMax";
	const string p_gun1_coolDown = "Gun1_coolDown";
	const string p_gun1_coolDownMax = "Gun1_coolDownMax";
	const string p_gun1_upgradePrice = "Gun1_upgradePrice";
	
	const string p_gun2_unlock = "Gun2_unlock";
	const string p_gun2_price = "Gun2_price";
	const string p_gun2_power = "Gun2_power";
	const string p_gun2_powerMax = "Gun2_powerMax";
	const string p_gun2_rate = "Gun2_rate";
	const string p_gun2_rateMax = "Gun2_rateMax";
	const string p_gun2_coolDown = "Gun2_coolDown";
	const string p_gun2_coolDownMax = "Gun2_coolDownMax";
	const string p_gun2_upgradePrice = "Gun2_upgradePrice";
	
	const string p_gun3_unlock = "Gun3_unlock";
	const string p_gun3_price = "Gun3_price";
	const string p_gun3_power = "Gun3_power";
	const string p_gun3_powerMax = "Gun3_powerMax";
	const string p_gun3_rate = "Gun3_rate";
	const string p_gun3_rateMax = "Gun3_rateMax";
	const string p_gun3_coolDown = "Gun3_coolDown";
	const string p_gun3_coolDownMax = "Gun3_coolDownMax";
	const string p_gun3_upgradePrice = "Gun3_upgradePrice";
	
	const string p_level1_unlock = "Level1_unlock";
	const string p_level2_unlock = "Level2_unlock";
	const string p_level3_unlock = "Level3_unlock";
	
	/// <summary>
	/// Per-gun record. GunShooter.SetPerformanceGun reads power and rate: each power step adds 50
	/// damage, and each rate step lowers fireRate by 0.01.
	/// </summary>
	[System.Serializable]
	public struct tGun
	{
		public bool unlock;
 		public int price;
		public int power;
		public int rate;
		public float coolDown;
		public int powerMax;
		public int rateMax;
		public int coolDownMax;
		public int upgradePrice;
	}
	
		
	/// <summary>
	/// win is neither saved nor loaded. GameManager sets it in memory when a level is won, and
	/// CheckWinMission counts it.
	/// </summary>
	[System.Serializable]
	public struct tLevel
	{
		public bool unlock;
		public bool win;
	}
	
	/// <summary>
	/// Must keep at least four entries, because LoadData and SaveData address indices 0 to 3
	/// directly. Extra entries are never persisted.
	/// </summary>
	public tGun[] gun = new tGun[4];
	
	/// <summary>
	/// Must keep at least three entries for LoadData and SaveData. CheckWinMission compares against
	/// the real Length, so extra entries must also be won.
	/// </summary>
	public tLevel[] level = new tLevel[3];
	
	/// <summary>
	/// Index into gun and into GunShooter.Guns, so it must be valid in both. It is not persisted.
	/// </summary>
	public int selGun;
	public int money;
	
	/// <summary>
	/// GameManager marks level[selLevel].win when a level is won, so this must be a valid level
	/// index.
	/// </summary>
	public int selLevel;
	
	public bool unlockEverything;
	public bool unlockAllLevels;
	public bool unlockAds;
	
	public bool bMuteAudio;
	public int controller;

	protected GameController() {selGun=0;} // guarantee this will be always a singleton only - can't use the constructor!

	void Awake()
	{
		// Loading in Awake fills the fields before Start-time readers such as GunShooter.Start use
		// selGun and the gun stats.
		LoadData();
	}
	
	public void LoadData()
	{	
		// Each read falls back to its default when the key is absent. A first launch starts with
		// 1000 money, controller 1, gun 0 and level 1 unlocked, and everything else locked.
		// Convert.ToBoolean throws FormatException for any stored text other than true or false,
		// in any letter case.
		bMuteAudio = System.Convert.ToBoolean(PlayerPrefs.GetString(p_muteAudio,"False"));
		money = PlayerPrefs.GetInt(p_money,1000);
		controller = PlayerPrefs.GetInt(p_controller,1);
		
		unlockEverything = System.Convert.ToBoolean(PlayerPrefs.GetString(p_unlock_everything,"False"));
		unlockAllLevels = System.Convert.ToBoolean(PlayerPrefs.GetString(p_unlock_all_levels,"False"));
		unlockAds = System.Convert.ToBoolean(PlayerPrefs.GetString(p_unlock_ads,"False"));
		
		gun[0].unlock = System.Convert.ToBoolean(PlayerPrefs.GetString(p_gun0_unlock,"True"));
		gun[0].price = PlayerPrefs.GetInt(p_gun0_price,1000);
		gun[0].power = PlayerPrefs.GetInt(p_gun0_power,1);
		gun[0].powerMax = PlayerPrefs.GetInt(p_gun0_powerMax,10);
		gun[0].rate = PlayerPrefs.GetInt(p_gun0_rate,1);
		gun[0].rateMax = PlayerPrefs.GetInt(p_gun0_rateMax,10);
		// coolDown is stored as a float, while coolDownMax is stored as an int.
		gun[0].coolDown = PlayerPrefs.GetFloat(p_gun0_coolDown,1);
		gun[0].coolDownMax = PlayerPrefs.GetInt(p_gun0_coolDownMax,10);
		gun[0].upgradePrice = PlayerPrefs.GetInt(p_gun0_upgradePrice,500);
		
		gun[1].unlock = System.Convert.ToBoolean(PlayerPrefs.GetString(p_gun1_unlock,"False"));
		gun[1].price = PlayerPrefs.GetInt(p_gun1_price,8000);
		gun[1].power = PlayerPrefs.GetInt(p_gun1_power,1);
		gun[1].powerMax = PlayerPrefs.GetInt(p_gun1_powerMax,10);
		gun[1].rate = PlayerPrefs.GetInt(p_gun1_rate,1);
		gun[1].rateMax = PlayerPrefs.GetInt(p_gun1_rateMax,10);
		gun[1].coolDown = PlayerPrefs.GetFloat(p_gun1_coolDown,1);
		gun[1].coolDownMax = PlayerPrefs.GetInt(p_gun1_coolDownMax,10);
		gun[1].upgradePrice = PlayerPrefs.GetInt(p_gun1_upgradePrice,500);
		
		gun[2].unlock = System.Convert.ToBoolean(PlayerPrefs.GetString(p_gun2_unlock,"False"));
		gun[2].price = PlayerPrefs.GetInt(p_gun2_price,20000);
		gun[2].power = PlayerPrefs.GetInt(p_gun2_power,1);
		gun[2].powerMax = PlayerPrefs.GetInt(p_gun2_powerMax,10);
		gun[2].rate = PlayerPrefs.GetInt(p_gun2_rate,1);
		gun[2].rateMax = PlayerPrefs.GetInt(p_gun2_rateMax,10);
		gun[2].coolDown = PlayerPrefs.GetFloat(p_gun2_coolDown,1);
		gun[2].coolDownMax = PlayerPrefs.GetInt(p_gun2_coolDownMax,10);
		gun[2].upgradePrice = PlayerPrefs.GetInt(p_gun2_upgradePrice,500);
		
		gun[3].unlock = System.Convert.ToBoolean(PlayerPrefs.GetString(p_gun3_unlock,"False"));
		gun[3].price = PlayerPrefs.GetInt(p_gun3_price,50000);
		gun[3].power = PlayerPrefs.GetInt(p_gun3_power,1);
		gun[3].powerMax = PlayerPrefs.GetInt(p_gun3_powerMax,10);
		gun[3].rate = PlayerPrefs.GetInt(p_gun3_rate,1);
		gun[3].rateMax = PlayerPrefs.GetInt(p_gun3_rateMax,10);
		gun[3].coolDown = PlayerPrefs.GetFloat(p_gun3_coolDown,1);
		gun[3].coolDownMax = PlayerPrefs.GetInt(p_gun3_coolDownMax,10);
		gun[3].upgradePrice = PlayerPrefs.GetInt(p_gun3_upgradePrice,500);
		
		level[0].unlock = System.Convert.ToBoolean(PlayerPrefs.GetString(p_level1_unlock,"True"));
		level[1].unlock = System.Convert.ToBoolean(PlayerPrefs.GetString(p_level2_unlock,"False"));
		level[2].unlock = System.Convert.ToBoolean(PlayerPrefs.GetString(p_level3_unlock,"False"));
		
		// true means audio is on, the inverse of bMuteAudio, so a muted profile pauses the
		// AudioListener.
		if(!bMuteAudio)
		{
			SetStatusAudio(true);
		}
		else
		{
			SetStatusAudio(false);
		}
	}
	
	/// <summary>
	/// Writes every field except selGun, selLevel and the level win flags. PlayerPrefs.Save is not
	/// called here.
	/// </summary>
	public void SaveData()
	{
		PlayerPrefs.SetString(p_dataSave,"Save");
		
		PlayerPrefs.SetString(p_unlock_everything,unlockEverything.ToString()); 
		PlayerPrefs.SetString(p_unlock_all_levels,unlockAllLevels.ToString()); 
		PlayerPrefs.SetString(p_unlock_ads,unlockAds.ToString()); 
		
		PlayerPrefs.SetString(p_muteAudio,bMuteAudio.ToString());
		PlayerPrefs.SetInt(p_money,money);
		PlayerPrefs.SetInt(p_controller,controller);
		
		PlayerPrefs.SetString(p_gun0_unlock,gun[0].unlock.ToString());
		PlayerPrefs.SetInt(p_gun0_price,gun[0].price);
		PlayerPrefs.SetInt(p_gun0_power,gun[0].power);
		PlayerPrefs.SetInt(p_gun0_powerMax,gun[0].powerMax);
		PlayerPrefs.SetInt(p_gun0_rate,gun[0].rate);
		PlayerPrefs.SetInt(p_gun0_rateMax,gun[0].rateMax);
		PlayerPrefs.SetFloat(p_gun0_coolDown,gun[0].coolDown);
		PlayerPrefs.SetInt(p_gun0_coolDownMax,gun[0].coolDownMax);
		PlayerPrefs.SetInt(p_gun0_upgradePrice,gun[0].upgradePrice);
		
		PlayerPrefs.SetString(p_gun1_unlock,gun[1].unlock.ToString());
		PlayerPrefs.SetInt(p_gun1_price,gun[1].price);
		PlayerPrefs.SetInt(p_gun1_power,gun[1].power);
		PlayerPrefs.SetInt(p_gun1_powerMax,gun[1].powerMax);
		PlayerPrefs.SetInt(p_gun1_rate,gun[1].rate);
		PlayerPrefs.SetInt(p_gun1_rateMax,gun[1].rateMax);
		PlayerPrefs.SetFloat(p_gun1_coolDown,gun[1].coolDown);
		PlayerPrefs.SetInt(p_gun1_coolDownMax,gun[1].coolDownMax);
		PlayerPrefs.SetInt(p_gun1_upgradePrice,gun[1].upgradePrice);
		
		PlayerPrefs.SetString(p_gun2_unlock,gun[2].unlock.ToString());
		PlayerPrefs.SetInt(p_gun2_price,gun[2].price);
		PlayerPrefs.SetInt(p_gun2_power,gun[2].power);
		PlayerPrefs.SetInt(p_gun2_powerMax,gun[2].powerMax);
		PlayerPrefs.SetInt(p_gun2_rate,gun[2].rate);
		PlayerPrefs.SetInt(p_gun2_rateMax,gun[2].rateMax);
		PlayerPrefs.SetFloat(p_gun2_coolDown,gun[2].coolDown);
		PlayerPrefs.SetInt(p_gun2_coolDownMax,gun[2].coolDownMax);
		PlayerPrefs.SetInt(p_gun2_upgradePrice,gun[2].upgradePrice);
		
		PlayerPrefs.SetString(p_gun3_unlock,gun[3].unlock.ToString());
		PlayerPrefs.SetInt(p_gun3_price,gun[3].price);
		PlayerPrefs.SetInt(p_gun3_power,gun[3].power);
		PlayerPrefs.SetInt(p_gun3_powerMax,gun[3].powerMax);
		PlayerPrefs.SetInt(p_gun3_rate,gun[3].rate);
		PlayerPrefs.SetInt(p_gun3_rateMax,gun[3].rateMax);
		PlayerPrefs.SetFloat(p_gun3_coolDown,gun[3].coolDown);
		PlayerPrefs.SetInt(p_gun3_coolDownMax,gun[3].coolDownMax);
		PlayerPrefs.SetInt(p_gun3_upgradePrice,gun[3].upgradePrice);
		
		PlayerPrefs.SetString(p_level1_unlock,level[0].unlock.ToString());
		PlayerPrefs.SetString(p_level2_unlock,level[1].unlock.ToString());
		PlayerPrefs.SetString(p_level3_unlock,level[2].unlock.ToString());
	}
	
	/// <summary>
	/// Returns true only when every level entry has win set. Example: wins on levels 0 and 2 give a
	/// count of 2, which is below Length 3, so it returns false. An empty array gives 0 &gt;= 0 and
	/// returns true.
	/// </summary>
	public bool CheckWinMission()
	{
		int win=0;
		foreach(tLevel level_ in level)
		{
			if(level_.win)
			{
				win++;
			}
		}
		
		if(win>= level.Length)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
    /// <summary>
    /// Changes only the listener and leaves bMuteAudio unchanged; callers keep that flag in step.
    /// </summary>
    public void SetStatusAudio(bool val)
    {
    	if(val==true)
    	{
    		AudioListener.pause=false;	
    	}
    	else
    	{
    		AudioListener.pause=true;
    	}
    }
    
    /// <summary>
    /// Sets and persists its flag, then also unlocks ads and all levels, so RefreshPurchase runs
    /// twice. A MenuSystem must exist in the scene, or FindObjectOfType returns null and the call
    /// throws NullReferenceException.
    /// </summary>
    public void UnlockEverything()
    {
    	unlockEverything = true;
    	PlayerPrefs.SetString(p_unlock_everything,unlockEverything.ToString());
    	UnlockAds();
    	UnlockAllLevels();
    	
    	FindObjectOfType<MenuSystem>().RefreshPurchase();
    }
    
    public void UnlockAllLevels()
    {
    	unlockAllLevels = true;
    	PlayerPrefs.SetString(p_unlock_all_levels,unlockAllLevels.ToString());
    	
    	FindObjectOfType<MenuSystem>().RefreshPurchase();
    }
    
    /// <summary>
    /// Persists only the ad flag and does not refresh the menu.
    /// </summary>
    public void UnlockAds()
    {
    	unlockAds = true;
    	PlayerPrefs.SetString(p_unlock_ads,unlockAds.ToString());
    }
    
}
