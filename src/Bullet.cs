/*
 * Each frame it raycasts forward up to rayLength. On a hit whose tag differs from its own, it
 * spawns the effect paired with that tag and damages the target or collects an Item, then destroys
 * itself. A bullet that hits nothing is destroyed after lifeTime seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public GameObject[] particleHits;
	public string[] hitTags;
	public int startDamage;

	public float lifeTime = 3f;
	public float rayLength = 100f;
	public int damage = 100;
	public float forceHit = 1000f;
	private Rigidbody _rigidbody;
	private GameManager gameManager;

	private Status playerStatus;

	void Awake () {
		_rigidbody = GetComponent<Rigidbody>();
		
		if(!gameManager){
			gameManager = FindObjectOfType<GameManager>();
		}

		// An object tagged Player must exist when the bullet wakes; otherwise
		// FindGameObjectWithTag returns null and GetComponent throws.
		playerStatus = GameObject.FindGameObjectWithTag ("Player").GetComponent<Status> ();
	}

	void Start () {
		startDamage = damage;

		// Casting in Start as well as Update catches a target already in range on the spawn frame.
		RayShoot();
		Destroy(gameObject, lifeTime);
	}

	void Update () {
		RayShoot();
	}

	private void HitTarget(Collider collider){
		if (collider.gameObject.tag == "Player" && collider.gameObject.GetComponent<Status>()) {
			collider.gameObject.GetComponent<Status>().ApplyDamage(damage , transform.forward);
		}
		
		if (collider.GetComponent<DamageManager>()) {
			collider.GetComponent<DamageManager>().ApplyDamage(damage , transform.forward * 50f);
		}

		if (collider.gameObject.tag == "Item") {
			collider.gameObject.GetComponent<Item>().GetItem();
		}
	}
	private void ParticleHitted(RaycastHit hit){

		// Effects pair with hitTags by index, so hitTags[2] uses particleHits[2]. When the two
		// array lengths differ, no effect spawns.
		if (particleHits.Length > 0 && hitTags.Length == particleHits.Length) {
			int index = 0;
			for (int i = 0; i < hitTags.Length; i++) {
				if(hit.collider.CompareTag(hitTags[i])){
					index = i;
					break;
				}
			}
			GameObject effectHit = Instantiate (particleHits[index], hit.point, Quaternion.identity) as GameObject;

			Destroy (effectHit, 1f);
		}
	}

	private void RayShoot(){
		RaycastHit hit;

		if(Physics.Raycast(transform.position, transform.forward, out hit, rayLength) && hit.collider){			
			if(!hit.collider.CompareTag(gameObject.tag)){

				foreach (var tag in hitTags) {
					if(hit.collider.CompareTag(tag)){
						ParticleHitted(hit);
						HitTarget(hit.collider);
					}
				}
			}
			// Any ray hit ends the bullet, even on a tag not in hitTags or equal to its own, so it
			// never passes through colliders.
			Destroy (gameObject);
		}
	}

}
