/*
 * Forwards hits to the body's Status, multiplying both damage and push velocity by DamageMult
 * first.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour
{
	public GameObject body;
	public int DamageMult = 1;

	void Start()
	{
	}

	public void ApplyDamage(float  damage, Vector3 velocity) {
		if (body && body.GetComponent<Status>()) {
			body.GetComponent<Status>().ApplyDamage(damage * DamageMult, velocity*DamageMult);
		}
	}

}
