/*
 * Turns this object toward target each LateUpdate, easing in by deltaTime times 6, about a tenth
 * of the remaining angle per frame at 60 fps.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour {

	
	// The target marker.
	public Transform target;
	
	private float damping= 6.0f;
	private bool smooth  = true;
	
	void LateUpdate ()
	{
		if (target) {
			if (smooth)
			{
				// Look at and dampen the rotation
				Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
			}
			else
			{
				// Just lookat
				transform.LookAt(target);
			}
		}
	}
	void Start () 
	{

		// Frozen rigidbody rotation keeps physics from fighting the turn.
		if ( transform.GetComponent<Rigidbody>()) {
			transform.GetComponent<Rigidbody>().freezeRotation = true;	
		}
	}
}
