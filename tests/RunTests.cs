/*
 * Tests a running level: score and coins, player death and the fade to the end scene, wave
 * spawning up to a win, the player's launchers and their ammo, bomb throwing, and upgrades applied
 * to the gun. Most tests build the level and drive it through MenuSystemSub or GunShooter, then
 * read the launcher named Launcher and the Status shown by the menu.
 */
using UnityEngine;
using Xunit;

public class RunTests : World {

	[Fact]
	public void CoinsAndScoreAddUpAndCoinsAreSavedAsMoney() {
		MenuSystemSub menu = Level.Build();
		Play(0.1f);
		menu.GM.AddScore(30);
		menu.GM.AddCoin(200);
		Assert.Equal(30, menu.GM.Score);
		Assert.Equal(200, menu.GM.Coin);
		Engine.Reset();
		// The 200 coins are added to the starting 1000 money.
		Assert.Equal(1200, GC.money);
	}

	[Fact]
	public void PlayerDeathFadesOutAndLoadsEndFourSecondsLater() {
		Status player = Active<Status>("Player");
		Fadein fade = Manager(player).GetComponent<Fadein>();
		Play(1);
		// 500 damage against 100 hit points leaves 0, not a negative value. By 3.9 s later the
		// fade target is 1, and the End scene loads between 3.9 s and 4.1 s.
		player.ApplyDamage(500, Vector3.zero);
		Assert.Equal(0, player.hp);
		Play(3.9f);
		Assert.Equal(1, fade.AlphaTo);
		Assert.NotEqual("End", Application.loadedLevelName);
		Play(0.2f);
		Assert.Equal("End", Application.loadedLevelName);
	}

	[Fact]
	public void ClearingTheLastLevelsWavesWinsItAndTheMission() {
		GC.selLevel = 2;
		GC.level[0].win = GC.level[1].win = true;
		MenuSystemSub menu = Level.Build();
		// Each frame kills every live enemy, until the level is won or 60 s pass, so the loop
		// cannot run forever. The last level ends on wave 3, and the mission is won along with the
		// level.
		while (!menu.GM.winLevel && Time.time < 60) {
			foreach (GameObject bug in GameObject.FindGameObjectsWithTag("Enemy")) {
				bug.transform.GetChild(0).GetComponent<Status>().hp = 0;
			}
			Engine.Frame(0.05f);
		}
		Assert.Equal(3, menu.GM.Wave);
		Assert.True(GC.level[2].win && menu.GM.winMission);
	}

	[Fact]
	public void WavesSpawnWhenTheLastIsDeadAndTheLevelIsWonAfterTheLast() {
		WaveManager waves = Level.Make("WaveManager").AddComponent<WaveManager>();
		waves.enemy = Level.Make("Bug", null, "Enemy");
		waves.NumEnemyInWaveMax = 2;
		waves.WaveMax = 2;
		waves.gameObject.SetActive(true);
		Engine.Frame(0.05f);
		GameObject[] bugs = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Equal(2, bugs.Length);
		// Destroying one of two bugs does not start wave 2 while the other is still tagged Enemy.
		// A bug retagged DeadBug counts as dead.
		Object.Destroy(bugs[0]);
		Play(0.5f);
		Assert.Equal(1, waves.WaveNum);
		bugs[1].tag = "DeadBug";
		Engine.Frame(0.05f);
		Assert.Equal(2, waves.WaveNum);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
		foreach (GameObject bug in GameObject.FindGameObjectsWithTag("Enemy")) {
			bug.tag = "DeadBug";
		}
		// Once the last wave's bugs are dead, the level is won and WaveNum stays at WaveMax.
		Engine.Frame(0.05f);
		Assert.True(waves.winLevel);
		Assert.Equal(2, waves.WaveNum);
	}

	static WeaponLauncher Launcher() {
		return GameObject.Find("Launcher").GetComponent<WeaponLauncher>();
	}

	[Fact]
	public void GunFiresWhileHeldAndTakesAmmoFromTheStatus() {
		MenuSystemSub menu = Level.Build();
		Engine.Frame(0.05f);
		menu.Shoot();
		// Holding fire for 0.5 s fires 5 rounds, taking the magazine from 30 to 25. After release,
		// the magazine must not change.
		Play(0.5f);
		int left = Launcher().AmmoIn;
		Assert.Equal(25, left);
		Assert.Equal(20, menu.status.Ammo);
		menu.ReShoot();
		Play(0.5f);
		Assert.Equal(left, Launcher().AmmoIn);
	}

	[Fact]
	public void GunHoldsFireWhileHotReloadingPausedOrDead() {
		MenuSystemSub menu = Level.Build();
		// Disabling the menu stops its input from firing. Each blocked state (hot, reloading,
		// paused, dead) is tried in turn, and the full magazine of 30 shows that no shot got
		// through.
		menu.enabled = false;
		GunShooter gun = menu.objWeapon.GetComponent<GunShooter>();
		Play(0.1f);
		menu.status.gunHot = true;
		gun.Shoot();
		menu.status.gunHot = false;
		gun.reloading = true;
		gun.Shoot();
		gun.reloading = false;
		gun.pauseMouse = true;
		gun.SetShoot();
		Play(0.3f);
		gun.pauseMouse = false;
		menu.status.hp = 0;
		Play(0.3f);
		Assert.Equal(30, Launcher().AmmoIn);
	}

	[Fact]
	public void SeveralLaunchersFireInTurnUntilTheOneHoldingTheTurnRunsDry() {
		MenuSystemSub menu = Level.Build();
		WeaponLauncher first = Launcher();
		WeaponLauncher second = Level.Add<WeaponLauncher>("Launcher2", first.transform.parent.gameObject);
		second.missile = first.missile;
		// Gun is given a length of 2 to match the two launchers. The first shot comes from the
		// first launcher.
		menu.objWeapon.GetComponent<GunShooter>().Gun = new GameObject[2];
		Engine.Frame(0.05f);
		menu.Shoot();
		Engine.Frame(0.05f);
		Assert.Equal(29, first.AmmoIn);
		Play(0.5f);
		Assert.True(first.AmmoIn < 30 && second.AmmoIn < 30);
		// Once the second launcher runs dry while it holds the turn, the first stops firing as
		// well.
		second.AmmoIn = 1;
		Play(0.5f);
		int left = first.AmmoIn;
		Play(0.5f);
		Assert.Equal(0, second.AmmoIn);
		Assert.Equal(left, first.AmmoIn);
	}

	[Fact]
	public void BombsAreThrownWhileTheStoreLastsAndReloadRefillsTheMagazine() {
		MenuSystemSub menu = Level.Build();
		GunShooter gun = menu.objWeapon.GetComponent<GunShooter>();
		Play(0.1f);
		menu.status.bombStore = 1;
		// With one bomb in store, the first throw spawns a Bomb and the second throws nothing.
		// ReloadDown empties the magazine and ReloadUp refills it to 30.
		menu.Thrown();
		Assert.NotNull(Object.FindObjectOfType<Bomb>());
		menu.Thrown();
		Assert.Equal(0, menu.status.bombStore);
		gun.ReloadDown();
		Assert.Equal(0, Launcher().AmmoIn);
		gun.ReloadUp();
		Assert.Equal(30, Launcher().AmmoIn);
	}

	[Fact]
	public void UpgradesSetBulletDamageAndFireRate() {
		GC.gun[0].power = 3;
		GC.gun[0].rate = 5;
		Level.Build();
		Play(0.1f);
		// Power 3 gives a bullet damage of 250, and rate 5 gives a fire rate of 0.05.
		Assert.Equal(250, Launcher().missile.GetComponent<Bullet>().damage);
		Assert.Equal(0.05f, Launcher().fireRate, 4);
	}
}
