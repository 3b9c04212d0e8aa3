using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns NumEnemyInWaveMax copies of enemy around itself each time the last wave is all dead
/// (destroyed or tagged DeadBug); after WaveMax waves are cleared, the level is won.
/// </summary>
public class WaveManager : MonoBehaviour {

	public GameObject enemy;
	public int WaveMax = 3;
	public int NumEnemyInWaveMax = 5;
	public float spawnRadius = 10f;

	public int WaveNum;
	public bool winLevel;

	private List<GameObject> enemies = new List<GameObject>();

	void Update() {
		foreach (GameObject bug in enemies) {
			if (bug && bug.tag != "DeadBug") {
				return;
			}
		}
		if (WaveNum >= WaveMax) {
			winLevel = true;
			return;
		}
		enemies.Clear();
		WaveNum++;
		for (int i = 0; i < NumEnemyInWaveMax; i++) {
			Vector3 pos = transform.position + new Vector3(Random.Range(-spawnRadius, spawnRadius), 0, Random.Range(-spawnRadius, spawnRadius));
			enemies.Add(Instantiate(enemy, pos, Quaternion.identity) as GameObject);
		}
	}
}
