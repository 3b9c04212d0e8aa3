// Stand-in for Unity's engine (UnityEngine): colliders as spheres, ray casts, rigidbodies and nav
// agents on a navmesh without obstacles.
using System;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public float radius = 0.5f;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t; t = t.parent)
					if (t.GetComponent<Rigidbody>()) return t.GetComponent<Rigidbody>();
				return null;
			}
		}
	}

	public class CapsuleCollider : Collider {}

	public class CharacterController : Collider {}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics {
		// The nearest enabled collider the ray meets within maxDistance; those holding the origin are
		// skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			foreach (Collider c in Engine.Live<Collider>().Where(c => c.enabled)) {
				Vector3 to = c.transform.position - origin;
				float along = Vector3.Dot(to, direction), off = Vector3.Dot(to, to) - along * along, r2 = c.radius * c.radius;
				if (to.magnitude <= c.radius || along < 0 || off > r2) continue;
				float distance = along - (float)Math.Sqrt(r2 - off);
				if (distance <= maxDistance) {
					maxDistance = distance;
					hitInfo.collider = c;
					hitInfo.point = origin + direction * distance;
				}
			}
			return hitInfo.collider;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Engine.Live<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;

		// One physics step of 0.02 s on a mass of 1.
		public void AddForce(Vector3 force) { velocity += force * 0.02f; }

		// Away from the centre (lowered by upwardsModifier), weaker with distance, none outside the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			float distance = Vector3.Distance(transform.position, explosionPosition);
			if (distance > explosionRadius) return;
			explosionPosition.y -= upwardsModifier;
			AddForce((transform.position - explosionPosition).normalized * explosionForce * (1 - distance / explosionRadius));
		}

		internal override void Step(float deltaTime) { transform.position += velocity * deltaTime; }
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public class NavMeshPath {
		public NavMeshPathStatus status;
	}

	// Every point is reachable; while enabled the agent walks straight to its destination at speed.
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		Vector3 destination;
		bool stopped;
		public bool hasPath { get; private set; }

		public bool SetDestination(Vector3 target) {
			destination = target;
			return hasPath = true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) {
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		public void Stop() { stopped = true; }
		public void ResetPath() { hasPath = false; }

		internal override void Step(float deltaTime) {
			if (!enabled || !hasPath || stopped) return;
			Vector3 way = destination - transform.position;
			if (way.magnitude <= speed * deltaTime) {
				transform.position = destination;
				hasPath = false;
			} else {
				transform.position += way.normalized * speed * deltaTime;
			}
		}
	}
}
