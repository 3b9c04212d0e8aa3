/*
 * On start, plays one random clip from Sounds at this position, then pushes every rigidbody whose
 * collider lies within Radius away from that point, with upward lift 3.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public int Force;
	
	public int Radius;

	public AudioClip[] Sounds;
	
	void Start () {
	
		Vector3 pos = transform.position;
       	Collider[] hit =  Physics.OverlapSphere(pos,Radius);
       		
       		if(Sounds.Length > 0)
       		{
       			AudioSource.PlayClipAtPoint(Sounds[Random.Range(0,Sounds.Length)],transform.position);
       		}
       		
       		foreach(Collider c in hit)
       		{
       			
       			if(c.GetComponent<Rigidbody>())
       			{
       				c.GetComponent<Rigidbody>().AddExplosionForce(Force,pos,Radius,3);
       			}
       		}
	}
}
