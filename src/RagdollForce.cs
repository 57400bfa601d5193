using UnityEngine;

/// <summary>
/// Launches the whole ragdoll at one shared velocity when it spawns.
/// </summary>
public class RagdollForce : MonoBehaviour {
	public Vector3 startingVelocity = Vector3.zero;
	// Use this for initialization
	void Start () {
		// Every child body gets the same velocity so the limbs move together.
		Rigidbody[] bodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody body in bodies) {
			body.velocity = startingVelocity;	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
