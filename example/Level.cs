/*
 * Builds one level's scene in code and returns its menu script. Make creates each object, and a
 * root is switched off at once, so no Awake runs while its components and fields are being set;
 * its children count as inactive through it. The objects kept as prefabs (hit effect, blast, bomb,
 * bullet, coin, bug and bullet icon) are never switched on and reach the world only as Instantiate
 * copies, which come out active. After all the wiring, the scene roots are switched on in a fixed
 * order. Each one awakes with its children, and Start waits for the first frame.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Does Unity's part of loading a level scene: the scene's objects are made in code, inactive, wired
/// as the editor would, then activated. Prefabs stay inactive.
/// </summary>
public static class Level {

	/// <summary>
	/// A null or destroyed parent counts as false through Object's bool operator, so the object
	/// becomes an inactive root. A live parent makes it an active child, which stays inactive for
	/// as long as that root is off.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null, string tag = "Untagged") {
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent) {
			go.transform.parent = parent.transform;
		} else {
			// Engine.Awake returns early for an inactive object, so later AddComponent calls on
			// this root or its children send no Awake until the root is switched on.
			go.SetActive(false);
		}
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component {
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Gives count fresh, empty assets (an empty array for 0); they only fill the array slots the
	/// scripts index.
	/// </summary>
	static T[] Assets<T>(int count) where T : Object, new() {
		return Enumerable.Range(0, count).Select(i => new T()).ToArray();
	}

	public static MenuSystemSub Build() {
		// Prefabs
		GameObject hitEffect = Make("HitEffect");
		Explosion blast = Make("Blast").AddComponent<Explosion>();
		blast.Force = 500;
		blast.Radius = 10;
		blast.Sounds = Assets<AudioClip>(2);
		Bomb bomb = Make("Bomb").AddComponent<Bomb>();
		bomb.particleBomb = blast.gameObject;
		Bullet bullet = Make("Bullet").AddComponent<Bullet>();
		bullet.hitTags = new string[] {"BugBody", "Item"};
		// The same hit effect prefab fills both slots.
		bullet.particleHits = new GameObject[] {hitEffect, hitEffect};
		bullet.startDamage = bullet.damage = 100;

		GameObject coin = Make("Coin", null, "Item");
		coin.AddComponent<CapsuleCollider>().radius = 1;
		Item item = coin.AddComponent<Item>();
		// Component.name renames the GameObject itself, so the coin object becomes "Coins", the
		// one name Status.AddItem acts on.
		item.name = "Coins";
		item.txCoin = Assets<Texture2D>(5);
		item.objVal = Add<MeshRenderer>("Face", coin).gameObject;

		GameObject bug = Make("Bug", null, "Enemy");
		// BugBody matches one of the bullet's hitTags, while the bug root carries Enemy, the tag
		// that FindGameObjectsWithTag searches for.
		GameObject body = Make("Body", bug, "BugBody");
		body.AddComponent<Status>();
		body.AddComponent<CapsuleCollider>().radius = 1;
		// This field points inside the bug's hierarchy, so each Instantiate copy of the bug gets
		// its own body, not the prefab's.
		body.AddComponent<DamageManager>().body = body;
		bug.AddComponent<Animation>();
		bug.AddComponent<NavMeshAgent>();
		bug.AddComponent<CharacterMotor>();
		bug.AddComponent<CharacterController>();
		bug.AddComponent<AudioSource>();
		Enemys enemys = bug.AddComponent<Enemys>();
		// The prefab root is also remapped on copying, so every spawned bug's model is that bug
		// itself.
		enemys.model = bug;
		enemys.recondLength = 30;
		enemys.soundDie = Assets<AudioClip>(2);
		// The coin lies outside the bug's hierarchy, so every copy keeps pointing at the one coin
		// prefab.
		enemys.particleDestroy = coin;

		// The player: "TheGun" holds it as its first child, with one launcher on each of four guns.
		GameObject theGun = Make("TheGun");
		GameObject player = Make("Player", theGun, "Player");
		Status status = player.AddComponent<Status>();
		player.AddComponent<CapsuleCollider>();
		GunShooter shooter = player.AddComponent<GunShooter>();
		// Only Guns is filled here; Gun gets one empty slot.
		shooter.Guns = new GameObject[4];
		shooter.Gun = new GameObject[1];
		for (int i = 0; i < shooter.Guns.Length; i++) {
			shooter.Guns[i] = Make("Gun" + i, player);
			WeaponLauncher launcher = Add<WeaponLauncher>("Launcher", shooter.Guns[i]);
			// With every root at the origin and unturned, each launcher starts at world (0, 0, 1)
			// and follows TheGun as it turns.
			launcher.transform.localPosition = new Vector3(0, 0, 1);
			launcher.missile = bullet.gameObject;
			launcher.bomb = bomb.gameObject;
		}

		GameObject waves = Make("WaveManager");
		// With WaveManager's default spawnRadius of 10, bugs appear at x from -10 to 10 and z from
		// 20 to 40.
		waves.transform.position = new Vector3(0, 0, 30);
		WaveManager waveManager = waves.AddComponent<WaveManager>();
		waveManager.enemy = bug;
		GameObject manager = Make("GameManager");
		GameManager gm = manager.AddComponent<GameManager>();
		gm.waveManager = waveManager;
		gm.player = status;
		manager.AddComponent<Fadein>().bg = new Texture2D();

		GameObject music = Make("MusicController");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicController>().clips = Assets<AudioClip>(4);
		AdsManager ads = Make("AdsManager").AddComponent<AdsManager>();
		ads.AdMobUnitIdForGameOver = "game-over";
		ads.AdMobUnitIdForLevel = "level";
		ads.AdMobUnitIdForMainMenu = "main-menu";
		GameObject camera = Make("Main Camera");

		// The HUD and the eight panels, in the order of MenuSystemSub's panel enum.
		GameObject ui = Make("UI Root");
		MenuSystemSub menu = ui.AddComponent<MenuSystemSub>();
		menu.GM = gm;
		menu.objWeapon = player;
		menu.status = status;
		string[] panels = {"UI", "PauseMenu", "GunSelection", "GunUpgrade", "LevelSelection", "LevelComp", "GameOver", "MissionComp"};
		// Index 0, "UI", is the in-game HUD; each panel is a UISprite child of the UI root.
		menu.panelInGame = panels.Select(p => Add<UISprite>(p, ui).gameObject).ToArray();
		// UIWidget's alpha starts at 1, so only the HUD stays visible and the other seven panels
		// start at 0.
		foreach (GameObject panel in menu.panelInGame.Skip(1)) {
			panel.GetComponent<UISprite>().alpha = 0;
		}
		// A root that is never switched on, so it works as a prefab for bullet icons.
		UISprite icon = Make("BulletIcon").AddComponent<UISprite>();
		icon.width = 10;
		menu.bulletUIPrefab = icon.gameObject;
		menu.objHeat = Add<UISprite>("Heat", ui);
		Make("magazine", menu.objHeat.gameObject);
		menu.objOverHeat = Add<UISprite>("OverHeat", ui);
		menu.objLive = Add<UISprite>("Live", ui);
		menu.objLive.width = 250;
		menu.objWave = Add<UILabel>("Wave", ui);
		menu.objScore = Add<UILabel>("Score", ui);
		menu.objTextCenter = Add<UILabel>("TextCenter", ui);
		menu.objBomb = Add<UILabel>("Bomb", ui);
		menu.lblMoneyUI = Add<UILabel>("MoneyUI", ui);
		menu.tglSound = Add<UIToggle>("Sound", ui);
		menu.txGunSource = Assets<Texture2D>(4);
		menu.txGun = Add<UITexture>("GunPicture", ui);
		menu.objKey = Make("Key", ui);
		Make("Locked", menu.objKey);
		Make("Unlocked", menu.objKey);
		menu.txGunGU = Add<UITexture>("GunPictureGU", ui);
		menu.objPower = Make("Power", ui);
		menu.objRate = Make("Rate", ui);
		menu.objCoolDown = Make("CoolDown", ui);
		// Gives each of the three bars ten slots, Slot0 to Slot9, each holding one Pip child.
		foreach (GameObject bar in new GameObject[] {menu.objPower, menu.objRate, menu.objCoolDown}) {
			for (int i = 0; i < 10; i++) {
				Make("Pip", Make("Slot" + i, bar));
			}
		}
		menu.lblMoneyGU = Add<UILabel>("MoneyGU", ui);
		menu.lblPowerPrice = Add<UILabel>("PowerPrice", ui);
		menu.lblRatePrice = Add<UILabel>("RatePrice", ui);
		menu.lblCoolDownPrice = Add<UILabel>("CoolDownPrice", ui);
		menu.btnPlayLS = Make("Play", ui);
		menu.objLevels = new GameObject[3];
		for (int i = 0; i < menu.objLevels.Length; i++) {
			// Named Level1 to Level3, each with an spKey child.
			menu.objLevels[i] = Make("Level" + (i + 1), ui);
			Make("spKey", menu.objLevels[i]);
		}
		menu.lblScoreLC = Add<UILabel>("ScoreLC", ui);
		menu.lblLevelLC = Add<UILabel>("LevelLC", ui);
		menu.lblScoreMC = Add<UILabel>("ScoreMC", ui);
		menu.lblLevelMC = Add<UILabel>("LevelMC", ui);
		menu.lblScoreGO = Add<UILabel>("ScoreGO", ui);
		menu.lblLevelGO = Add<UILabel>("LevelGO", ui);

		// Loaded: the player first, since the others look for it as they wake.
		foreach (GameObject root in new GameObject[] {theGun, waves, manager, music, ads.gameObject, camera, ui}) {
			root.SetActive(true);
		}
		return menu;
	}
}
