using UnityEngine;

/// <summary>
/// Main menu script; applies the unlocks bought through GameController.
/// </summary>
public class MenuSystem : MonoBehaviour {

	public void RefreshPurchase() {
		GameController GC = GameController.Instance;
		if (GC.unlockAllLevels || GC.unlockEverything) {
			for (int i = 0; i < GC.level.Length; i++) {
				GC.level[i].unlock = true;
			}
		}
		if (GC.unlockEverything) {
			for (int i = 0; i < GC.gun.Length; i++) {
				GC.gun[i].unlock = true;
			}
		}
		GC.SaveData();
	}
}
