/*
 * Drives the player's weapon. Guns holds one object per gun model, and Gun holds the child
 * launchers of the active model, which ChangeGun refills. After SetShoot and until ReShoot, Update
 * calls Shoot every frame while the mouse is not paused and Status hp is above zero. With several
 * launchers Shoot takes them in turn, and for Player-tagged objects each shot takes ammo from
 * Status. SetPerformanceGun turns GameController upgrade levels into launcher damage and fire
 * rate.
 */
using UnityEngine;

public class GunShooter : MonoBehaviour {
	
	GameController GC;

	public GameObject[] Guns;

	public GameObject[] Gun;

	public bool reduceAmmo;
	public bool reloading;

	public int fireAmmo = 1;

	bool Shooting;
	bool Thrown;
	int loopGun;
	int lastindex = -1;
	
	int startPower;
	float startRate;

	public bool pauseMouse;
	
	void Awake()
	{
		if(!GC)
		{GC = Singleton<GameController>.Instance;}
	}
	
	void Start()
	{
		// Gun's length must not exceed the child count of the selected model, or GetChild throws.
		for (int i = 0; i < Gun.Length; i++) {Gun[i]=Guns[GC.selGun].transform.GetChild(i).gameObject;}

		ChangeGun(GC.selGun);
	}

	void Update () 
	{
		if(!pauseMouse && gameObject.GetComponent<Status>().hp>0)
		{
			if(Shooting){ Shoot();}
		}
	}	

	public void SetShoot()
	{
	Shooting = true;
	}
	
	public void ReShoot()
	{
	Shooting = false;
	}

	public void Shoot()
	{
	if(!gameObject.GetComponent<Status>().gunHot && !reloading)
	{

		if(loopGun >= Gun.Length)
		{
			loopGun = 0;
		}

		if(Gun.Length > 1)
		{
		
			// A launcher fires only after loopGun has moved past the last-fired index. loopGun
			// moves only while that launcher still has AmmoIn of at least 1. Example with two
			// launchers: fire 0 and advance to 1; next frame fire 1 and advance to 2, which wraps
			// to 0. If a launcher runs dry, firing stops there.
			if(lastindex != loopGun)
			{
				lastindex = loopGun;
				
				Gun[loopGun].gameObject.GetComponent<WeaponLauncher>().Shoot();
				
				if(tag == "Player" && gameObject.GetComponent<Status>())
				{
					if(gameObject.GetComponent<Status>().Ammo > 0)
					{
					reduceAmmo = true;
					gameObject.GetComponent<Status>().ApplyAmmo(fireAmmo);
					}
					else
					{
					reduceAmmo = false;
					}
				}
			}

			if(Gun[lastindex].gameObject.GetComponent<WeaponLauncher>().AmmoIn >=1)
			{
			loopGun++;
			}

		}

		else
		{
		Debug.Log("Shoot");
		// With a single launcher, its ammo is checked before it fires rather than after.
		if(Gun[0].gameObject.GetComponent<WeaponLauncher>().AmmoIn >=1)
		{
			Gun[0].gameObject.GetComponent<WeaponLauncher>().Shoot();
			
			if(tag == "Player" && gameObject.GetComponent<Status>())
			{
				if(gameObject.GetComponent<Status>().Ammo > 0)
				{
				reduceAmmo = true;
				gameObject.GetComponent<Status>().ApplyAmmo(fireAmmo);
				}
				else
				{
				reduceAmmo = false;
				}
			}
		}

		}
		}
	}

	/// <summary>
	/// Acts only when Status reports bombs left. Only launcher 0 throws the bomb.
	/// </summary>
	public void ThrownBomb()
	{
	if(gameObject.GetComponent<Status>() && gameObject.GetComponent<Status>().bombStore > 0)
	{
	gameObject.GetComponent<Status>().ApplyBomb();
		Gun[0].gameObject.GetComponent<WeaponLauncher>().ThrownBomb();
	}
	}

	public void ReloadDown()
	{
		if(gameObject.GetComponent<Status>())
		{
		Gun[0].gameObject.GetComponent<WeaponLauncher>().ReloadDown();
		}
	}
	
	/// <summary>
	/// Setting reloading blocks Shoot until the flag is cleared again.
	/// </summary>
	public void ReloadUp()
	{
		if(gameObject.GetComponent<Status>())
		{
		Gun[0].gameObject.GetComponent<WeaponLauncher>().ReloadUp();
		reloading = true;
		}
	}
	
	public void ChangeGun(int index)
	{
		for (int i = 0; i < Guns.Length; i++)
		{
			if(i==index)
			{
			Guns[i].SetActive(true);
			}
			else
			{
			Guns[i].SetActive(false);
			}
		}
			
		for (int i = 0; i < Gun.Length; i++) {Gun[i]=Guns[index].transform.GetChild(i).gameObject;}
		
		// Base values are read from launcher 0 of the new model before upgrades are applied.
		// Because separate start fields are used, repeated calls do not stack upgrades on top of
		// each other.
		startPower = Gun[0].GetComponent<WeaponLauncher>().missile.GetComponent<Bullet>().startDamage;
		startRate = Gun[0].GetComponent<WeaponLauncher>().startfireRate;
		
		SetPerformanceGun(index);
	}
	
	public void SetPerformanceGun(int index)
	{
		for (int i = 0; i < Gun.Length; i++) 
		{
		Gun[i]=Guns[index].transform.GetChild(i).gameObject;
		// Example: startDamage 100 with power 3 gives 100 + 150 = 250 damage, and startfireRate
		// 0.5 with rate 10 gives 0.5 - 0.1 = 0.4. Every launcher of the model gets launcher 0's
		// base values.
		Gun[i].GetComponent<WeaponLauncher>().missile.GetComponent<Bullet>().damage = startPower+(GC.gun[index].power*50);
		Gun[i].GetComponent<WeaponLauncher>().fireRate = startRate-(float)(GC.gun[index].rate*0.01);
		}
	}
}
