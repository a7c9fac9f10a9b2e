/*
 * Moves the Player up or down a ladder at one unit per second while the Climb animation plays,
 * steered by the Forward animator value, and ends the climb at either end or on Jump. Entering in
 * GroundedNonbattle snaps the player to the top or bottom point, makes the body kinematic and sets
 * climb.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{
	public Transform downTr;
	public Transform upTr;
	public Transform upTr2;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
			if (other.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Climb") == true) {
				other.transform.rotation = downTr.rotation;

				if (other.GetComponent<Animator> ().GetFloat ("Forward") > 0.5f) {
					// Runs in the physics step, so adding Time.fixedDeltaTime per call gives 1
					// unit per second, e.g. 0.02 units at a 0.02 s step.
					other.gameObject.transform.position += new Vector3 (0, 1 * Time.fixedDeltaTime, 0);

					if(upTr2.position.y <= other.transform.position.y) {
						other.transform.position = upTr.position;

						other.GetComponent<Rigidbody> ().isKinematic = false;
						other.GetComponent<Animator> ().SetBool ("climb", false);
						other.GetComponent<Animator>().Play("StandUp2");
					}
				}

				if (other.GetComponent<Animator> ().GetFloat ("Forward") < -0.5f) {
					other.gameObject.transform.position -= new Vector3 (0, 1 * Time.fixedDeltaTime, 0);

					if (downTr.position.y >= other.transform.position.y) {
						other.GetComponent<Rigidbody> ().isKinematic = false;
						other.GetComponent<Animator> ().SetBool ("climb", false);
					}
				}
					
				// Uses the fixed-step button query because trigger callbacks run in the physics
				// step, where per-frame input reads can miss a press.
				if (ManagerClass.Instance.GetFixedButtonDown ("Jump")) {
					other.GetComponent<Rigidbody>().isKinematic = false;
					other.GetComponent<Animator> ().SetBool ("climb", false);
				} 
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			if (other.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("GroundedNonbattle") == true) {
				if (upTr2.position.y <= other.transform.position.y) {
					other.transform.position = upTr2.position;
				} else {
					other.transform.position = downTr.position;
				}

				other.GetComponent<Rigidbody>().isKinematic = true;
				other.GetComponent<Animator> ().SetBool ("climb", true);
			}
		}
	}
}
