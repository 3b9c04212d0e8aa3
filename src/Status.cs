using UnityEngine;

/// <summary>
/// Health, ammo and bombs of a body, the player's or an enemy's.
/// </summary>
public class Status : MonoBehaviour {

	public int hp = 100;
	public int hpMax = 100;
	public int Ammo = 30;
	public int bombStore = 3;
	public bool gunHot;

	/// <summary>
	/// hp never drops below 0.
	/// </summary>
	public void ApplyDamage(float damage, Vector3 velocity) {
		hp -= (int)damage;
		if (hp < 0) {
			hp = 0;
		}
	}

	public void ApplyAmmo(int n) {
		Ammo -= n;
	}

	public void ApplyBomb() {
		bombStore--;
	}

	/// <summary>
	/// A "Coins" item adds its value to the run's coins and to the saved money.
	/// </summary>
	public void AddItem(GameManager gm, string name, int val) {
		if (name == "Coins") {
			gm.AddCoin(val);
		}
	}
}
