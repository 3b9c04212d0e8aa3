/*
 * Drives the in-game HUD and the overlay panels for pausing, gun choice, gun upgrades, level
 * choice and end-of-level results. While playing, Update refreshes health, ammo, wave, score and
 * coins each frame. When the player dies or GM reports a win, Update calls OnPauseGame, which
 * picks the result panel and records progress in GC. Panels switch through SelectPanel, which runs
 * InitPanel to fill the target panel before fading the old one out and the new one in. OnGUI reads
 * showmainmenu on every GUI event to hold time scale at zero and free the cursor while a panel is
 * up.
 */
using UnityEngine;

public class MenuSystemSub: MonoBehaviour {

	/// <summary>
	/// Values are cast to int and used as indexes into panelInGame, so that array must follow this
	/// order, with UI at 0 and MissionComp at 7.
	/// </summary>
	private enum eTypePanelGame {UI, PauseMenu, GunSelection, GunUpgrade, LevelSelection, LevelComp, GameOver, MissionComp};
	/// <summary>
	/// new on an enum yields its default value, which is UI.
	/// </summary>
	private eTypePanelGame typePanel = new eTypePanelGame();

	public GameManager GM;
	
	public GameObject objWeapon;
	private GunShooter gunShooter;
	private GameController GC;
	
	public GameObject[] panelInGame;
	/// <summary>
	/// Index of the panel now visible. SelectPanel fades it out, shows the next one and then stores
	/// the new index. It starts at 0, the HUD.
	/// </summary>
	public int currentScene = 0;
	
	public GameObject bulletUIPrefab;
	/// <summary>
	/// One HUD icon per round, built in Start. Update hides the last visible icon on each shot and
	/// shows them all again on reload.
	/// </summary>
	public GameObject[] bulletUI;
	//******************************************* UI
	[Header("UI")]
	public Status status;
	public UISprite objHeat;
	public UISprite objOverHeat;
	public UISprite objLive;
	public UILabel objWave;
	public UILabel objScore;
	public UILabel objTextCenter;
	/// <summary>
	/// Count of icons still shown. Start overwrites the inspector value with status.Ammo.
	/// </summary>
	public int bulletNum = 20;
	public UILabel objBomb;
	public UILabel lblMoneyUI;
	
	//******************************************* Pause Menu
	[Header("Pause Menu")]
	public UIToggle tglSound;
	
	//******************************************* Gun
	[Header("Gun Selection")]
	public Texture[] txGunSource;
	public UITexture txGun;
	/// <summary>
	/// Shared index into txGunSource and GC.gun. OnPrev and OnNext keep it within 0 to
	/// txGunSource.Length-1.
	/// </summary>
	private int curGun = 0;
	public GameObject objKey;
	/// <summary>
	/// Children 0 and 1 of objKey, fetched when the gun selection panel is initialised. SelectGun
	/// needs them, so it works only after that panel has been opened once.
	/// </summary>
	private GameObject chdLayer1;
	private GameObject chdLayer2;
	
	//******************************************* Gun Upgrade
	[Header("Gun Upgrade")]
	public UITexture txGunGU;
	public GameObject objPower;
	public GameObject objRate;
	public GameObject objCoolDown;
	public UILabel lblMoneyGU;
	public UILabel lblPowerPrice;
	public UILabel lblRatePrice;
	public UILabel lblCoolDownPrice;
	/// <summary>
	/// Last prices worked out by UpdatePrice; the purchase handlers compute the cost again on their
	/// own.
	/// </summary>
	private int pricePower;
	private int priceRate;
	private int priceCoolDown;

	//******************************************* LevelSelection
	[Header("Level Selection")]
	public GameObject btnPlayLS;
	public GameObject[] objLevels;
	
	//******************************************* LevelComp
	[Header("Level Selection")]
	public UILabel lblScoreLC;
	public UILabel lblLevelLC;
	
	//******************************************* MissionComp
	public UILabel lblScoreMC;
	public UILabel lblLevelMC;
	
	//******************************************* GameOver
	public UILabel lblScoreGO;
	public UILabel lblLevelGO;

	/// <summary>
	/// True while a panel other than the HUD is shown. OnGUI turns it into time scale and cursor
	/// state.
	/// </summary>
	private bool showmainmenu = false;
	/// <summary>
	/// Full pixel width of the health bar, captured in Start before Update starts shrinking it.
	/// </summary>
	private int startBarHP;
	private Status player;
	/// <summary>
	/// Set in Start and cleared on death or a win. It stops the HUD refresh and makes the next
	/// OnPauseGame show a result panel instead of the pause menu.
	/// </summary>
	private bool playing = false;
	
	/// <summary>
	/// Fetches the player Status and the GameController before Start, because Start reads GC at
	/// once.
	/// </summary>
	void Awake () {
		if (!player) {
			player = GameObject.Find("TheGun").transform.GetChild(0).GetComponent<Status>();
		}
		if (!GC) {
			GC = GameController.Instance;
		}
	}

	// Use this for initialization
	void Start() {
		GameObject.Find("MusicController").GetComponent<MusicController>().StopMusic();
		// The music track index is the selected level plus one.
		GameObject.Find("MusicController").GetComponent<MusicController>().PlayMusic(GC.selLevel + 1);
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		
		InitAudio();
		lblMoneyUI.text = GC.money.ToString();
		startBarHP = objLive.width;
		playing = true;
		gunShooter = objWeapon.GetComponent<GunShooter>();
		if (gunShooter) {
			// SetPerformance ends by calling gunShooter.SetPerformanceGun, so it runs only when
			// objWeapon carries a GunShooter.
			SetPerformance(GC.selGun);
		}
		
		bulletNum = status.Ammo;
		bulletUI = new GameObject[bulletNum];
		for(int i =0; i < bulletNum; i++) {
			GameObject bul = Instantiate(bulletUIPrefab) as GameObject;
			bul.transform.parent = objHeat.transform.FindChild("magazine").transform;
			bul.transform.localScale = Vector3.one;
			// Icons are laid in a row, each shifted by the prefab sprite width. For example, with
			// a width of 10, icon 3 sits at x = 30.
			bul.transform.localPosition = new Vector3(i*bulletUIPrefab.GetComponent<UISprite>().width, 0, 0);
			bulletUI[i] = bul;		
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// Escape toggles the pause menu, but only while playing with hp above 0.
		if (Input.GetKeyDown(KeyCode.Escape) && player.hp > 0 && playing) {
			OnPauseGame();
		}
		switch(typePanel) {
			case eTypePanelGame.UI: {} break;
			case eTypePanelGame.PauseMenu: {} break;
			case eTypePanelGame.GunSelection: {} break;
			case eTypePanelGame.GunUpgrade: {} break;
			case eTypePanelGame.LevelSelection: {} break;
			case eTypePanelGame.LevelComp: {} break;
			case eTypePanelGame.GameOver: {} break;
			case eTypePanelGame.MissionComp: {} break;
			default: break;
		}
		if (playing) {
			// Multiplies before the integer division, so full health is the full width and half
			// health half of it.
			objLive.width = status.hp * startBarHP / status.hpMax;
			objBomb.text = status.bombStore.ToString();
			lblMoneyUI.text = "COINS : " + GC.money;
			objWave.text = "WAVE : "+GM.Wave;
			objScore.text = "SCORE : "+GM.Score;
			// GunShooter raises reduceAmmo on a shot. The flag is cleared here so each shot hides
			// exactly one icon. With bulletNum 20, icon 19 is hidden and the count becomes 19. At
			// 0 nothing more is hidden.
			if (FindObjectOfType<GunShooter>().reduceAmmo) {
				FindObjectOfType<GunShooter>().reduceAmmo = false;
				if (bulletNum > 0) {
					bulletNum--;
					bulletUI[bulletNum].SetActive(false);
					Debug.Log(bulletNum);
				}
			}
			// A reload shows every icon again, resets the count to status.Ammo and then clears the
			// flag.
			if (FindObjectOfType<GunShooter>().reloading) {
				foreach(GameObject bul in bulletUI) {
					bul.SetActive(true);
					bulletNum = status.Ammo;
				}
				FindObjectOfType<GunShooter>().reloading = false;
			}
			
			if (player) {
				// playing is cleared before OnPauseGame, so it chooses a result panel and this
				// check does not fire again on the next frame.
				if (player.hp <= 0 || GM.winLevel || GM.winMission) {
					playing = false;
					OnPauseGame ();
				}
				// The overheat sprite follows player.gunHot and is toggled only when its state
				// differs.
				if (player.gunHot) {
					if (!objOverHeat.gameObject.activeSelf) {
						objOverHeat.gameObject.SetActive (true);
					}
				}else {
					if (objOverHeat.gameObject.activeSelf) {
						objOverHeat.gameObject.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills a panel's labels and state from GC and GM before it fades in; SelectPanel is its only
	/// caller.
	/// </summary>
	private void InitPanel(eTypePanelGame index) {
		switch(index) {
			case eTypePanelGame.UI: 
			{
				lblMoneyUI.text = GC.money.ToString();
			}
			break;
			case eTypePanelGame.PauseMenu: {} break;
			case eTypePanelGame.GunSelection:
			{
				chdLayer1 = objKey.transform.GetChild(0).gameObject;
				chdLayer2 = objKey.transform.GetChild(1).gameObject;
				SelectGun(curGun);
			}break;
			case eTypePanelGame.GunUpgrade: 
			{
				lblMoneyGU.text = GC.money.ToString();
				txGunGU.mainTexture = txGunSource[GC.selGun];
				SetPerformance(GC.selGun);
				UpdatePrice();
			}
			break;
			case eTypePanelGame.LevelSelection: 
			{
				// Every level flagged unlocked has its key icon hidden, and each one triggers a
				// save.
				for(int i=0; i<GC.level.Length; i++) {
					if (GC.level[i].unlock) {
						UnlockLevel(i);
					}
				}
				// The play button shows only when the selected level is unlocked.
				ChkLevelForPlay(GC.selLevel, btnPlayLS);
			}
			break;
			case eTypePanelGame.LevelComp: 
			{
				// The ad is skipped when GC.unlockAds is set.
				if (!GC.unlockAds) {
					AdsManager.instance.showLevelAds();
				}
				lblScoreLC.text = GM.Score.ToString();
				// Levels are shown one-based, so selLevel 0 displays as 1.
				lblLevelLC.text = (GC.selLevel+1).ToString();
			}
			break;
			case eTypePanelGame.GameOver: 
			{
				if (!GC.unlockAds) {
					AdsManager.instance.showGameOverAds();
				}
				lblScoreGO.text = GM.Score.ToString();
				lblLevelGO.text = (GC.selLevel+1).ToString();
			}
			break;
			case eTypePanelGame.MissionComp:
			{
				if (!GC.unlockAds) {
					AdsManager.instance.showLevelAds();
				}
				lblScoreMC.text = GM.Score.ToString();
				lblLevelMC.text = (GC.selLevel+1).ToString();
			}
			break;
			default: break;
		}
	}

	/// <summary>
	/// The sound toggle is on when audio is muted. The saved mute state in GC is applied to the
	/// audio at start.
	/// </summary>
	private void InitAudio() {
		if (GC.bMuteAudio) {
			tglSound.value = true;
			GC.SetStatusAudio(false);
		}else {
			tglSound.value = false;
			GC.SetStatusAudio(true);
		}
	}
	
	/// <summary>
	/// Runs on every GUI event, so time scale and cursor state are reasserted from showmainmenu and
	/// override changes made elsewhere between events.
	/// </summary>
	void OnGUI() {
		if (showmainmenu) {
			Time.timeScale=0;
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}else { 
			Time.timeScale=1;
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
	}

	/// <summary>
	/// Fades every panel to transparent over half a second.
	/// </summary>
	private void ClosePanel() {
		for(int i=0; i< panelInGame.Length; i++) {
			TweenAlpha.Begin(panelInGame[i], 0.5f, 0f);
		}
	}

	/// <summary>
	/// InitPanel runs first so the labels are already filled while the panel fades in.
	/// </summary>
	private void SelectPanel(int index) {
		InitPanel((eTypePanelGame) index);
		TweenAlpha.Begin(panelInGame[currentScene], 0.5f, 0f);
		TweenAlpha.Begin(panelInGame[index], 0.5f, 1f);
		currentScene = index;
	}
	
	private void ChkGunForUpgrade(int index, GameObject obj) {
		if (GC.gun[index].unlock) {
			obj.SetActive(true); 
		}else {
			obj.SetActive(false);
		}
	}
	
	private void ChkLevelForPlay(int index, GameObject obj) {
		if (GC.level[index].unlock) {
			obj.SetActive(true); 
		}else {
			obj.SetActive(false);
		}
	}
	
	/// <summary>
	/// The text appears at full opacity and then fades out over three seconds.
	/// </summary>
	public void DrawTextCenterScreen(string text, float time) {
		objTextCenter.alpha = 1f;
		objTextCenter.text = text;
		TweenAlpha.Begin(objTextCenter.gameObject, 3f, 0f);
	}
	
	public void Shoot() {
		gunShooter.SetShoot();
	}
	
	public void ReShoot() {
		gunShooter.ReShoot();
	}
	
	public void Thrown() {
		gunShooter.ThrownBomb ();
	}
	
	// --------------------------------------------------------------------* MainMenu   
	public void OnPauseGame() {
		// The first call opens a panel and the next call closes it. A mission win is checked
		// before a level win, and with neither the game-over panel is shown.
		if (!showmainmenu) {
			if (!playing) {
				if (GM.winMission) {
					typePanel = eTypePanelGame.MissionComp;
					GC.level[GC.selLevel].win = true;
					GC.level[GC.selLevel].unlock = true;
				}else 
				if (GM.winLevel) {
					typePanel = eTypePanelGame.LevelComp;
					// A level win unlocks the next level. On the last level there is no next one,
					// so the current level is unlocked instead. For example, with 5 levels and
					// selLevel 4, the else branch runs.
					if (GC.selLevel < GC.level.Length - 1) {
						GC.level[GC.selLevel].win = true;
						GC.level[GC.selLevel + 1].unlock = true;
					}else {
						GC.level[GC.selLevel].win = true;
						GC.level[GC.selLevel].unlock = true;
					}
				}else {
					typePanel = eTypePanelGame.GameOver;
				}
			}else {
				typePanel = eTypePanelGame.PauseMenu;
			}
			SelectPanel((int)typePanel);
			Time.timeScale = 0;
			if (FindObjectOfType<GunShooter>()) {
				FindObjectOfType<GunShooter> ().pauseMouse = true;
			}
			showmainmenu = true;
		}else {
			// Closing any panel resumes time, frees the gun's mouse input and returns to the HUD
			// panel.
			Time.timeScale = 1;
			if (FindObjectOfType<GunShooter>()) {
				FindObjectOfType<GunShooter> ().pauseMouse = false;
			}
			typePanel = eTypePanelGame.UI;
			SelectPanel((int)typePanel);
			showmainmenu = false;
		}
	}
	
	public void OnLevelSel() {
		typePanel = eTypePanelGame.LevelSelection;
		SelectPanel((int)typePanel);
	}
	
	public void OnGunSel() {
		typePanel = eTypePanelGame.GunSelection;
		SelectPanel((int)typePanel);
	}
	
	/// <summary>
	/// Opens the upgrade panel and sets the paused state itself. Because showmainmenu becomes true,
	/// OnResumeGU later goes through OnPauseGame's closing branch.
	/// </summary>
	public void OnGunUpgrade() {
		typePanel = eTypePanelGame.GunUpgrade;
		SelectPanel((int)typePanel);
		Time.timeScale = 0;
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		if (FindObjectOfType<GunShooter>()) {
			FindObjectOfType<GunShooter> ().pauseMouse = true;
		}
		showmainmenu = true;
	}

	public void OnResume() {
		OnPauseGame();
	} 
	
	public void OnGotoHome() {
		Application.LoadLevel("MainMenuNew");
	}
	
	public void OnsetAudio() {
		// Flips the mute flag, saves it, then applies it to the audio.
		if (!GC.bMuteAudio) {
			GC.bMuteAudio = true;
			GC.SaveData();
			GC.SetStatusAudio(false);
		}else {
			GC.bMuteAudio = false;
			GC.SaveData();
			GC.SetStatusAudio(true);
		}
	}
	
	// --------------------------------------------------------------------* Level Sel   
	private void UnlockLevel(int index) {
		GC.level[index].unlock = true;
		GC.SaveData();
		objLevels[index].transform.FindChild("spKey").gameObject.SetActive(false);	
	}

	/// <summary>
	/// Finds the level by GameObject name and uses its position in objLevels as the level index, so
	/// objLevels must follow the order of GC.level.
	/// </summary>
	public void OnSelectLevel(string name) {
		for(int i = 0; i<objLevels.Length; i++) {
			if (objLevels[i].name == name) {
				GC.selLevel = i;
				ChkLevelForPlay(GC.selLevel, btnPlayLS);
			}
		}	
	}
	
	public void OnResumeLS() {
		OnPauseGame();
	}
	
	public void OnPlayLevel() {
		Application.LoadLevel("Blank");
	}
	// --------------------------------------------------------------------* GameOver   
	
	public void OnTryAgain() {
		Application.LoadLevel("Blank");
	}
	
	public void OnGotoMainMenu() {
		Application.LoadLevel("MainMenuNew");
	}
	// --------------------------------------------------------------------* MissionComp   
	public void OnGotoMainMenuMC() {
		Application.LoadLevel("MainMenuNew");
	}
	// --------------------------------------------------------------------* LevelComp   
	public void OnTryAgainLC() {
		Application.LoadLevel("Blank");
	}
	
	public void OnGotoMainMenuLC() {
		typePanel = eTypePanelGame.LevelSelection;
		SelectPanel((int)typePanel);
	}
	
	// --------------------------------------------------------------------* GunSel   
	private void SelectGun(int index) {
		Debug.Log (index);
		if (GC.gun[index].unlock) {
			chdLayer1.SetActive(false);
			chdLayer2.SetActive(true);
			GC.selGun = curGun;
			FindObjectOfType<GunShooter>().ChangeGun(GC.selGun);
		}else {
			chdLayer1.SetActive(true);
			chdLayer2.SetActive(false);
		}
		txGun.mainTexture = txGunSource[curGun];
	}
	
	public void OnPrev() {
		curGun--;
		if (curGun < 0) {
			curGun = 0;
		}
		SelectGun(curGun);
	}
	
	public void OnNext() {
		curGun++;
		if (curGun > (txGunSource.Length)-1) {
			curGun = (txGunSource.Length)-1;
		}
		SelectGun(curGun);
	}
	
	public void OnResumeGS() {
		OnPauseGame();
	}
	
	// --------------------------------------------------------------------* GunUpgrade   

	private void SetPerformance(int index) {
		ResetPerformance();
		for(int i=0; i<objPower.transform.childCount; i++) {
			if (i < GC.gun[index].power) {
				objPower.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
		}
		for(int i=0; i<objRate.transform.childCount; i++) {
			if (i < GC.gun[index].rate) {
				objRate.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
		}
		for(int i=0; i<objCoolDown.transform.childCount; i++) {
			if (i < GC.gun[index].coolDown) {
				objCoolDown.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
		}
		gunShooter.SetPerformanceGun(GC.selGun);
	}

	private void ResetPerformance() {
		for(int i=0; i<objPower.transform.childCount; i++) {
			objPower.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
		for(int i=0; i<objRate.transform.childCount; i++) {
			objRate.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
		for(int i=0; i<objCoolDown.transform.childCount; i++) {
			objCoolDown.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// The next price is upgradePrice times the current level. With upgradePrice 100 and power 3,
	/// the price is 300. A stat at its maximum shows FULL. The cooldown level is truncated to int.
	/// </summary>
	private void UpdatePrice() {
		if (GC.gun[GC.selGun].power < GC.gun[GC.selGun].powerMax) {
			pricePower = GC.gun[GC.selGun].upgradePrice*GC.gun[GC.selGun].power; 
			lblPowerPrice.text = "NEXT UPGRADE : [FF0000]"+pricePower.ToString();
		}else {
			lblPowerPrice.text = "NEXT UPGRADE : [FF0000]FULL";
		}
		if (GC.gun[GC.selGun].rate< GC.gun[GC.selGun].rateMax) {
			priceRate = GC.gun[GC.selGun].upgradePrice*GC.gun[GC.selGun].rate;
			lblRatePrice.text = "NEXT UPGRADE : [FF0000]"+priceRate.ToString();
		}else {
			lblRatePrice.text = "NEXT UPGRADE : [FF0000]FULL";
		}
		if (GC.gun[GC.selGun].coolDown < GC.gun[GC.selGun].coolDownMax) {
			priceCoolDown = GC.gun[GC.selGun].upgradePrice*(int)GC.gun[GC.selGun].coolDown;
			lblCoolDownPrice.text = "NEXT UPGRADE : [FF0000]"+priceCoolDown.ToString();
		}else {
			lblCoolDownPrice.text = "NEXT UPGRADE : [FF0000]FULL";
		}
	}
	
	public void OnResumeGU() {
		OnPauseGame();
	}
	
	public void OnPower() {
		// Uses the same price formula as UpdatePrice. The cost is taken before the level rises,
		// then the bars, prices and save are refreshed.
		if (GC.gun[GC.selGun].power < GC.gun[GC.selGun].powerMax && GC.money >= GC.gun[GC.selGun].upgradePrice*GC.gun[GC.selGun].power) {
			GC.money -= GC.gun[GC.selGun].upgradePrice*GC.gun[GC.selGun].power;
			lblMoneyGU.text = GC.money.ToString();
			GC.gun[GC.selGun].power ++;
			SetPerformance(GC.selGun);
			UpdatePrice();
			GC.SaveData();
		}
	}
	
	public void OnRate() {
		if (GC.gun[GC.selGun].rate< GC.gun[GC.selGun].rateMax && GC.money >= GC.gun[GC.selGun].upgradePrice*GC.gun[GC.selGun].rate) {
			GC.money -= GC.gun[GC.selGun].upgradePrice*GC.gun[GC.selGun].rate;
			lblMoneyGU.text = GC.money.ToString();
			GC.gun[GC.selGun].rate ++;
			SetPerformance(GC.selGun);
			UpdatePrice();
			GC.SaveData();
		}
	}

	public void OnCoolDown() {
		if (GC.gun[GC.selGun].coolDown< GC.gun[GC.selGun].coolDownMax && GC.money >= GC.gun[GC.selGun].upgradePrice*(int)GC.gun[GC.selGun].coolDown) {
			GC.money -= GC.gun[GC.selGun].upgradePrice*(int)GC.gun[GC.selGun].coolDown;
			lblMoneyGU.text = GC.money.ToString();
			GC.gun[GC.selGun].coolDown ++;
			SetPerformance(GC.selGun);
			UpdatePrice();
			GC.SaveData();
		}
	}
}
