// Stand-in for Unity's standard-assets CharacterMotor: while enabled it walks its object along
// inputMoveDirection at a fixed speed.
using UnityEngine;

public class CharacterMotor : MonoBehaviour {
	public Vector3 inputMoveDirection = Vector3.zero;
	public float speed = 3f;

	void Update() { transform.position += inputMoveDirection * speed * Time.deltaTime; }
}
