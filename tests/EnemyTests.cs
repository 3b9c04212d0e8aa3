/*
 * Tests enemy behaviour against the built level. Most tests spawn one enemy from the wave
 * manager's prefab and then watch its chasing, melee, rifle fire and death through the player's
 * and bodies' hit points, tags and component states. One test assembles the older EnemysBack enemy
 * by hand, and two tests follow the coin prefab that an enemy carries as particleDestroy.
 */
using System;
using UnityEngine;
using Xunit;

public class EnemyTests : World {

	// An enemy from the level's prefab, with the level's own waves taken out.
	static Enemys Spawn(Vector3 at, float speed = 5) {
		Level.Build();
		GameObject waves = GameObject.Find("WaveManager");
		// The wave manager is destroyed only after its prefab has been instantiated. From then on
		// the spawned bug is the only enemy.
		GameObject bug = (GameObject)UnityEngine.Object.Instantiate(waves.GetComponent<WaveManager>().enemy, at, Quaternion.identity);
		UnityEngine.Object.Destroy(waves);
		bug.GetComponent<NavMeshAgent>().speed = speed;
		Enemys enemy = bug.GetComponent<Enemys>();
		enemy.aiType = Enemys.AiType.Attacker;
		return enemy;
	}

	static Status Player() {
		return GameObject.FindGameObjectWithTag("Player").GetComponent<Status>();
	}

	[Fact]
	public void SoldierChasesThePlayerAndMeleesOncePerAttackTime() {
		// With speed 5 from z 15, the bug closes to between z 1 and z 10 within 2.5 s. The
		// player's loss of 4 is two melee hits of 2 each.
		Enemys enemy = Spawn(new Vector3(0, 0, 15));
		Play(2.5f);
		Assert.InRange(enemy.transform.position.z, 1, 10);
		Assert.Equal(96, Player().hp);
	}

	[Fact]
	public void MeleeHitsOnlyWithinSixtyDegreesOfFacing() {
		// Speed 0 keeps the bug at z 5 facing the player. The crate at z 1 lies straight ahead and
		// takes the same 2 as the player. The crate at x 5 lies 90 degrees to the side and is
		// spared.
		Spawn(new Vector3(0, 0, 5), 0);
		Status side = Body("Crate", new Vector3(5, 0, 5));
		Status ahead = Body("Crate", new Vector3(0, 0, 1));
		Play(1.1f);
		Assert.Equal(98, Player().hp);
		Assert.Equal(98, ahead.hp);
		Assert.Equal(100, side.hp);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void RifleFiresItsGunsInTurn(int guns) {
		Enemys enemy = Spawn(new Vector3(0, 0, 5), 0);
		enemy.enemyType = Enemys.eEnemyType.Rifle;
		// The shot prefab is tagged Enemy and lists only Player in hitTags. Every gun's magazine
		// must fall below its 30 rounds, which shows that each gun in Guns fired.
		GameObject shot = Level.Make("EnemyBullet", null, "Enemy");
		shot.AddComponent<Bullet>().hitTags = new string[] {"Player"};
		shot.GetComponent<Bullet>().particleHits = new GameObject[0];
		enemy.Guns = new GameObject[guns];
		for (int i = 0; i < guns; i++) {
			enemy.Guns[i] = Level.Add<WeaponLauncher>("Rifle", enemy.gameObject).gameObject;
			enemy.Guns[i].GetComponent<WeaponLauncher>().missile = shot;
			enemy.Guns[i].transform.localPosition = Vector3.zero;
		}
		Play(1.5f);
		Assert.All(enemy.Guns, gun => Assert.True(gun.GetComponent<WeaponLauncher>().AmmoIn < 30));
		Assert.True(Player().hp < 100);
	}

	[Fact]
	public void EnemyDiesOnceAndFallsOutOfTheWorld() {
		Enemys enemy = Spawn(new Vector3(0, 0, 15));
		Play(0.1f);
		// The Status sits on the first child, not on the enemy root. After one frame the tag, the
		// disabled movers and the disabled collider show the death was handled.
		enemy.transform.GetChild(0).GetComponent<Status>().hp = 0;
		Engine.Frame(0.05f);
		Assert.Equal("DeadBug", enemy.tag);
		Assert.False(enemy.GetComponent<NavMeshAgent>().enabled || enemy.GetComponent<CharacterController>().enabled);
		Assert.False(enemy.transform.GetChild(0).GetComponent<CapsuleCollider>().enabled);
		AudioSource voice = enemy.GetComponent<AudioSource>();
		Assert.True(voice.isPlaying);
		// If the voice is not replayed after it is stopped, the death handling did not run a
		// second time.
		voice.Stop();
		Engine.Frame(0.05f);
		Assert.False(voice.isPlaying);
		// A bug spawned far below the ground must be gone after one frame.
		Enemys falling = Spawn(new Vector3(0, -301, 0));
		Engine.Frame(0.05f);
		Assert.False(falling);
	}

	[Fact]
	public void EarlierEnemyRoamsWithItsMotorAndDiesOnce() {
		GameObject go = Level.Make("Bug");
		Level.Make("Body", go).AddComponent<Status>().gameObject.AddComponent<CapsuleCollider>();
		go.AddComponent<Animation>();
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<CharacterController>();
		CharacterMotor motor = go.AddComponent<CharacterMotor>();
		EnemysBack enemy = go.AddComponent<EnemysBack>();
		enemy.model = go;
		// These values are set before SetActive, so they are in place from the first frame.
		// targetPosition.x must hold steady while the bug walks past z 1.
		enemy.recondLength = 1000;
		enemy.attackDistance = 1;
		go.SetActive(true);
		Engine.Frame(0.05f);
		float goal = enemy.targetPosition.x;
		Play(0.5f);
		Assert.True(enemy.transform.position.z > 1);
		Assert.Equal(goal, enemy.targetPosition.x);
		go.transform.GetChild(0).GetComponent<Status>().hp = 0;
		Engine.Frame(0.05f);
		// After death the position is taken once, and it must not change over the next 0.5 s.
		Vector3 at = enemy.transform.position;
		Play(0.5f);
		Assert.Equal("DeadBug", enemy.tag);
		Assert.False(motor.enabled);
		Assert.Equal(at.z, enemy.transform.position.z);
	}

	[Fact]
	public void CoinTakesItsValueFromItsTextureAndAHitAddsItToMoney() {
		MenuSystemSub menu = Level.Build();
		UnityEngine.Object.Destroy(GameObject.Find("WaveManager"));
		Item coin = ((GameObject)UnityEngine.Object.Instantiate(menu.GM.waveManager.enemy.GetComponent<Enemys>().particleDestroy, new Vector3(0, 0, 10), Quaternion.identity)).GetComponent<Item>();
		Engine.Frame(0.05f);
		// The coin's value depends on which texture from txCoin its objVal renderer shows. Index 0
		// to 4 maps to 50, 100, 200, 500 and 1000.
		int index = Array.IndexOf(coin.txCoin, coin.objVal.GetComponent<MeshRenderer>().material.mainTexture);
		Assert.Equal(new int[] {50, 100, 200, 500, 1000}[index], coin.val);
		// Shoot fires the player's gun at the coin placed 10 units ahead. The money check adds the
		// coin's value to the starting 1000.
		menu.Shoot();
		Play(0.2f);
		Assert.False(coin);
		Assert.Equal(coin.val, menu.GM.Coin);
		Assert.Equal(1000 + coin.val, GC.money);
	}

	[Fact]
	public void CoinBobsAndGoesAfterTenSeconds() {
		Level.Build();
		GameObject prefab = GameObject.Find("WaveManager").GetComponent<WaveManager>().enemy.GetComponent<Enemys>().particleDestroy;
		Item coin = ((GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, -10), Quaternion.identity)).GetComponent<Item>();
		// The coin is between heights 2.5 and 3 at 1.1 s and between 0 and 0.5 at 2.1 s. It is
		// gone by 10.1 s.
		Play(1.1f);
		Assert.InRange(coin.transform.position.y, 2.5f, 3f);
		Play(1f);
		Assert.InRange(coin.transform.position.y, 0f, 0.5f);
		Play(8f);
		Assert.False(coin);
	}
}
