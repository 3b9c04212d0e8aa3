/*
 * Tests the in-level HUD and the menu screens reached through MenuSystemSub. Covered are health,
 * ammo and overheat displays, pause, the audio setting, gun selection and upgrades, level
 * selection, and the win, mission-complete and game-over screens. Most tests start the level, call
 * the menu's handlers directly, advance frames, and check label text, child visibility, the Alpha
 * helper at a given index, loaded level names, and the GC fields after Engine.Reset.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : World {

	static MenuSystemSub Started() {
		MenuSystemSub menu = Level.Build();
		// One 0.05 s frame runs before returning, so the HUD has been updated once before the test
		// reads it.
		Engine.Frame(0.05f);
		return menu;
	}

	[Fact]
	public void HudStartsTheLevelMusicAndShowsHealthBombsCoinsWaveAndScore() {
		GC.selLevel = 1;
		MenuSystemSub menu = Started();
		AudioSource music = GameObject.Find("MusicController").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		// A selLevel of 1 must select clips[2].
		Assert.Same(music.GetComponent<MusicController>().clips[2], music.clip);
		Assert.Equal(250, menu.objLive.width);
		menu.status.hpMax = 1000;
		menu.status.hp = 500;
		menu.GM.AddScore(40);
		Engine.Frame(0.05f);
		// The bar is 250 wide at full health. 500 of 1000 halves it to 125.
		Assert.Equal(125, menu.objLive.width);
		Assert.Equal("3", menu.objBomb.text);
		Assert.Equal("COINS : 1000", menu.lblMoneyUI.text);
		Assert.Equal("WAVE : 1", menu.objWave.text);
		Assert.Equal("SCORE : 40", menu.objScore.text);
	}

	[Fact]
	public void EachShotHidesOneAmmoIconAReloadShowsThemAllAndOverheatShowsWhileHot() {
		MenuSystemSub menu = Started();
		GunShooter gun = menu.objWeapon.GetComponent<GunShooter>();
		// Holding fire for 0.2 s and then releasing fires 4 of the 30 rounds, which leaves 26
		// icons shown and a bulletNum of 26.
		menu.Shoot();
		Play(0.2f);
		menu.ReShoot();
		Engine.Frame(0.05f);
		Assert.Equal(26, menu.bulletUI.Count(b => b.activeSelf));
		Assert.Equal(26, menu.bulletNum);
		// ReloadDown followed by ReloadUp must refill every icon and leave reloading false.
		gun.ReloadDown();
		gun.ReloadUp();
		Engine.Frame(0.05f);
		Assert.True(menu.bulletUI.All(b => b.activeSelf));
		Assert.False(gun.reloading);
		Assert.False(menu.objOverHeat.gameObject.activeSelf);
		menu.status.gunHot = true;
		Engine.Frame(0.05f);
		Assert.True(menu.objOverHeat.gameObject.activeSelf);
	}

	[Fact]
	public void EscapePausesAndResumesAndTheSoundSettingIsSaved() {
		MenuSystemSub menu = Started();
		// Holding Escape for 0.6 s pauses the game: timeScale is 0, the cursor is free and Alpha
		// index 1 reads 1. OnPauseGame reverses all three.
		Input.pressed = KeyCode.Escape;
		Play(0.6f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.Equal(1, Alpha(menu, 1));
		menu.OnPauseGame();
		Play(0.6f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.Equal(0, Alpha(menu, 1));
		// OnsetAudio toggles the pause each call. The third call leaves it muted, and the check
		// after Engine.Reset shows the setting was kept.
		menu.OnsetAudio();
		Assert.True(AudioListener.pause);
		menu.OnsetAudio();
		Assert.False(AudioListener.pause);
		menu.OnsetAudio();
		Engine.Reset();
		Assert.True(GC.bMuteAudio);
	}

	static bool Shown(GameObject obj, int child) {
		return obj.transform.GetChild(child).gameObject.activeSelf;
	}

	[Fact]
	public void SelectingAnUnlockedGunEquipsIt() {
		GC.gun[1].unlock = true;
		MenuSystemSub menu = Started();
		// OnNext steps from gun 0 to the unlocked gun 1 and equips it. Child 1 of objKey is shown
		// for an unlocked gun and child 0 for a locked one.
		menu.OnGunSel();
		menu.OnNext();
		Assert.Equal(1, GC.selGun);
		Assert.True(GameObject.Find("Gun1") && !GameObject.Find("Gun0"));
		Assert.True(Shown(menu.objKey, 1) && !Shown(menu.objKey, 0));
		Assert.Same(menu.txGunSource[1], menu.txGun.mainTexture);
	}

	[Fact]
	public void LockedGunShowsItsKeyAndIsNotEquippedAndSelectionStaysInBounds() {
		MenuSystemSub menu = Started();
		menu.OnGunSel();
		// OnPrev at index 0 stays at 0. Five OnNext calls stop at index 3, the last gun. A locked
		// gun is only previewed: GC.selGun stays 0 and Gun0 stays equipped.
		menu.OnPrev();
		Assert.Same(menu.txGunSource[0], menu.txGun.mainTexture);
		for (int i = 0; i < 5; i++) {
			menu.OnNext();
		}
		Assert.Same(menu.txGunSource[3], menu.txGun.mainTexture);
		Assert.True(Shown(menu.objKey, 0) && !Shown(menu.objKey, 1));
		Assert.Equal(0, GC.selGun);
		Assert.True(GameObject.Find("Gun0") && !GameObject.Find("Gun3"));
	}

	[Fact]
	public void UpgradesAreBoughtWhileMoneyAllowsAndSaved() {
		GC.money = 1500;
		MenuSystemSub menu = Started();
		// With 1500 money, the first upgrade of power, rate and cool-down each costs 500, which
		// leaves 0. The next cool-down price then reads 1000.
		menu.OnGunUpgrade();
		Assert.Equal("1500", menu.lblMoneyGU.text);
		Assert.Equal("NEXT UPGRADE : [FF0000]500", menu.lblPowerPrice.text);
		// Under objPower, each child's child 0 lights one step. Only the first step is lit before
		// buying.
		Assert.True(Shown(menu.objPower.transform.GetChild(0).gameObject, 0) && !Shown(menu.objPower.transform.GetChild(1).gameObject, 0));
		menu.OnPower();
		menu.OnRate();
		menu.OnCoolDown();
		Assert.Equal("0", menu.lblMoneyGU.text);
		Assert.Equal("NEXT UPGRADE : [FF0000]1000", menu.lblCoolDownPrice.text);
		Assert.True(Shown(menu.objRate.transform.GetChild(1).gameObject, 0));
		// With no money left, this purchase must be refused, so power stays 2.
		menu.OnPower();
		Engine.Reset();
		Assert.Equal(0, GC.money);
		Assert.True(GC.gun[0].power == 2 && GC.gun[0].rate == 2 && GC.gun[0].coolDown == 2);
	}

	[Fact]
	public void UpgradeAtItsMaxShowsFullAndIsRefused() {
		GC.money = 100000;
		GC.gun[0].power = 10;
		MenuSystemSub menu = Started();
		menu.OnGunUpgrade();
		// At power 10 the price reads FULL, and buying changes neither power nor money.
		Assert.Equal("NEXT UPGRADE : [FF0000]FULL", menu.lblPowerPrice.text);
		menu.OnPower();
		Assert.Equal(10, GC.gun[0].power);
		Assert.Equal(100000, GC.money);
	}

	[Fact]
	public void LevelSelectionShowsUnlockedLevelsAndPlaysOnlyThose() {
		GC.level[1].unlock = true;
		MenuSystemSub menu = Started();
		menu.OnLevelSel();
		// Child 0 of a level entry shows only for a locked level.
		Assert.True(!Shown(menu.objLevels[1], 0) && Shown(menu.objLevels[2], 0));
		Assert.True(menu.btnPlayLS.activeSelf);
		// Selecting the locked Level3 hides the play button. Selecting Level2 sets selLevel 1, so
		// the level names are one above the index.
		menu.OnSelectLevel("Level3");
		Assert.False(menu.btnPlayLS.activeSelf);
		menu.OnSelectLevel("Level2");
		Assert.Equal(1, GC.selLevel);
		Assert.True(menu.btnPlayLS.activeSelf);
		menu.OnPlayLevel();
		Engine.Frame(0.05f);
		Assert.Equal("Blank", Application.loadedLevelName);
	}

	[Fact]
	public void WinningShowsLevelCompleteWithAnAdAndUnlocksTheNextLevel() {
		MenuSystemSub menu = Level.Build();
		// WaveMax 0 wins the level at once. Alpha index 5 shows, time stops, the next level
		// unlocks and the ad line is printed.
		menu.GM.waveManager.WaveMax = 0;
		StringWriter output = Capture();
		Play(0.6f);
		Assert.Equal(1, Alpha(menu, 5));
		Assert.Equal(0, Time.timeScale);
		Assert.True(GC.level[1].unlock && GC.level[0].win);
		// The label shows the level number counting from 1, so it reads "1" for selLevel 0.
		Assert.Equal("1", menu.lblLevelLC.text);
		Assert.Equal("0", menu.lblScoreLC.text);
		Assert.Contains("ad shown: level", output.ToString());
		menu.OnGotoMainMenuLC();
		Play(0.6f);
		Assert.Equal(1, Alpha(menu, 4));
		menu.OnTryAgainLC();
		Engine.Frame(0.05f);
		Assert.Equal("Blank", Application.loadedLevelName);
	}

	[Fact]
	public void LastLevelCompletedMarksItselfAndAllLevelsWonShowMissionComplete() {
		GC.selLevel = 2;
		MenuSystemSub menu = Level.Build();
		menu.GM.waveManager.WaveMax = 0;
		Play(0.6f);
		Assert.Equal(1, Alpha(menu, 5));
		// The last level has no next level, so it marks its own entry won and unlocked.
		Assert.True(GC.level[2].win && GC.level[2].unlock);
		Engine.Reset();
		GC.selLevel = 2;
		// With every level won, clearing the last one shows Alpha index 7 instead of index 5.
		GC.level[0].win = GC.level[1].win = true;
		menu = Level.Build();
		menu.GM.waveManager.WaveMax = 0;
		Play(0.6f);
		Assert.Equal(1, Alpha(menu, 7));
		Assert.Equal("3", menu.lblLevelMC.text);
		menu.OnGotoMainMenuMC();
		Engine.Frame(0.05f);
		Assert.Equal("MainMenuNew", Application.loadedLevelName);
	}

	[Fact]
	public void DeathShowsGameOverWithoutAnAdOnceAdsAreBoughtOff() {
		// After UnlockAds, game over at Alpha index 6 shows the score of 70 and prints no ad line.
		GC.UnlockAds();
		MenuSystemSub menu = Started();
		menu.GM.AddScore(70);
		StringWriter output = Capture();
		menu.status.hp = 0;
		Play(0.6f);
		Assert.Equal(1, Alpha(menu, 6));
		Assert.Equal("70", menu.lblScoreGO.text);
		Assert.DoesNotContain("ad shown", output.ToString());
		menu.OnGotoMainMenu();
		Engine.Frame(0.05f);
		Assert.Equal("MainMenuNew", Application.loadedLevelName);
	}
}
