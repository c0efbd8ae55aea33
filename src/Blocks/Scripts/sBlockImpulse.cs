/*
 * Gives the attached Rigidbody2D its configured startVelocity once, when the object starts.
 */
using UnityEngine;

public class sBlockImpulse : MonoBehaviour {
	public Vector3 startVelocity;
	void Start () {
		Rigidbody2D r = GetComponent<Rigidbody2D> ();
		r.velocity = startVelocity;
	}
}
