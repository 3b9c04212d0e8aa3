/*
 * Explodes explosiveDelay seconds after spawning. It spawns the particle effect and damages every
 * BugBody or StealBody collider within radius that has a DamageManager, then removes itself.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour {
	public GameObject particleBomb;
	public float radius = 100f;
	public float explosiveDelay = 3f;
	public float damage = 200f;

	void Start () {
		StartCoroutine(Bombing(explosiveDelay));
	}

	void Update () {

	}
	// Bomb
	IEnumerator Bombing(float time)
	{
		yield return new WaitForSeconds (time);
		Vector3 origin = transform.position;
		Collider[] colliders = Physics.OverlapSphere(origin, radius);
		Instantiate(particleBomb, transform.position, Quaternion.identity);

		foreach (Collider hit in colliders)
		{
			// Damage is the same at any distance inside the radius, and the push always follows
			// the bomb's own forward.
			if (hit.tag == "BugBody" || hit.tag == "StealBody")
				if (hit.GetComponent<DamageManager>())
					hit.GetComponent<DamageManager>().ApplyDamage(damage,transform.forward * 50f);
		}
		DestroyObject(gameObject);
	}
}
