/*
 * Destroys the bullet after Lifetime seconds. Unless Projectile is set, each frame adds forward
 * velocity scaled by Speed, which grows by SpeedMult while below SpeedMax.
 */
using UnityEngine;

public class MoverBullet : MonoBehaviour {

	public AudioClip[] Sounds;
	public int Lifetime;
	public bool Projectile;
	public int Speed = 80;
	public int SpeedMax = 80;
	public float SpeedMult=1;

	void Start () {
		Destroy (gameObject, Lifetime);
	}

	void Update () {
		if (!Projectile) {
			GetComponent<Rigidbody>().velocity += ((transform.forward * Time.deltaTime) * Speed);
		}
		if (Speed < SpeedMax) {
			Speed += (int)SpeedMult;
			
		}
	}
}
