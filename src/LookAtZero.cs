/*
 * Each frame, turns this object to face the object named Main Camera, if one existed at Start.
 */
using UnityEngine;

public class LookAtZero : MonoBehaviour {
	private GameObject target;
	
	void Start () {
	
		target = GameObject.Find("Main Camera");
		
	
	}
	
	void Update () {
	
		if(target)
		transform.LookAt(target.transform.position);
	}
}
