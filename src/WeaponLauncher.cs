using UnityEngine;

/// <summary>
/// One barrel of a gun: fires copies of missile from its own position and rotation, at most once per
/// fireRate seconds, while its magazine holds rounds; throws copies of bomb.
/// </summary>
public class WeaponLauncher : MonoBehaviour {

	public GameObject missile;
	public GameObject bomb;
	public float fireRate = 0.1f;
	public float startfireRate;
	public int AmmoMax = 30;
	public int AmmoIn = 30;

	private float nextFireTime;

	void Awake() {
		// Taken before GunShooter's upgrades change fireRate.
		startfireRate = fireRate;
	}

	public void Shoot() {
		if (AmmoIn >= 1 && Time.time >= nextFireTime) {
			nextFireTime = Time.time + fireRate;
			Instantiate(missile, transform.position, transform.rotation);
			AmmoIn--;
		}
	}

	public void ReloadDown() {
		AmmoIn = 0;
	}

	public void ReloadUp() {
		AmmoIn = AmmoMax;
	}

	public void ThrownBomb() {
		Instantiate(bomb, transform.position, transform.rotation);
	}
}
