/*
 * Drives a NavMesh enemy. While its child Status has hp above zero, each frame AiState updates the
 * goal. The enemy walks forward through CharacterMotor while it is farther than attackDistance
 * from that goal. Once the target is within attackDistance, it plays the attack animation and
 * deals cone damage at most once per attackTime seconds. When hp reaches zero, it plays Dead,
 * disables navigation, collision and motor, and retags itself DeadBug a single time.
 */
using UnityEngine;

public class EnemysBack : MonoBehaviour
{
	public enum eEnemyType
	{
		Soldier,
		Protector,
		Sky
	}
	public eEnemyType enemyType = eEnemyType.Soldier;

	public Transform target;
	public string targetTag = "Player";
	public Vector3 targetPosition;
	public float speed = 5.0F;
	public GameObject model;
	public float recondLength = 300f;
	public enum AiType
	{
		Recond,
		Attacker,
		Shoot,
	}
	public AiType aiType = AiType.Recond;
	/// <summary>
	/// Counts frames, not seconds. AiState decrements it once per Update and resets it to 50–99, so
	/// Recond picks a new goal every 50 to 99 frames.
	/// </summary>
	private float aiTime = 0;
	public float attackDistance = 20;
	public int attackTime = 1;
	/// <summary>
	/// Time of the last melee hit. It is set in Start, so the first strike waits attackTime
	/// seconds.
	/// </summary>
	private float attackTimeTemp = 0;
	public float attackDamage = 2f;
	private Vector3 lastPos;
	public float distance;
	public bool isMoving = false;
	private Animation ani;
	private CharacterMotor motor;
	Status status;
	bool isDead = false;

	void Awake ()
	{
		ani = model.GetComponent<Animation>();
		motor = GetComponent<CharacterMotor> ();

		// Health is read from the first child, which must carry a Status. The death step also
		// disables that child's CapsuleCollider.
		status = transform.GetChild (0).GetComponent<Status>();
	}
	void Start(){
		attackTimeTemp = Time.time;
		// Without a tagged target, the NavMeshAgent stays disabled and the enemy only heads for
		// random points.
		if (GameObject.FindGameObjectWithTag (targetTag)) {
			GetComponent<NavMeshAgent> ().enabled = true;
			target = GameObject.FindGameObjectWithTag (targetTag).transform;
		} else {
			GetComponent<NavMeshAgent> ().enabled = false;
		}

		RandomDirection ();
	}
	void Update ()
	{
		// AI
		if (status.hp <= 0 && !isDead) {
			ani.Play("Dead");
			GetComponent<NavMeshAgent>().enabled = false;
			transform.GetChild(0).GetComponent<CapsuleCollider>().enabled = false;
			GetComponent<CharacterController>().enabled = false;
			tag = "DeadBug";
			motor.enabled = false;
			isDead = true;

		} else if (!isDead) {
			AiState ();
			float moveDis = Vector3.Distance (transform.position, lastPos);
			// The goal height is set to the enemy's own y so the distance is horizontal only.
			targetPosition.y = transform.position.y;
			distance = Vector3.Distance (targetPosition, transform.position);

			// AI Move and Attack
			string runAnim = string.Empty;
			string attackAnim = string.Empty;
			switch (enemyType) {
			case eEnemyType.Soldier:
				runAnim = "Run";
				attackAnim = "Attack";
				break;
			case eEnemyType.Protector:
				runAnim = "Dash";
				attackAnim = "Shoot";
				break;
			case eEnemyType.Sky:
				break;
			}


			// Animation speed follows distance moved since last frame, e.g. 0.05 units gives speed
			// 0.1. A Sky enemy has no run state to set.
			if (ani [runAnim] != null)
				ani [runAnim].speed = moveDis*2;
			if (moveDis > 0.1f)
				ani.CrossFade (runAnim);
			if (distance > attackDistance) {
				motor.inputMoveDirection = transform.forward;
				isMoving = true;
			} else {
				if ((distance <= attackDistance) || (moveDis < 0.1f)) {
					// An attack needs the actual target within range, measured in 3D. Reaching a
					// random wander point without the target nearby only idles.
					if (target && (Vector3.Distance (target.position, transform.position) <= attackDistance)) {
						ani.CrossFade (attackAnim);
						// With attackTime 1 and the last hit at 10.0 s, the next hit comes no
						// earlier than 11.0 s.
						if (Time.time >= attackTimeTemp + attackTime) {
							MeleeDamage ();
							attackTimeTemp = Time.time;
						}
					} else {
						ani.CrossFade ("Idle");
					}
				}
			}

			lastPos = transform.position;

			// position out screen
			if (transform.position.y < -300) {
				Destroy (gameObject);
			}
		}
	}
	// Random target
	void RandomDirection ()
	{
		targetPosition = transform.position + new Vector3(Random.Range(-recondLength, recondLength), 0, Random.Range(-recondLength, recondLength));
	}
	// AI State
	void AiState ()
	{
		switch (aiType) {
		case AiType.Recond:
			aiTime--;
			if (aiTime <= 0) {
				if(!target){
					RandomDirection();
				}else{
					// Random.Range(0,10) yields 0–9, so 6–9 chases the target (40%) and 0–5 picks
					// a random point (60%).
					if(Random.Range(0,10)>5){
						targetPosition=target.position;
						gameObject.GetComponent<NavMeshAgent>().SetDestination(targetPosition);
					}else{
						RandomDirection();
					}
				}
				aiTime = Random.Range(50, 100);
			}
			break;
		case AiType.Attacker:
			if (!target) {
				// Losing the target drops the enemy back to wandering on the next frame.
				aiType = AiType.Recond;
			} else {
				targetPosition=target.position;
				gameObject.GetComponent<NavMeshAgent>().SetDestination(targetPosition);
			}
			break;
		case AiType.Shoot:
			break;
		}
	}
	// Melee Damage
	void MeleeDamage()
	{
		Vector3 pos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(pos, attackDistance);
		
		foreach (Collider hit in colliders)
		{
			if (!hit)continue;
			Vector3 dir = (hit.transform.position - transform.position).normalized;
			float dot = Vector3.Dot(dir, transform.forward);
			
			// Only colliders within about 60 degrees of forward are hit. One directly to the side
			// has dot 0 and is skipped.
			if (dot >= 0.5f)
			{
				if (hit.GetComponent<Status>())
				{
					hit.GetComponent<Status>().ApplyDamage(attackDamage, transform.forward);
				}
				if (hit.attachedRigidbody)
				{
					hit.attachedRigidbody.AddForce(transform.forward * 500f);
				}
			}
		}
	}
}
