/*
 * Tests bullets, the accelerating mover shot, the timed bomb, the damage relay and the explosion
 * push against bodies placed around the origin. Each test builds objects with the World and Level
 * helpers, fires or activates one, advances frames, and then reads hit points, effect objects and
 * velocities. A body the test never touches keeps 100 hit points, so the asserts use 100 to mean
 * unharmed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : World {

	/// <summary>
	/// The prefab's own tag is the tag the bullet spares. particleHits holds one effect per entry
	/// in hitTags, named "Hit" plus the tag, so a test can find which effect was spawned.
	/// </summary>
	static GameObject BulletPrefab(string tag) {
		GameObject prefab = Level.Make("Bullet", null, tag);
		Bullet bullet = prefab.AddComponent<Bullet>();
		bullet.hitTags = new string[] {"BugBody", "Player", "Item"};
		bullet.particleHits = bullet.hitTags.Select(t => Level.Make("Hit" + t)).ToArray();
		return prefab;
	}

	/// <summary>
	/// LookRotation aims the bullet from the origin along the given direction. One 0.05 s frame is
	/// enough for it to reach a body 10 units away.
	/// </summary>
	static void Fire(GameObject prefab, Vector3 to) {
		Object.Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(to));
		Engine.Frame(0.05f);
	}

	[Fact]
	public void BulletDamagesTheBodyItHitsThroughItsDamageManagerAndShowsThatTagsEffect() {
		Body("Player", new Vector3(0, 0, -10), false);
		Status bug = Body("BugBody", new Vector3(0, 0, 10));
		bug.hp = 1000;
		Fire(BulletPrefab("Untagged"), new Vector3(0, 0, 1));
		// The drop from 1000 to 900 means one hit costs 100.
		Assert.Equal(900, bug.hp);
		Assert.NotNull(GameObject.Find("HitBugBody"));
		Assert.Null(GameObject.Find("HitPlayer"));
		Assert.Null(Object.FindObjectOfType<Bullet>());
	}

	[Fact]
	public void BulletHurtsThePlayerSparesItsOwnTagAndUnlistedTagsAndExpires() {
		Status player = Body("Player", new Vector3(0, 0, -10), false);
		Status bug = Body("BugBody", new Vector3(0, 0, 10));
		Status rock = Body("Rock", new Vector3(10, 0, 0));
		GameObject prefab = BulletPrefab("BugBody");
		// The first shot takes the player from 100 to 0. The second meets a BugBody, which is the
		// bullet's own tag. The third meets Rock, which is not in hitTags.
		Fire(prefab, new Vector3(0, 0, -1));
		Fire(prefab, new Vector3(0, 0, 1));
		Fire(prefab, new Vector3(1, 0, 0));
		Assert.Equal(0, player.hp);
		Assert.Equal(100, bug.hp);
		Assert.Equal(100, rock.hp);
		Assert.Null(Object.FindObjectOfType<Bullet>());
		// Fired upward at nothing, the bullet is still alive after 2.9 s and gone after 3.1 s, so
		// it expires between those times.
		Fire(prefab, new Vector3(0, 1, 0));
		Play(2.9f);
		Assert.NotNull(Object.FindObjectOfType<Bullet>());
		Play(0.2f);
		Assert.Null(Object.FindObjectOfType<Bullet>());
	}

	[Fact]
	public void MoverBulletSpeedsUpOnlyWhenNotAProjectile() {
		MoverBullet mover = Active<MoverBullet>("Shot");
		Rigidbody body = mover.gameObject.AddComponent<Rigidbody>();
		mover.Lifetime = 1;
		mover.Speed = 10;
		mover.SpeedMax = 14;
		mover.SpeedMult = 3;
		Play(0.2f);
		Assert.Equal(16, mover.Speed);
		Assert.True(body.velocity.z > 0);
		// Once Projectile is true the velocity stops changing. The total 1.1 s of play outlasts
		// Lifetime 1, so the object is destroyed.
		mover.Projectile = true;
		Vector3 velocity = body.velocity;
		Play(0.2f);
		Assert.Equal(velocity.z, body.velocity.z);
		Play(0.7f);
		Assert.False(mover);
	}

	[Fact]
	public void BombDamagesBugAndStealBodiesInRadiusAfterItsDelay() {
		Status bug = Body("BugBody", new Vector3(0, 0, 5));
		Status steal = Body("StealBody", new Vector3(5, 0, 0));
		Status player = Body("Player", new Vector3(0, 0, -5));
		Status far = Body("BugBody", new Vector3(0, 0, 200));
		Bomb bomb = Level.Make("Bomb").AddComponent<Bomb>();
		bomb.particleBomb = Level.Make("Blast");
		bug.hp = steal.hp = 1000;
		Object.Instantiate(bomb.gameObject, Vector3.zero, Quaternion.identity);
		// The bomb does nothing for 2.9 s and explodes by 3.1 s. It takes 200 from each BugBody
		// and StealBody in reach, while the Player and the bug 200 units away keep 100.
		Play(2.9f);
		Assert.Equal(1000, bug.hp);
		Play(0.2f);
		Assert.Equal(800, bug.hp);
		Assert.Equal(800, steal.hp);
		Assert.Equal(100, player.hp);
		Assert.Equal(100, far.hp);
		Assert.NotNull(GameObject.Find("Blast"));
		Assert.Null(Object.FindObjectOfType<Bomb>());
	}

	[Fact]
	public void DamageManagerPassesDamageTimesItsMultiplierToTheBody() {
		Status body = Body("BugBody", Vector3.zero);
		DamageManager relay = body.GetComponent<DamageManager>();
		// With a multiplier of 3, 20 damage takes 60 from 100, leaving 40. After body is pointed
		// at an object with no Status, the same call changes nothing.
		relay.DamageMult = 3;
		relay.ApplyDamage(20, Vector3.zero);
		Assert.Equal(40, body.hp);
		relay.body = Level.Make("Empty");
		relay.ApplyDamage(20, Vector3.zero);
		Assert.Equal(40, body.hp);
	}

	[Fact]
	public void ExplosionPushesRigidbodiesInItsRadiusAwayAndPlaysASound() {
		// Only the crate inside Radius 10 is pushed away from the blast at the origin. The
		// AudioSource found afterwards must be playing the first entry of Sounds.
		Rigidbody near = Body("Crate", new Vector3(0, 0, 2)).gameObject.AddComponent<Rigidbody>();
		Rigidbody far = Body("Crate", new Vector3(0, 0, 20)).gameObject.AddComponent<Rigidbody>();
		Explosion blast = Active<Explosion>("Blast");
		blast.Force = 100;
		blast.Radius = 10;
		blast.Sounds = new AudioClip[] {new AudioClip()};
		Engine.Frame(0.05f);
		Assert.True(near.velocity.z > 0);
		Assert.Equal(0, far.velocity.z);
		Assert.Same(blast.Sounds[0], Object.FindObjectOfType<AudioSource>().clip);
	}
}
