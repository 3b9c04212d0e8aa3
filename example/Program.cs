using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one level on the engine stand-in, with the player's hands standing in for a person: aim at
/// the nearest living enemy, hold fire, reload an empty gun.
/// </summary>
public static class Program {

	static void Main() {
		// The scripts' Debug.Log lines (one per shot) stay off this screen.
		TextWriter screen = Console.Out;
		Console.SetOut(TextWriter.Null);
		MenuSystemSub menu = Level.Build();
		GunShooter gun = menu.objWeapon.GetComponent<GunShooter>();
		Transform theGun = GameObject.Find("TheGun").transform;
		screen.WriteLine("Money at start: " + GameController.Instance.money);
		for (int frame = 1; frame <= 20 * 600 && menu.currentScene == 0; frame++) {
			Engine.Frame(0.05f);
			GameObject target = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => Vector3.Distance(e.transform.position, theGun.position)).FirstOrDefault();
			if (target) {
				theGun.LookAt(target.transform);
				menu.Shoot();
			} else {
				menu.ReShoot();
			}
			if (gun.Gun[0].GetComponent<WeaponLauncher>().AmmoIn < 1) {
				gun.ReloadDown();
				gun.ReloadUp();
			}
			if (frame % 20 == 0) {
				screen.WriteLine(menu.objWave.text + " | " + menu.objScore.text + " | " + menu.lblMoneyUI.text + " | HP " + menu.status.hp);
			}
		}
		screen.WriteLine("End panel: " + menu.panelInGame[menu.currentScene].name + "; money saved: " + PlayerPrefs.GetInt("Money", 1000));
	}
}
