/*
 * Drives one enemy each frame: it picks navigation goals, chooses run, idle and attack animations,
 * and deals melee damage or fires guns when the target is within attackDistance. Awake caches the
 * components that Start and Update use, and Start finds the tagged target and enables the
 * NavMeshAgent only if one exists. Update handles death once, then runs AiState, which sets
 * targetPosition through SetTargetPos or RandomDirection. The Shooting flag, set on the attack
 * timer, makes Update call Shoot, which cycles through Guns.
 */
using UnityEngine;

public class Enemys : MonoBehaviour
{
	public enum eEnemyType { Soldier, Protector, Sky, Rifle }
	public eEnemyType enemyType;
	public enum AiType { Recond, Attacker, Shoot }

	public string targetTag = "Player";
	public Transform target = null;
	public Vector3 targetPosition;
	public GameObject model;
	public AiType aiType = AiType.Recond;
	/// <summary>
	/// Counted in AiState calls, one per Update, not in seconds.
	/// </summary>
	private float aiTime = 0;
	public float speed = 5;
	public float recondLength = 300;
	public float attackDistance = 20;
	public int attackTime = 1;
	/// <summary>
	/// Time of the last attack; the next one is allowed once Time.time reaches this plus
	/// attackTime, e.g. last at 10.0 with attackTime 1 gives 11.0.
	/// </summary>
	private float attackTimeTemp;
	private Vector3 lastPos;

	public float attackDamage = 2;
	public float distance;
	public bool isMoving = false;

	//set weapons
	public GameObject[] Guns;
	private bool Shooting = false;
	private int loopGun = 0;
	/// <summary>
	/// Starts at -1 so the first Shoot call fires gun 0.
	/// </summary>
	private int lastindex = -1;

	private Animation ani;
	private CharacterMotor motor;
	private Status status;
	private UnityEngine.NavMeshAgent NMA;
	private bool isDead = false;

	public AudioClip[] soundDie;

	void Awake () 
	{
		ani = model.GetComponent<Animation>();
		motor = this.GetComponent<CharacterMotor>();
		// Status comes from the first child, so child order matters; death handling also disables
		// a CapsuleCollider on that child.
		status = this.transform.GetChild(0).GetComponent<Status>();
		NMA = GetComponent<UnityEngine.NavMeshAgent>();
		NMA.speed = speed;
	}

	public GameObject particleDestroy;

	void Start()
	{		
		//set timer attack
		attackTimeTemp = Time.time;
		//finding player
		if (GameObject.FindGameObjectWithTag(targetTag)) {			
			NMA.enabled = true;
			target = GameObject.FindGameObjectWithTag(targetTag).transform; 
		} else {
			// With the agent disabled, RandomDirection and SetTargetPos do nothing.
			NMA.enabled = false;
		}
		RandomDirection();		
	}

	void Update()
	{
		// While the target's Status has no hp left, this enemy stops updating entirely, including
		// its own death handling.
		if (target && target.parent.GetComponent<Status>() && target.parent.GetComponent<Status>().hp <= 0) {
			return;
		}

		// isDead makes this block run only once.
		if (status.hp <= 0 && !isDead) {
			ani.Play("Dead");
			NMA.enabled = false;
			transform.GetChild(0).GetComponent<CapsuleCollider>().enabled = false;
			transform.GetComponent<CharacterController>().enabled = false;
			this.tag = "DeadBug";

			if (particleDestroy) {
				Instantiate(particleDestroy, this.transform.position, Quaternion.identity);
			}

			// Non-Protector types pick a random clip from soundDie; the int Random.Range excludes
			// soundDie.Length.
			if (enemyType != eEnemyType.Protector) {
				GetComponent<AudioSource>().PlayOneShot(soundDie[Random.Range(0, soundDie.Length)], 1f);
			}
			else {
				GetComponent<AudioSource>().Play();
			}
			
			motor.enabled = false;
			isDead = true;
			if (NMA.hasPath){
				NMA.Stop();
				NMA.ResetPath();
			}
			NMA.enabled = false;
		}

		if (!isDead) {
		AiState();
		
		// Movement since the previous frame, measured from lastPos, which is set near the end of
		// Update.
		float step = Vector3.Distance(this.transform.position, lastPos);
		// Flattening y makes distance horizontal only.
		targetPosition.y = this.transform.position.y;
		
		distance = Vector3.Distance(targetPosition, this.transform.position);

		string animMove = string.Empty;
		string animAttack = string.Empty;
		switch (enemyType) {
		case eEnemyType.Soldier:
			animMove = "Run";
			animAttack = "Attack";
			break;
		case eEnemyType.Protector:
			animMove = "Dash";
			animAttack = "Shoot";
			break;
		case eEnemyType.Sky:
			break;
		case eEnemyType.Rifle:
			animMove = "Run";
			animAttack = "Shoot";
			break;
		}

		if (step > 0.1f) {
			ani.CrossFade(animMove);
		} else {
			ani.CrossFade("Idle");
		}

		// distance is measured to the navigation goal, while each attack branch checks the real
		// distance to the target.
		if (distance > attackDistance) {
			isMoving = true;
		} else if (distance <= attackDistance || step < 0.1f) {
			switch (enemyType) {
			case eEnemyType.Soldier:
				if (target!=null && Vector3.Distance (target.position, this.transform.position) <= attackDistance) {
				
					ani.CrossFade (animAttack);
					if (Time.time >= attackTimeTemp + attackTime) {
						transform.LookAt (target);
						MeleeDamage ();
						attackTimeTemp = Time.time;
					}
				} else {
					ani.CrossFade ("Idle");
				}
				break;
			case eEnemyType.Protector:
				if (target!=null && Vector3.Distance (target.position, this.transform.position) <= attackDistance) {
					//attack animation 
					ani.CrossFade (animAttack, 0.1f);
					if (Time.time >= attackTimeTemp + attackTime) {
						transform.LookAt (target);
						// Shooting stays true until the target leaves range or RandomDirection
						// clears it, so Shoot runs every frame in between.
						Shooting = true;
						attackTimeTemp = Time.time;
					}
				} else {
					Shooting = false;
					ani.CrossFade ("Idle", 0.1f);
				}
				break;
			case eEnemyType.Rifle:
				if (target!=null && Vector3.Distance (target.position, this.transform.position) <= attackDistance) {
					//attack animation 
					ani.CrossFade (animAttack, 0.1f);
					if (Time.time >= attackTimeTemp + attackTime) {
						transform.LookAt (target);
						Shooting = true;
						attackTimeTemp = Time.time;
					}
				} else {
					Shooting = false;
					ani.CrossFade ("Idle", 0.1f);
				}
				break;
			case eEnemyType.Sky:
				break;
				
			}
		}

		lastPos = this.transform.position;
		if (this.transform.position.y < -300) {
			Destroy(this.gameObject);
		}
		
		if (Shooting) {
			Shoot();
		}
		}
	}

	void AiState() {
		switch (aiType) {
			case AiType.Recond:
				aiTime -= 1;
				if (aiTime <= 0) {
					if (!target) {
						// Soldiers keep their current destination instead of wandering.
						if (enemyType != eEnemyType.Soldier) {
							RandomDirection();
						}
					} else if(UnityEngine.Random.Range(0, 10) > 5) {
						targetPosition = target.transform.position;
						SetTargetPos(targetPosition);
					} else {
						if (enemyType != eEnemyType.Soldier) {
							RandomDirection();
						}
					}
					// The int range gives 50 to 99 frames until the next decision.
					aiTime = UnityEngine.Random.Range(50, 100);
				}
				break;
			case AiType.Attacker:
				if (!target) {
					// Without a target, an Attacker falls back to reconnaissance.
					aiType = AiType.Recond;
				} else {
					targetPosition = target.transform.position;
					SetTargetPos(targetPosition);
				}
				break;
			case AiType.Shoot:
				break;
		}
	}

	void RandomDirection() {
		bool check = false;
		// Retries random points until SetTargetPos accepts one, or stops if the agent is off or
		// the enemy is dead.
		while (!check && NMA.isActiveAndEnabled && !isDead) {
			Shooting = false;
			// With recondLength 300, the goal falls within a 600-wide square around the enemy.
			targetPosition = this.transform.position + new Vector3(Random.Range(-recondLength, recondLength), 0, Random.Range(-recondLength, recondLength));
			check = SetTargetPos(targetPosition);
		}
	}

	bool SetTargetPos(Vector3 targetPos) {
		if (NMA.isActiveAndEnabled && !isDead) {
			UnityEngine.NavMeshPath  pathfind = new UnityEngine.NavMeshPath();
			NMA.CalculatePath(targetPos, pathfind);
			// Only a partial path is rejected; any other status counts as success.
			if (pathfind.status == UnityEngine.NavMeshPathStatus.PathPartial) {
				return false;
			} else {
				NMA.SetDestination(targetPos);
				return true;
			}
		} else {
			return false;
		}
	}

	void MeleeDamage() {
		Vector3 enemyPos = this.transform.position;
		Collider[] cols;
		cols = Physics.OverlapSphere(enemyPos, attackDistance);
		foreach (Collider col in cols) {
			if (col.tag != "Enemy") {
				if (col){
					Vector3 dir = (col.transform.position - this.transform.position).normalized;
					// A dot of 0.5 or more puts the collider within 60 degrees of forward, a
					// 120-degree cone.
					float directionDot = Vector3.Dot(dir, this.transform.forward);
					if (directionDot >= 0.5f) {

						if (col.GetComponent<Status>()) {
							col.GetComponent<Status>().ApplyDamage(attackDamage, this.transform.forward);
						}
						if (col.attachedRigidbody) {
							col.attachedRigidbody.AddForce(this.transform.forward * 500);
						} 
					}
				}
			}
		}
	}

	void Shoot() {

		// With two guns: fire 0, advance to 1, fire 1, advance to 2, then wrap here and fire 0
		// again.
		if (loopGun >= Guns.Length) {
			loopGun = 0;
		}

		// A gun fires when loopGun moves to a new index, a lone gun on every call, and loopGun
		// advances only while the gun last fired has ammo.
		if (lastindex != loopGun || Guns.Length == 1) {
			lastindex = loopGun;
			Guns[loopGun].gameObject.GetComponent<WeaponLauncher>().Shoot();
		}
	
		if (Guns[lastindex].gameObject.GetComponent<WeaponLauncher>().AmmoIn >= 1) {
			loopGun += 1;
		}
	}

}
